using UnityEngine;
using System.Collections;

/// <summary>
/// Each time this is enabled, it fades to black, swaps the object sets during the dark, fades back,
/// and then hides itself.
/// </summary>
public class CutSceneFade : MonoBehaviour {

    #region Variables

    public GameObject[] ObjectToactivate;

    public GameObject[] ObjectToDeactivate;

    /// <summary>
    /// Set this only on the final cutscene; it marks the level as complete.
    /// </summary>
    public bool Win;

    #endregion

    // Use this for initialization
    void OnEnable () {
        StartCoroutine("Activate");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //function used to transition between objects with fade effect
    public IEnumerator Activate()
    {
        FadeToBlack(gameObject.GetComponent<UnityEngine.UI.Image>());
        // The swap comes one second into a two-second fade, so the screen is not fully black yet.
        yield return new WaitForSeconds(1f);
        for(int i = 0; i < ObjectToactivate.Length; i++)
        {
            ObjectToactivate[i].SetActive(true);
        }
        for (int i = 0; i < ObjectToDeactivate.Length; i++)
        {
            ObjectToDeactivate[i].SetActive(false);
        }
        FadeFromBlack(gameObject.GetComponent<UnityEngine.UI.Image>());

        //Used for win cutscene
        if(Win)
        {
            GameManager.Level_Complete = true;
        }
        yield return new WaitForSeconds(2f);
        // Disabling this object stops the coroutine. Enabling it again replays the whole sequence.
        gameObject.SetActive(false);
    }

    //logic used to fade to black
    private void FadeToBlack(UnityEngine.UI.Image blackScreen)
    {
        blackScreen.color = Color.black;
        // Alpha is driven through the CanvasRenderer, so the Image colour keeps full alpha.
        blackScreen.canvasRenderer.SetAlpha(0f);
        blackScreen.CrossFadeAlpha(1f, 2f, false);
    }

    //logic used to fade from black
    private void FadeFromBlack(UnityEngine.UI.Image blackScreen)
    {
        blackScreen.color = Color.black;
        blackScreen.canvasRenderer.SetAlpha(1f);
        blackScreen.CrossFadeAlpha(0f, 2f, false);
    }
}
