/*
 * Fades the attached Image to black, swaps which objects are active while the screen is covered,
 * then fades back. Fade_Func stores the two lists and starts the coroutine, and Start must have
 * fetched the Image before Fade_Func is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fade_ : MonoBehaviour
{
    Image Screen;
    GameObject[] Activate;
    GameObject[] Deactivate;

    void Start ()
    {
        Screen = this.gameObject.GetComponent<Image>();
    }
	
	void Update ()
    {
		
	}
    public void Fade_Func(GameObject[] Act, GameObject[] DeAct)
    {
        Activate = Act;
        Deactivate = DeAct;
        StartCoroutine("Start_Fade");
    }
    IEnumerator Start_Fade()
    {
        FadeToBlack();
        // Matches the two-second cross-fade, so the swap happens once the screen is fully black.
        yield return new WaitForSeconds(2);
        for (int i = 0; i < Activate.Length; i++)
        {
            Activate[i].SetActive(true);
        }
        for (int i = 0; i < Deactivate.Length; i++)
        {
            Deactivate[i].SetActive(false);
        }
        FadeFromBlack();
        yield return new WaitForSeconds(2);
    }
    void FadeToBlack()
    {
        Screen.color = Color.black;
        Screen.canvasRenderer.SetAlpha(0.0f);
        Screen.CrossFadeAlpha(1.0f, 2.0f, false);
    }
    void FadeFromBlack()
    {
        Screen.color = Color.black;
        Screen.canvasRenderer.SetAlpha(1.0f);
        Screen.CrossFadeAlpha(0.0f, 2.0f, false);
    }
}
