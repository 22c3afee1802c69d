/*
 * On each enable, starts the shared screen fade with this object's lists and, once only, replaces
 * the task text. In the last scene it also activates BombObj two seconds later, when the screen is
 * black, then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LHToolkit;

public class Fade_Call : MonoBehaviour
{
    public GameObject[] ObjectToActivate,ObjectToDeactivate;
    public bool IsLastScene;
    public LHContainer BombObj;
    public bool Change_Instructions;
    public string Text_Instruction;
   
    void OnEnable()
    {       
        if (!IsLastScene)
        {
            GameManager.Fade_Script.Fade_Func(ObjectToActivate, ObjectToDeactivate);
        }
        else
        {
            GameManager.Fade_Script.Fade_Func(ObjectToActivate, ObjectToDeactivate);
            StartCoroutine("WaitToFade");
        }
        if (Change_Instructions)
        {
            GameManager.Change_Task(Text_Instruction);
            // Cleared so that later enables keep the current task.
            Change_Instructions = false;
        }
    }
    void Update ()
    {
      
        
    }
    IEnumerator WaitToFade()
    {
        yield return new WaitForSeconds(2);
        BombObj.Activate();
        Destroy(this.gameObject);
    }
}
