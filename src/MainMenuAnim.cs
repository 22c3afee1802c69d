using UnityEngine;

public class MainMenuAnim : MonoBehaviour {

	public GameObject[] MainMenuItems;

	void OnEnable () {
	}

	/// <summary>
	/// SplashController.LoadScreen calls this right after activating its CurrentPanel, so that
	/// panel must carry this component.
	/// </summary>
	public void MainMenuOpenAnim () {
	}

	public void MainMenuCloseAnim () {
	}

}
