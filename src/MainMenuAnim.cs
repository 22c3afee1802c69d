/*
 * Triggers the EasyTween on every listed menu item. Each entry must carry that component.
 */
using UnityEngine;

public class MainMenuAnim : MonoBehaviour {

	public GameObject[] MainMenuItems;

	void OnEnable () {
	}

	public void MainMenuOpenAnim () {
		for (int i = 0; i < MainMenuItems.Length; i++) {
			MainMenuItems [i].GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		}
	}

	/// <summary>
	/// This runs the same per-item trigger as MainMenuOpenAnim.
	/// </summary>
	public void MainMenuCloseAnim () {
		for (int i = 0; i < MainMenuItems.Length; i++) {
			MainMenuItems [i].GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		}
	}

}
