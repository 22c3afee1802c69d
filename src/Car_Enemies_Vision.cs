/*
 * Relays this trigger's enter and exit events to Vehicle_Firing on the parent. On each exit it
 * also puts the grandparent's Vehicle_Functions, if present, into its chase state.
 */
using UnityEngine;

public class Car_Enemies_Vision : MonoBehaviour
{
    GameObject Parent;
    Vehicle_Functions V_Func;

	void Start ()
    {
        Parent = this.transform.parent.gameObject;
        // The grandparent check runs once at start; without Vehicle_Functions there, exits reach
        // only Vehicle_Firing.
        if (this.transform.parent.parent.GetComponent<Vehicle_Functions>() != null)
        {
            V_Func = this.transform.parent.parent.GetComponent<Vehicle_Functions>();
        }
    }
	
	void Update ()
    {
		
	}

    void OnTriggerEnter(Collider col)
    {
        Parent.GetComponent<Vehicle_Firing>().PlayerEnter(col);
    }
    void OnTriggerExit(Collider col)
    {
        Parent.GetComponent<Vehicle_Firing>().PlayerExit(col);
        if (V_Func != null)
        {
            V_Func.VehicleChaseState();
        }
    }
}
