/*
 * Types the level's dialogue lines from UC.GM one character at a time, advancing on each Next
 * press. When the lines run out, it either marks the level complete or shows and hides GM's start
 * objects and disables its parent panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Invector;
using Invector.CharacterController;

public class Instructions : MonoBehaviour 
{
    public UIController UC;
    string[] Story;
    [SerializeField]
    public Text txt;
    public GameObject NextBtn;
    private int CurrentIndex;
    GameObject[] ObjectToActivate, ObjectToDeActivate;
    public bool WinTrigger;
    
    private void OnEnable()
    {
        ObjectToActivate = UC.GM.Activate_OnStart;
        ObjectToDeActivate = UC.GM.DeActivate_OnStart;
        Story = UC.GM.Dialouges_Story;
        // Reset on every enable, so the dialogue restarts from the first line each time the panel
        // opens.
        CurrentIndex = 0;

        for (int i = 0; i < ObjectToActivate.Length; i++)
        {
            // These stay hidden until the dialogue ends; the non-win end branch shows them again.
            ObjectToActivate[i].SetActive(false);
        }
        Btn_Next();
    }
    IEnumerator PlayText()
    {
        string Line = Story[CurrentIndex];
        for (int i = 0; i < Line.Length; i++)
        {
            char c = Line[i];
            txt.text += c;
            yield return new WaitForSeconds(0.05f);
        }
        NextBtn.SetActive(true);
        CurrentIndex++;
    }
    public void Btn_Next()
    {
        if (CurrentIndex < Story.Length)
        {
            txt.text = string.Empty;
            NextBtn.SetActive(false);
            StartCoroutine("PlayText");
        }
        else
        {
            if (WinTrigger)
            {
                // This branch leaves the start objects hidden and the panel open.
                GameManager.Level_Complete = true;
            }
            else
            {
                for (int i = 0; i < ObjectToActivate.Length; i++)
                {
                    ObjectToActivate[i].SetActive(true);
                }
                for (int j = 0; j < ObjectToDeActivate.Length; j++)
                {
                    ObjectToDeActivate[j].SetActive(false);
                }
                this.transform.parent.gameObject.SetActive(false);
            }

        }
    }
}
