/*
 * Holds only data: a brake zone's target speed, 50 by default.
 */
using UnityEngine;

public class SAICBrakeZone : MonoBehaviour {
	public float						targetSpeed = 50.0F;
}
