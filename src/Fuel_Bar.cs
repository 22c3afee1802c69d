/*
 * Drains a fuel bar one unit every four seconds and fails the level once the target reaches zero.
 * The coroutine lowers the target, and Update eases the displayed amount down by 0.01 per frame
 * toward it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fuel_Bar : MonoBehaviour
{
    public Image Fuel_Bar_Image;
    public float Total_Fuel;

    float Current_FillAmount, Target_FillAmount;
	
	void Start ()
    {
        // Starting the coroutine before the fields are set is fine, because the coroutine's first
        // step is a wait.
        StartCoroutine("Fuel");
        Current_FillAmount = Total_Fuel;
        Target_FillAmount = Total_Fuel;
	}
	
	void Update ()
    {
        if (Target_FillAmount < Current_FillAmount)
        {
            Current_FillAmount -= 0.01f;
            Fuel_Bar_Image.fillAmount = Current_FillAmount / Total_Fuel;
        }
	}

    public IEnumerator Fuel()
    {
        yield return new WaitForSeconds(4);
        if (Target_FillAmount == 0)
        {
            GameManager.LevelFailed_Cause = "You are too low on fuel";
            GameManager.Level_Failed = true;
        }
        else
        {
            Target_FillAmount--;
            StartCoroutine("Fuel");
        }
    }
}
