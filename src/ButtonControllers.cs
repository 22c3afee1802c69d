/*
 * Drives a menu flow with coroutines. Play fades out the menu items and the overlay, then swaps to
 * level select, and back reverses this. Choosing a level sets the label to its name and swaps to
 * the gameplay screen. Each button method starts its coroutine by name. Each fade triggers the
 * overlay's tween, then triggers it again one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonControllers : MonoBehaviour {
	
	public GameObject MainMenuPanel;
	public GameObject[] MainMenuItems;
	public GameObject LevelSelectPanel;
	public GameObject GamePlayScreen;
	public GameObject FadeObject;
	public Text LevelNameText;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void BtnPlay(){
		StartCoroutine ("MainMenu_To_LevelSelection");
	}

	public void BtnBack(){
		StartCoroutine ("LevelSelection_To_MainMenu");
	}

	public void LevelLoader(string levelName){
		// Only the label changes here; this class loads no scene.
		LevelNameText.text = levelName;
		StartCoroutine ("LevelSelection_To_GamePlay");
	}

	public IEnumerator MainMenu_To_LevelSelection(){
		for (int i = 0; i < MainMenuItems.Length; i++) {
			MainMenuItems [i].GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		}
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		// The panels swap about two seconds after the button press, once both one-second waits
		// have passed.
		MainMenuPanel.SetActive (false);
		LevelSelectPanel.SetActive (true);
	}

	public IEnumerator LevelSelection_To_MainMenu(){
		// The menu panel is switched on before its items' tweens run, so they play on a visible
		// panel.
		LevelSelectPanel.SetActive (false);
		MainMenuPanel.SetActive (true);

		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();

		for (int i = 0; i < MainMenuItems.Length; i++) {
			MainMenuItems [i].GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		}
			
		
	}

	public IEnumerator LevelSelection_To_GamePlay(){
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		FadeObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();

		LevelSelectPanel.SetActive (false);
		GamePlayScreen.SetActive (true);
	}

}
