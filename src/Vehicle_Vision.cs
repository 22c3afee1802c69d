using UnityEngine;

/// <summary>
/// A sensor two levels below the car. It stops the car while a player or traffic object is inside
/// it.
/// </summary>
public class Vehicle_Vision : MonoBehaviour {

    public Vehicle_Functions V_Func;

    void OnEnable()
    {
     
        // The Vehicle_Functions component must sit on the grandparent of this object.
        V_Func = transform.parent.parent.GetComponent<Vehicle_Functions>();  
    }

	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider col)
    {
        // The same object can be added twice if it enters twice. Remove takes out only one copy,
        // so the count can stay above zero.
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "Traffic")
        {
            //Add Player to the Objects_In_Range List
            V_Func.Objects_In_Range.Add(col.gameObject);
            
            //If any object is in range , then call a function that will stop the car
            if(V_Func.CurrentState != Vehicle_Functions.CarState.Stop)
            {
                //Change State
                V_Func.VehicleCurrentState = Vehicle_Functions.CarState.Stop;
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "Traffic")
        {
            V_Func.Objects_In_Range.Remove(col.gameObject); //Remove Player from the Objects_In_Range List
            // The car only resumes once the last object in range has left.
            if (V_Func.Objects_In_Range.Count == 0)  //If list is empty then means the traffic is clear, then move the car
            {
                V_Func.VehicleCurrentState = Vehicle_Functions.CarState.Moving;//Change State
            }
        }
    }
}
