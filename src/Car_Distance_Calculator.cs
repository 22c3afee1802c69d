/*
 * Shows the player's distance to AI_Car as a bar filled against Minimun_Distance, and fails the
 * level when the distance stays too far or too near. Leaving the safe band starts a five-second
 * countdown coroutine that shows a warning object. Returning to the middle band cancels the
 * countdown and hides both warnings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Car_Distance_Calculator : MonoBehaviour
{
    public GameObject AI_Car,Player;
    public Image Distance_Bar;
    public float Minimun_Distance;
    public GameObject NearTarget, FarTarget;

    bool Routine_Called;

    void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
    void FixedUpdate()
    {
        if (AI_Car != null)
        {
            float Distance = Vector3.Distance(Player.transform.position, AI_Car.transform.position);
            // Example: Minimun_Distance 50 and a distance of 47 give 0.94, which starts
            // FarTarget_; a distance of 3 gives 0.06, which starts NearTarget_.
            Distance_Bar.fillAmount = Distance / Minimun_Distance;
            if (Distance_Bar.fillAmount > 0.9f && Routine_Called == false)
            {
                StartCoroutine("FarTarget_");
                Routine_Called = true;
            }
            else if (Distance_Bar.fillAmount < 0.1f && Routine_Called == false)
            {
                StartCoroutine("NearTarget_");
                Routine_Called = true;
            }
            if (Routine_Called == true)
            {
                // Routine_Called allows only one countdown at a time; between 0.8 and 0.9 a
                // running countdown is neither cancelled nor restarted.
                if (Distance_Bar.fillAmount >= 0.1f && Distance_Bar.fillAmount <= 0.8f)
                {
                    StopCoroutine("FarTarget_");
                    StopCoroutine("NearTarget_");
                    NearTarget.SetActive(false);
                    FarTarget.SetActive(false);
                    Routine_Called = false;
                }
            }
        }
    }

    public IEnumerator FarTarget_()
    {
        FarTarget.SetActive(true);
        NearTarget.SetActive(false);
        yield return new WaitForSeconds(5);
        GameManager.LevelFailed_Cause = "They got away.";
        GameManager.Level_Failed = true;
    }
    public IEnumerator NearTarget_()
    {
        NearTarget.SetActive(true);
        FarTarget.SetActive(false);
        GameManager.LevelFailed_Cause = "They got suspicious.";
        yield return new WaitForSeconds(5);
        GameManager.Level_Failed = true;

    }
}
