using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Types out each string one character at a time, clears it, and moves on. When all strings are
/// done, it swaps the object sets.
/// </summary>
public class CutSceneStory : MonoBehaviour {

    #region Variables

    public string[] Story;

    public Text txt;

    /// <summary>
    /// Enabling this again continues from the next string; once every string has played, it starts
    /// over.
    /// </summary>
    int CurrentIndex;

    public GameObject[] ObjectsToActivate;
    public GameObject[] ObjectsToDeActivate;

    #endregion

    // Use this for initialization
    void OnEnable () {
        StartCoroutine("PlayText");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //logic used to display one alphabate at a time to create text effect
    private IEnumerator PlayText()
    {
        string currentText = Story[CurrentIndex];
        for (int i = 0; i < currentText.Length; i++)
        {
            // One character every 0.05 seconds, so 40 characters take about two seconds.
            txt.text += currentText[i];
            yield return new WaitForSeconds(0.05f);
        }

        CurrentIndex++;

        if(CurrentIndex < Story.Length)
        {
            yield return new WaitForSeconds(1f);
            txt.text = string.Empty;
            // Each string runs in a fresh coroutine, with a one-second pause before the text is
            // cleared.
            StartCoroutine("PlayText");
        }
        else
        {
            CurrentIndex = 0;
            for (int i = 0; i < ObjectsToActivate.Length; i++)
            {
                ObjectsToActivate[i].SetActive(true);
            }
            for (int i = 0; i < ObjectsToDeActivate.Length; i++)
            {
                ObjectsToDeActivate[i].SetActive(false);
            }
        }
    }

}
