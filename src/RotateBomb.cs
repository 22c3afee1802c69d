/*
 * Each frame, orbits cameraObject around this object using the touch controller's two axes.
 */
using UnityEngine;

public class RotateBomb : MonoBehaviour
{
    public TouchController TC;
    public Transform cameraObject;
    public float rotateSpeed = 300;

    // Use this for initialization
    void Start ()
    {	
	}

    void Update()
    {
        // Scaling by deltaTime makes rotateSpeed degrees per second; the vertical axis is negated
        // to invert the tilt.
        cameraObject.RotateAround(transform.position, cameraObject.right, TC.GetAxis("Vertical") * Time.deltaTime * -rotateSpeed);
        cameraObject.RotateAround(transform.position, cameraObject.up, TC.GetAxis("Horizontal") * Time.deltaTime * rotateSpeed);
    }
}
