/*
 * Types each string in story into txt one character every Text_Speed seconds, holds each finished
 * line for Next_Line_Wait seconds and then clears it; after the last line it can flag the level
 * complete and show Fade_Obj.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AutoType : MonoBehaviour {

    public GameObject Fade_Obj;
    public Text txt;
    public string[] story;
    public float Text_Speed = 0.03f;
    public float Next_Line_Wait = 1f;
    public bool WinTrigger;

    void Start () {
        txt.text = string.Empty;
        StartCoroutine("PlayText");
    }

    IEnumerator PlayText()
    {
        for(int i = 0; i < story.Length; i++)
        {
            string str = story[i];

            for (int j = 0; j < str.Length; j++)
            {
                char chr = str[j];
                txt.text += chr;

                yield return new WaitForSeconds(Text_Speed);
            }
            yield return new WaitForSeconds(Next_Line_Wait);

            txt.text = string.Empty;
        }

        // GameManager's Update picks up this flag and starts its LevelComplete coroutine.
        if (WinTrigger) { GameManager.Level_Complete = true; }
        if (Fade_Obj != null) { Fade_Obj.SetActive(true); }
    }
}
