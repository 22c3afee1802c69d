using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.Utility;
using UnityEngine.UI;

/// <summary>
/// Switches one car between AI driving, player driving, stopped and idle by enabling component
/// sets, and handles damage, smoke and the explosion.
/// </summary>
public class Vehicle_Functions : MonoBehaviour
{
    #region private variables

    //Rigidbody 2
    private Rigidbody rigidbody;

    //Waypoint Progress Tracker for the AI Car
    private WaypointProgressTracker WPT;

    //Car Controller Referencing to Enable/Disable AI Car/Car Player
    private CarController C_Control;

    //Car AI Control Referencing to Enable/Disable AI Car/Car Player
    private CarAIControl C_AI;

    //Car Audio Referencing to Enable/Disable AI Car/Car Player
    private CarAudio C_Audio;

    //Vehicle Controller Referencing to Enable/Disable AI Car/Car Player
    private EVP.VehicleController V_Controller;

    //Vehicle View Controller Referencing to Enable/Disable AI Car/Car Player
    private EVP.VehicleViewConfig V_ViewConfig;

    //Vehicle Audio Controller Referencing to Enable/Disable AI Car/Car Player
    private EVP.VehicleAudio V_Audio;

    //Vehicle Standard Input Referencing to Enable/Disable AI Car/Car Player
    private EVP.VehicleStandardInput V_StandardInput;

    //Vehicle Tire Effects Referencing to Enable/Disable AI Car/Car Player
    private EVP.VehicleTireEffects V_TireEffects;

    #endregion

    #region public variables

    //Boolean use to check if Car is dead or not
    public bool isDead;

    //Enum use to change cars state
    #region Enum

    public enum CarState
    {
        Moving,
        Stop,
        Player,
        Idle
    }

    #endregion

    /// <summary>
    /// Changing this through VehicleCurrentState reapplies the component setup; writing the field
    /// directly does not.
    /// </summary>
    public CarState CurrentState;

    /// <summary>
    /// Health runs from 100 downwards; the fill bar uses CarHealth / 100, so 40 health shows a 0.4
    /// fill.
    /// </summary>
    public int CarHealth = 100;

    //Explosion GameObjects
    public GameObject Smoke_1, Smoke_2, Explosion, Fire;

    //Companion reference
    public GameObject CompanionInCar;

    /// <summary>
    /// Filled by Vehicle_Vision; the car only moves again once this list is empty.
    /// </summary>
    [HideInInspector]
    public List<GameObject> Objects_In_Range = new List<GameObject>();

    //Chase state boolean to activate Vehicle Vision that enables cars to see players and stop, if true then player is in chase state as a vehicle or walking
    public bool Chase;

    //Sphere sensor reference to actvate it as soon as car goes into chase state
    public GameObject SphereSensor;

    /// <summary>
    /// Holds the controller's MaximumSpeed as read in Awake, so later ChangeSpeed calls do not
    /// change it.
    /// </summary>
    public float CurrentMaxSpeed;

    //Health Bar
    public Image Health_Fill_Bar;

    #endregion

    #region Base Methods

    // Use this for initialization
    void Awake ()
    {
        //Getting Components
        rigidbody = GetComponent<Rigidbody>();
        WPT = GetComponent<WaypointProgressTracker>();
        C_Control = GetComponent<CarController>();
        C_AI = GetComponent<CarAIControl>();
        V_Controller = GetComponent<EVP.VehicleController>();
        V_ViewConfig = GetComponent<EVP.VehicleViewConfig>();
        V_Audio = GetComponent<EVP.VehicleAudio>();
        V_StandardInput = GetComponent<EVP.VehicleStandardInput>();
        V_TireEffects = GetComponent<EVP.VehicleTireEffects>();

        //If vehicle is in chase state then enable Vehicle Vision
        if(Chase)
        {
            SphereSensor.SetActive(true);
        }

        // This must be read before CheckState, which can disable the car controller.
        CurrentMaxSpeed = C_Control.MaximumSpeed;
        CheckState();

        if (Health_Fill_Bar != null)
        {
            Health_Fill_Bar.fillAmount = CarHealth / 100f;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        //Testing
	    if(Input.GetKeyDown(KeyCode.P))
        {
            Stop_Car();
        }
        else if(Input.GetKeyDown(KeyCode.O))
        {
            Move_Car();
        }
	}

    #endregion

    #region Functions

    //This function changes cars speed as soon as it goes into chase state
    public void VehicleChaseState()
    {
        if(Chase)
        {
            ChangeSpeed(CurrentMaxSpeed);
        }
    }

    //If car needs to change its speed
    public void ChangeSpeed(float value)
    {
        C_Control.MaximumSpeed = value;
    }

    /// <summary>
    /// Damage after death is ignored. The smoke thresholds are checked from the lowest up, so a hit
    /// from 70 to 25 goes straight to heavy smoke.
    /// </summary>
    public void ApplyDamage(int damage)
    {
        if(!isDead)
        {
            CarHealth -= damage;

            if (Health_Fill_Bar != null)
            {
                Health_Fill_Bar.fillAmount = CarHealth / 100f;
            }

            //If Health is zero or less
            if (CarHealth <= 0)
            {
                //Disable Companion in car
                CompanionInCar.SetActive(false);

                //Disable At the same time, Player in car to fire from the car
                GameManager._Player_In_Car.SetActive(false);

                //This function will disable our AI Car
                Remove_AI();

                //Change Tag to Untagged
                gameObject.tag = "Untagged";
                // Setting this stops repeated lethal hits from starting the explosion again.
                isDead = true;

                //Diable the car smoke
                Smoke_1.SetActive(false);
                Smoke_2.SetActive(false);

                //Start the car explosion coroutine
                StartCoroutine(Car_Explosion());
            }
            else if (CarHealth < 30)   //Increase smoke if health is in the required range
            {
                Smoke_1.SetActive(false);
                Smoke_2.SetActive(true);
            }
            else if (CarHealth < 60)  //Start car smoke if health is in the required range
            {
                // Between 30 and 59 only the light smoke is turned on. Smoke_2 is not turned off
                // here, because health only goes down.
                Smoke_1.SetActive(true);
            }
        }
    }

    //This enables all rotation values
    public void R_In()
    {
        // Move_Car and Enter_Car call this to free the body after R_Out has frozen it.
        rigidbody.constraints = RigidbodyConstraints.None;
    }

    //This freezes all position and rotation values
    public void R_Out()
    {
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
    }

    //Coroutine function to start car explosion after wait time
    public IEnumerator Car_Explosion()
    {
        Explosion.SetActive(true);

        //Throw the car up and spin it
        rigidbody.AddForce(transform.up * 7f,ForceMode.VelocityChange);
        // VelocityChange ignores mass, so every car gets the same 7 unit pop and spin.
        rigidbody.AddTorque((new Vector3(7f, 0, 7f)), ForceMode.VelocityChange);

        yield return new WaitForSeconds(2f);

        //Enable Car Fire
        Fire.SetActive(true);

        //Increase Drag, on the car
        StartCoroutine(Increase_Drag());

        // After two more seconds every MonoBehaviour on the car is destroyed, including this one.
        // Anything after this point in the coroutine may not run.
        yield return new WaitForSeconds(2);
       

        //Destroy all components of Car after explosion, so that we cannot interact with it
        MonoBehaviour[] comps = GetComponents<MonoBehaviour>();
        foreach (MonoBehaviour comp in comps)
        {
            Destroy(comp);
        }

        //Call game manager to initiate level fail sequence
        GameManager.Level_Failed = true;
        GameManager.LevelFailed_Cause = "You got wrecked";
    }

    //This will disable the AI Car Movement
    public void Stop_Car()
    {
        //Freeze all constraints
        R_Out();

        //Disable components
        WPT.enabled = false;
        C_Control.enabled = false;
        C_AI.enabled = false;

        //Set angular drag on
        rigidbody.angularDrag = 1f;

        //Start increase drag
        StartCoroutine("Increase_Drag");
    }


    //This will gradually increase drag, on the car, so it slows down gradually
    private IEnumerator Increase_Drag()
    {
        // This raises drag over about 1.1 seconds, in steps of 0 to 20 (i = 10 gives drag 20).
        for (int i = 0; i <= 10; i++)
        {
            yield return new WaitForSeconds(0.1f);
            rigidbody.drag = i * 2;
        }

        StopCoroutine(Increase_Drag());
    }

    //This will enable the AI Car Movement
    public void Move_Car()
    {
        R_In();

        WPT.enabled = true;
        C_Control.enabled = true;
        C_AI.enabled = true;
        StopCoroutine("Increase_Drag");
        // These values undo the angular drag and the drag ramp from Stop_Car, so the car can pick
        // up speed again.
        rigidbody.angularDrag = 0.03f;
        rigidbody.drag = 0.1f;
    }

    //This will disable the car all interaction, and will be used as car destruction, when it will call the player physically
    public void Remove_AI()
    {
        R_Out();

        WPT.enabled = false;
        C_Control.enabled = false;
        C_AI.enabled = false;
        rigidbody.angularDrag = 1f;
    }


    //Charcater enters the car
    public void Enter_Car()
    {
        R_In();

        V_Audio.enabled = true;
        V_Controller.enabled = true;
        V_StandardInput.enabled = true;
        V_TireEffects.enabled = true;
        V_ViewConfig.enabled = true;

        rigidbody.angularDrag = 0.05f;
        rigidbody.drag = 0.1f;
    }


    //Character exits the car
    public void Exit_Car()
    {
        R_Out();

        V_Audio.enabled = false;
        V_Controller.enabled = false;
        V_StandardInput.enabled = false;
        V_TireEffects.enabled = false;
        V_ViewConfig.enabled = false;

        rigidbody.angularDrag = 0.05f;
        // A very high drag keeps the empty car from rolling once the player has left it.
        rigidbody.drag = 100f;
    }

    //Log when an enemy collides with the car
    void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == "Enemy")
        {
            Debug.Log("Dead");
        }
    }

    //Checking which state should the car be in
    private void CheckState()
    {
        // Moving runs Exit_Car before Move_Car so the player-drive components are off while the AI
        // drives. Player strips the AI before Enter_Car.
        if (CurrentState == CarState.Stop)
        {
            Stop_Car();
        }
        else if (CurrentState == CarState.Moving)
        {
            Exit_Car();
            Move_Car();
        }
        else if (CurrentState == CarState.Player)
        {
            Remove_AI();
            Enter_Car();
        }
        else if (CurrentState == CarState.Idle)
        {
            Exit_Car();
        }
    }

    #endregion

    /// <summary>
    /// Setting this always reapplies the state, even when the value is unchanged.
    /// </summary>
    public CarState VehicleCurrentState
    {
        get{ return CurrentState; }
        set
        {
            CurrentState = value;
            CheckState();

        }
    }
}
