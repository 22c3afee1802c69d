/*
 * Types a list of story lines into a Text one character at a time, one line per Next press, then
 * runs end actions. On enable it hides the objects it will later show and types the first line.
 * After the last line, Btn_Next shows and hides the configured objects and optionally sets a new
 * task. It marks the level complete when WinTrigger is set, and then disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Invector;
using Invector.CharacterController;

public class In_Game_Instructions : MonoBehaviour
{
    [SerializeField]
    public string[] Story;
    [SerializeField]
    public Text txt;
    public GameObject NextBtn;
    private int CurrentIndex;
    public GameObject[] ObjectToActivate;
    public GameObject[] ObjectToDeActivate;
    public string Objective;
    public bool WinTrigger;
    private void OnEnable()
    {
        for (int i = 0; i < ObjectToActivate.Length; i++)
        {
            ObjectToActivate[i].SetActive(false);
        }
        // CurrentIndex is not reset here, so re-enabling after the last line goes straight to the
        // end actions.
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
        // Next stays hidden while a line is typing, so Btn_Next cannot start a second typing pass
        // mid-line.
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
                for (int i = 0; i < ObjectToActivate.Length; i++)
                {
                    ObjectToActivate[i].SetActive(true);
                }
                for (int j = 0; j < ObjectToDeActivate.Length; j++)
                {
                    ObjectToDeActivate[j].SetActive(false);
                }
                if (Objective != string.Empty)
                {
                    GameManager.Change_Task(Objective);
                }
                GameManager.Level_Complete = true;
                this.transform.gameObject.SetActive(false);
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
                if (Objective != string.Empty)
                {
                    GameManager.Change_Task(Objective);
                }
                this.transform.gameObject.SetActive(false);
            }
        }
    }
}
