/*
 * When enabled, makes the first N level buttons clickable, where N is the saved unlock count,
 * defaulting to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelChecker : MonoBehaviour {

	public GameObject[] Levels;

	void OnEnable () {
		for (int i = 0; i < PlayerPrefs.GetInt("LevelsUnlocked",1); i++) {
			Levels [i].GetComponent<Button>().interactable = true;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
