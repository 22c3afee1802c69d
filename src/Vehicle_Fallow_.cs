/*
 * Holds two Inspector-assigned transforms and has no behaviour of its own.
 */
using UnityEngine;

public class Vehicle_Fallow_ : MonoBehaviour {
	
	public Transform target; 
	public Transform targetFixedPosition;

}
