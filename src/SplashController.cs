/*
 * When enabled, runs one of two timed sequences. The splash sequence waits, fades and loads the
 * menu scene by name. The other waits, fades, swaps PreviousPanel for CurrentPanel and plays that
 * panel's menu animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class SplashController : MonoBehaviour {

	public GameObject PreviousPanel;
	public GameObject CurrentPanel;
	public GameObject FadeObject;
	public bool isSplash;

	// Use this for initialization
	void OnEnable ()
	{
		if (!isSplash) {
			StartCoroutine ("LoadScreen");
		} else {
			StartCoroutine ("Splash");
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public IEnumerator LoadScreen() {

		yield return new WaitForSeconds (10);

		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		// Find returns only an active object with that name. If one is found, it is destroyed
		// before the panels swap.
		if (GameObject.Find ("ChartboostTimer") != null) {
			Destroy (GameObject.Find ("ChartboostTimer").gameObject);
		}
		PreviousPanel.SetActive (false);
		CurrentPanel.SetActive (true);
		CurrentPanel.GetComponent<MainMenuAnim> ().MainMenuOpenAnim ();
	}

	public IEnumerator Splash() {
		yield return new WaitForSeconds (10);
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (2f);
		if (GameObject.Find ("ChartboostTimer") != null) {
			Destroy (GameObject.Find ("ChartboostTimer").gameObject);
		}
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		// LoadScene finds this scene by name only if it is listed in the build settings.
		SceneManager.LoadScene("1-Menu");
	}
}
