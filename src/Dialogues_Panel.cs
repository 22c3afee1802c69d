using UnityEngine;
using System.Collections;

/// <summary>
/// Fades its Image to black over one second, then shows the instructions.
/// </summary>
public class Dialogues_Panel : MonoBehaviour {

    //Gameobject reference to instructions game object that needs to be triggered as the cutscene ends
    public GameObject _Instruction;

	// Use this for initialization
	void OnEnable () {
        StartCoroutine("FadeToBlack_Wait");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //Function is used to fade to black
    private void FadeToBlack(UnityEngine.UI.Image blackScreen)
    {
        blackScreen.color = Color.black;
        blackScreen.canvasRenderer.SetAlpha(0f);
        blackScreen.CrossFadeAlpha(1f, 1f, false);
    }


    //Function used to fade from black to screen
    private void FadeFromBlack(UnityEngine.UI.Image blackScreen)
    {
        blackScreen.color = Color.black;
        blackScreen.canvasRenderer.SetAlpha(1f);
        blackScreen.CrossFadeAlpha(0f, 1f, false);
    }


    //logic used to fade to and fro from black screen after fade is complete
    private IEnumerator FadeToBlack_Wait()
    {
        FadeToBlack(gameObject.GetComponent<UnityEngine.UI.Image>());
        yield return new WaitForSeconds(1f);
        _Instruction.SetActive(true);
    }
}
