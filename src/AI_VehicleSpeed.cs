using UnityEngine;
using System.Collections;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// While the player's car is inside this trigger, the AI car's top speed swings 10 above and below
/// the player's speed.
/// </summary>
public class AI_VehicleSpeed : MonoBehaviour {

    #region Variables

    /// <summary>
    /// Found on the parent object in Start.
    /// </summary>
    Vehicle_Functions v_Func;
    int Speed_Factor;
    CarController AI_Controller, Player_Controller;
    float Original_Speed;
    public bool Match_Speed;
    float Player_Original_Speed;

    #endregion

    // Use this for initialization
    void Start () {
        v_Func = transform.parent.GetComponent<Vehicle_Functions>();
        //Get the Original Speed of the AI Car
        Original_Speed = v_Func.CurrentMaxSpeed;
	}
	
    void FixedUpdate()
    {
        if(Match_Speed)
        {
        }
    }

    #region Coroutines

    //Change the speed based on random chances
    public IEnumerator Random_Speed()
    {
        yield return new WaitForSeconds(1f);

        //50% Chance
        if (Random.value < 0.5f)
        {
            //Start IncreaseSpeed Coroutine
            StartCoroutine(IncreaseSpeed());
        }
        else
        {
            //Start DecreaseSpeed Coroutine
            StartCoroutine(DecreaseSpeed());
        }
    }

    //This coroutine will increase AI cars Speed, then wait for a certain amount of time and change the Speed again
    public IEnumerator IncreaseSpeed()
    {
        //Increase the Original Speed by 10
        v_Func.ChangeSpeed(Player_Original_Speed + 10);

        // Random.Range with int arguments excludes the upper bound, so the wait is 3 to 6 whole
        // seconds.
        yield return new WaitForSeconds(Random.Range(3,7));

        //Then drop below the player's speed by 10
        v_Func.ChangeSpeed(Player_Original_Speed - 10);
        yield return new WaitForSeconds(Random.Range(3, 7));

        //Restart the Random_Speed Coroutine
        StartCoroutine(Random_Speed());
    }

    //This coroutine will decrease AI cars Speed, then wait for a certain amount of time and change the Speed again accordingly
    public IEnumerator DecreaseSpeed()
    {
        //Decrease the Original Speed by 10
        v_Func.ChangeSpeed(Player_Original_Speed -10);

        yield return new WaitForSeconds(Random.Range(3, 7));

        //Then rise above the player's speed by 10
        v_Func.ChangeSpeed(Player_Original_Speed + 10);
        yield return new WaitForSeconds(Random.Range(3, 7));

        //Restart the Random_Speed Coroutine
        StartCoroutine(Random_Speed());
    }

    #endregion

    #region Trigger Calls

    //Enter AI Car's Trigger, match its speed with the player, and add/remove 10 from it, to create deviation in its behaviour
    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player_Car")
        {
            //Create reference to player, get its original speed and assign that to ai car
            Player_Controller = col.gameObject.GetComponent<CarController>();
            Player_Original_Speed = Player_Controller.MaximumSpeed;
            // Player_Original_Speed stays at 0 until the player's car has entered once. With 0, the
            // changes would give -10 and +10.
            v_Func.ChangeSpeed(Player_Original_Speed);
            StopAllCoroutines();
            
            //Start the Coroutine that will change speed based on random chances
            StartCoroutine(Random_Speed());
        }  
    }

    //Exit AI Car's Trigger, and then change the speed accordingly, in this case it will match the player speed
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player_Car")
        {
            StopAllCoroutines();
            v_Func.ChangeSpeed(Player_Original_Speed);
        }
    }

    #endregion

}
