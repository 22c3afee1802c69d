/*
 * Applies 2 damage, through Vehicle_Functions, to each object tagged Player_Car that enters this
 * trigger.
 */
using UnityEngine;

public class Car_Damage : MonoBehaviour
{
	void Start ()
    {
     
    }
	
	void Update ()
    {
    }

    void OnCollisionEnter(Collision col)
    {

    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player_Car")
        {
            col.gameObject.GetComponent<Vehicle_Functions>().ApplyDamage(2);
           
        }
    }
}
