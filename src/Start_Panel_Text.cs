/*
 * Types GM's starting story into a Text, one character every 0.05 seconds with a line break after
 * each line. After a further second it shows and hides the configured objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Invector;
using Invector.CharacterController;

public class Start_Panel_Text : MonoBehaviour 
{
    public UIController UC;
    string[] Story;
    [SerializeField]
    public Text txt;
    public GameObject[] ObjectToActivate, ObjectToDeActivate;
    
    void OnEnable()
    {
        // Text is appended, not cleared, so re-enabling adds the story again after any text
        // already present.
        Story = UC.GM.Starting_Story;
        StartCoroutine(PlayText());
    }
    IEnumerator PlayText()
    {
        for (int i = 0; i < Story.Length; i++)
        {
            string Line = Story[i];
            for (int j = 0; j < Line.Length; j++)
            {
                char c = Line[j];
                txt.text += c;        
                yield return new WaitForSeconds(0.05f);
            }
            yield return new WaitForSeconds(0.05f);
            txt.text += "\n";
        }
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < ObjectToActivate.Length; i++)
        {
            ObjectToActivate[i].SetActive(true);
        }
        for (int i = 0; i < ObjectToDeActivate.Length; i++)
        {
            ObjectToDeActivate[i].SetActive(false);
        }
    }
}
