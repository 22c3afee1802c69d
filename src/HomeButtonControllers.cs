/*
 * Runs the home scene's menu. Awake picks the starting panel from GameManager.MenuScreen. Each
 * button plays a click through SM and starts a coroutine by name that fades and swaps panels.
 * Choosing a level shows a loading panel, then loads that scene asynchronously. After that, Update
 * copies the load progress into a percentage label and a fill image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HomeButtonControllers : MonoBehaviour {
	public GameObject Loading_1;
	public GameObject Loading_2;
	public GameObject MainMenuPanel;
	public GameObject LevelSelectPanel;
	public GameObject FadeObject;
	public Text AsyncProgress;
	public Image LoadImage;

	AsyncOperation async;
	bool bartrue = false;
	public SoundManager SM;
	void Awake ()
	{

		// An empty MenuScreen opens the main menu. "LevelSelect" opens level select directly and
		// clears the value, so the next visit opens the main menu. Any other value leaves the
		// panels as they are.
		if (GameManager.MenuScreen == string.Empty) {
			MainMenuPanel.SetActive (true);
			FadeObject.SetActive (false);
		} else if (GameManager.MenuScreen == "LevelSelect") {
			MainMenuPanel.SetActive (false);
			FadeObject.SetActive (false);
			LevelSelectPanel.SetActive (true);
			GameManager.MenuScreen = string.Empty;
		}

	}

	// Update is called once per frame
	void Update ()
	{
		if (bartrue) {
			// A progress of 0.456 shows "45%" because the cast truncates, and the same 0.456 sets
			// the fill.
			AsyncProgress.text = ((int)(async.progress * 100)) + "%";
			LoadImage.fillAmount = async.progress;
		}
	}

	public void BtnPlay ()
	{
		SM.ClickSound ();
		StartCoroutine ("MainMenu_To_LevelSelection");
	}

	public void Rateus ()
	{
		SM.ClickSound ();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.downtown.gangster");
	}

	public void Moregames ()
	{
		SM.ClickSound ();
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
	}
	public void Policy_Btn () {
		
		SM.ClickSound ();
		Application.OpenURL ("http://studio.example/privacy.html");
	}

	public void BtnBack ()
	{
		SM.ClickSound ();
		StartCoroutine ("LevelSelection_To_MainMenu");
	}

	public void LevelLoader (int levelIndex)
	{
		SM.ClickSound ();
		// The name-based StartCoroutine overload passes this single index as the coroutine's
		// argument.
		StartCoroutine ("LevelSelection_To_GamePlay", levelIndex);
	}

	public IEnumerator MainMenu_To_LevelSelection ()
	{
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		MainMenuPanel.SetActive (false);
		Loading_1.SetActive (true);
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		// The loading panel stays up for five seconds before the fade to level select, about seven
		// seconds in all.
		yield return new WaitForSeconds (5f);
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds(1f);
		Loading_1.SetActive (false);
		LevelSelectPanel.SetActive (true);
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
	}

	public IEnumerator LevelSelection_To_MainMenu ()
	{
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		MainMenuPanel.SetActive (true);
		LevelSelectPanel.SetActive (false);
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();

	}

	public IEnumerator LevelSelection_To_GamePlay (int LevelIndex)
	{
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		LevelSelectPanel.SetActive (false);
		Loading_2.SetActive (true);
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (5f);

		// The build index is used as given. bartrue is set only after this, so Update reads async
		// only once it exists.
		async = SceneManager.LoadSceneAsync (LevelIndex);
		bartrue = true;
	}

}
