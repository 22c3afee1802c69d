/*
 * While enabled, counts TimeRemaining down once per second and shows it as minutes and seconds. At
 * zero it hides the in-game UI and fails the level with a time-out cause. Each run reschedules
 * itself until GameManager.GameOver is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Text Timer_Text;
    public int TimeRemaining;

    private void OnEnable()
    {
        StartCoroutine("Timer_");
    }
    // Update is called once per frame
    void Update ()
    {	
	}
    IEnumerator Timer_()
    {
        // For example, 125 seconds shows as "02 : 05".
        Timer_Text.text = (TimeRemaining / 60).ToString("00") + " : " + (TimeRemaining % 60).ToString("00");
        yield return new WaitForSeconds(1f);
        if (TimeRemaining <= 0)
        {
            GameManager.UC.InGame.SetActive(false);
            GameManager.LevelFailed_Cause = "Time's up";
            GameManager.Level_Failed = true;
        }
        else
        {
            TimeRemaining--;
        }

        if (!GameManager.GameOver)
        {
            StartCoroutine("Timer_");
        }
            
    }
}
