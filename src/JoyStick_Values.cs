using UnityEngine;

/// <summary>
/// Turns this object toward the joystick direction on the ground plane.
/// </summary>
public class JoyStick_Values : MonoBehaviour {


    public TouchController TC;
    float XValue, YValue;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// LateUpdate runs after the touch input has been read this frame.
    /// </summary>
    void LateUpdate()
    {
        //Get XandYValue of joystick
        XValue = TC.GetAxis("Horizontal");
        YValue = TC.GetAxis("Vertical");

        //Check if atleast one of the value is changed
        if (XValue != 0 || YValue != 0)
        {
            //Create an invisible reference object and assign it 100 units in X and Z position, multiply it with joystick axis so that it gets the values to find position in the required direction
            Vector3 pointB = new Vector3(transform.position.x + (TC.GetAxis("Horizontal") * 100) , transform.position.y, transform.position.z + (TC.GetAxis("Vertical") * 100));

            //The above created vector has its returned values out of bounds, therefore we must the recalculate values and get vectors values within bounds

            //get direction of AB
            Vector3 directionBA = pointB - transform.position;

            //get look at Rotation value
            Quaternion desiredRotation = Quaternion.LookRotation(directionBA);

            //assign that value to player with 0.1f lerp
            transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, 0.1f);
        }
    }
}
