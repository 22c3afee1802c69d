/*
 * Runs a level: Awake copies its inspector references into static fields, so other scripts can
 * reach the UI, sound and player through static helpers, and resets per-level statics that would
 * otherwise carry over from the previous scene. Other scripts raise the static Level_Complete or
 * Level_Failed flags, and Update turns each raise into one end-of-level coroutine that fades to
 * black and opens a result panel. TopDownToCar and CarToTopDown swap cameras, controllers and the
 * player between walking and driving, and while driving FixedUpdate shows the exit button only
 * when the car is nearly still.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public UIController uicontroller;
    /// <summary>
    /// Static copy of uicontroller, set in Awake; every static helper below goes through it, so
    /// none of them works before this component's Awake has run.
    /// </summary>
    public static UIController UC;

    public SoundManager soundmanger;
    public static SoundManager SM;
    
    /// <summary>
    /// Raised by other scripts and polled once per frame in Update, which clears each flag after
    /// starting its coroutine.
    /// </summary>
    public static bool Level_Complete, Level_Failed;
    public int LevelEnemies;
    public static int EnemiesKilled;
    public static int EnemiesToKill;

    public string Txt_Chapter;
    public string Txt_LvlDescription;
    public string Txt_Task;
    public string StartPanelText;

    public static string MenuScreen = string.Empty;
    public static bool AllowMovement = true;
    public static bool IsCrouch;
    public GameObject Player;
    public static GameObject _Player;
    public GameObject Player_In_Car;
    public static GameObject _Player_In_Car;
    Animator animator;

    public EVP.VehicleCameraController VCC;
    /// <summary>
    /// Current_Car_Gate must be set by other code before TopDownToCar runs; its grandparent
    /// transform is taken as the car.
    /// </summary>
    public static GameObject Current_Car_Gate, Current_Car;
    Rigidbody Current_Car_Rigidbody;
    /// <summary>
    /// True while driving; FixedUpdate reads Current_Car_Rigidbody only while this is set.
    /// </summary>
    [HideInInspector]
    public bool Check_Car_Speed;

    public string[] Dialouges_Story;
    public string[] Starting_Story;

    public static bool Run_;

    public GameObject Fade_Screen;
    public static Fade_ Fade_Script;

    public static bool GameOver;
    public static string LevelFailed_Cause;

    public GameObject Companion;
    public static GameObject _Companion;

    public static bool Spray_;

    public GameObject[] Activate_OnStart, DeActivate_OnStart;

    /// <summary>
    /// Loaded from the PlayerPrefs key Money in Awake, 100 if never saved, and written back on
    /// every change.
    /// </summary>
    static int TotalMoney;

    //************ In Car Settings ***********
    public GameObject TopDownCamera, CarCamera;
    public GameObject[] Activate_On_Car, DeActivate_On_Car;
    public bool Companion_On_SunRoof;
    public GameObject Maria_On_Car;
    //****************************************

    void Awake()
    {
        // Static fields survive scene loads, so the per-level counters and input flags are reset
        // here each time a level scene starts.
        EnemiesKilled = 0;
        Companion_Dead.NoOfCompanionDead = 0;

        if (Companion != null) { _Companion = Companion; }

        SM = soundmanger;

        Run_ = false;
        IsCrouch = false;
        GameOver = false;
        AllowMovement = true;

        _Player = Player;

        if(Player_In_Car != null)
        {
            _Player_In_Car = Player_In_Car;
        }
        else
        {
            print("No player in car");
        }

        UC = uicontroller;

        EnemiesToKill = LevelEnemies;

        UC.Txt_Chapter.text = Txt_Chapter;
        UC.Txt_LvlDescription.text = Txt_LvlDescription;
        UC.Txt_Task.text = Txt_Task;

        // Fade_Screen must carry a Fade_ component; ReturnFromLock and TriggerSystem reach it
        // through the static Fade_Script.
        Fade_Script = Fade_Screen.GetComponent<Fade_>();
        TotalMoney = PlayerPrefs.GetInt("Money", 100);
        UC.Txt_Money.text = TotalMoney + " $";

        // Cached for Fire and the spray handlers, which drive the player's animator directly.
        animator = Player.GetComponent<Animator>();
    }
    
    void Start ()
    {
    }
	
	void Update ()
    {
        // Clearing the flag right after starting the coroutine makes each raise start exactly one
        // LevelComplete run.
        if (Level_Complete)
        {
            StartCoroutine("LevelComplete");
            Level_Complete = false;
        }

        if (Level_Failed)
        {
            StartCoroutine("LevelFail");
            Level_Failed = false;
        }
    }

    public static void Update_Money(int value)
    {
        // Adds value, saves at once and refreshes the label: with 100 saved, Update_Money(50)
        // stores 150 and shows 150 $.
        TotalMoney += value;
        PlayerPrefs.SetInt("Money", TotalMoney);
        UC.Txt_Money.text = TotalMoney + " $";
    }

    /// <summary>
    /// Shows the focus panel and moves Obj under it; RemoveFocus undoes this by moving Obj under
    /// the top-down controller and re-enabling movement.
    /// </summary>
    public static void ChangeFocus(GameObject Obj)
    {
        UC.FocusPanel.SetActive(true);
        Obj.transform.parent = UC.FocusPanel.transform;
    }
    public static void RemoveFocus(GameObject Obj)
    {
        AllowMovement = true;
        UC.FocusPanel.SetActive(false);
        Obj.transform.parent = UC.TopDownController.transform;
    }

    public static void StealthButton(bool Condition)
    {
        UC.Btn_Stealth.SetActive(Condition);
    }

    public static void ShackleButton(bool Condition)
    {
        UC.Btn_Shackle.SetActive(Condition);
    }

    public static void Txt_Crouch(bool Condition)
    {
        UC.Txt_Crouch.SetActive(Condition);
    }
    public static void Txt_Sneak(bool Condition)
    {
        UC.Txt_Sneak.SetActive(Condition);
    }
    public static void Txt_Shackle(bool Condition)
    {
        UC.Txt_Shackle.SetActive(Condition);
    }

    public static void EnterCarGate(bool Condition)
    {
        UC.Btn_EnterCar.SetActive(Condition);
    }

    public static void SprayButton(bool Condition)
    {
        UC.Btn_Spray.SetActive(Condition);
    }

    public static void PickupButton(bool Condition)
    {
        UC.Btn_PickUp.SetActive(Condition);
    }

    void FixedUpdate()
    {
        if (Check_Car_Speed)
        {
            // Threshold of 0.1 units per second: at speed 0.05 the exit button appears, at 0.2 it
            // hides; the activeInHierarchy checks avoid calling SetActive on every physics step.
            if (Current_Car_Rigidbody.velocity.magnitude <= 0.1f)
            {
                if (!UC.Btn_ExitCar.activeInHierarchy)
                {
                    UC.Btn_ExitCar.SetActive(true);
                }
            }
            else if(Current_Car_Rigidbody.velocity.magnitude > 0.1f)
            {
                if (UC.Btn_ExitCar.activeInHierarchy)
                {
                    UC.Btn_ExitCar.SetActive(false);
                }
            }
        }
    }

    public static void Change_Task(string task)
    {
        UC.Txt_Task.text = task;
    }

    public IEnumerator LevelComplete()
    {
        GameOver = true;
        // Hides the first touch stick and fades to black; the two-second wait matches the fade
        // length, so the result panel opens on a black screen.
        UC.TC.sticks[0].DisableGUI();
        FadeToBlack(UC.FadeImage);
        yield return new WaitForSeconds(2f);

        UC.LevelComplete();
    }
    public IEnumerator LevelFail()
    {
        // The failure text is written before the panel opens; LevelFailed_Cause is set by whoever
        // raised Level_Failed.
        UC.Txt_Level_Failed.text = LevelFailed_Cause;
        GameOver = true;
        UC.TC.sticks[0].DisableGUI();
        FadeToBlack(UC.FadeImage);
        yield return new WaitForSeconds(2f);

        UC.LevelFail();
    }

    public IEnumerator TopDownToCar()
    {
        // The swap happens behind the two-second fade, and stick input is disabled so the player
        // cannot move during the transition.
        FadeToBlack(UC.FadeImage);
        UC.TC.sticks[0].DisableGUI();
        yield return new WaitForSeconds(2);
        TopDownCamera.SetActive(false);
        UC.TopDownController.SetActive(false);

        CarCamera.SetActive(true);
        UC.CarController.SetActive(true);

        // The gate is expected two levels below the car root, whose Rigidbody, input component and
        // follow targets are used from here on.
        Current_Car = Current_Car_Gate.transform.parent.parent.gameObject;
        Current_Car_Rigidbody = Current_Car.GetComponent<Rigidbody>();

        // Parenting the hidden player to the gate makes it ride with the car, so on exit it
        // reappears where the car stopped.
        Player.transform.parent = Current_Car_Gate.transform;
        Current_Car_Gate.transform.parent.parent.GetComponent<EVP.VehicleStandardInput>().enabled = true;

        VCC.target = Current_Car.GetComponent<Vehicle_Fallow_>().target;
        VCC.targetFixedPosition = Current_Car.GetComponent<Vehicle_Fallow_>().targetFixedPosition;

        // The car is kept kinematic while parked; turning this off lets physics and the input
        // component drive it.
        Current_Car_Rigidbody.isKinematic = false;

        Player.SetActive(false);

        if (Companion != null)
        {
            Companion.transform.parent = Current_Car_Gate.transform;

            // With the sunroof option a rider model is shown on the car: Maria_On_Car if assigned,
            // otherwise the car's child named Rico_Companion, which must then exist.
            if (Companion_On_SunRoof)
            {
                if (Maria_On_Car != null)
                {
                    Maria_On_Car.SetActive(true);
                }
                else
                {
                    Current_Car.transform.FindChild("Rico_Companion").gameObject.SetActive(true);
                }
            }

            Companion.SetActive(false);
        }
        //******************* InCar Settings *************
        for (int i=0; i<Activate_On_Car.Length; i++)
        {
            Activate_On_Car[i].SetActive(true);
        }
        for (int i = 0; i < DeActivate_On_Car.Length; i++)
        {
            DeActivate_On_Car[i].SetActive(false);
        }
        Check_Car_Speed = true;

        Player.transform.localEulerAngles = new Vector3(0, 0, 0);

        if (Current_Car.GetComponent<Vehicle_Functions>() != null)
        {
            Current_Car.GetComponent<Vehicle_Functions>().VehicleCurrentState = Vehicle_Functions.CarState.Player;
        }
        //************************************************

        FadeFromBlack(UC.FadeImage);
    }

    public IEnumerator CarToTopDown()
    {
        FadeToBlack(UC.FadeImage);
        yield return new WaitForSeconds(2);
        TopDownCamera.SetActive(true);
        UC.TopDownController.SetActive(true);

        CarCamera.SetActive(false);
        UC.CarController.SetActive(false);
        UC.TC.sticks[0].EnableGUI();

        Current_Car.GetComponent<EVP.VehicleStandardInput>().enabled = false;
        // Making the car kinematic again stops it being pushed around while parked.
        Current_Car_Rigidbody.isKinematic = true;
        Player.transform.parent = null;

        if (Current_Car.GetComponent<Vehicle_Functions>() != null)
        {
            Current_Car.GetComponent<Vehicle_Functions>().VehicleCurrentState = Vehicle_Functions.CarState.Idle;
        }

        Player.SetActive(true);
        // Unparenting keeps the world scale the car hierarchy gave the player, so local scale is
        // reset to 1 afterwards.
        Player.transform.localScale = new Vector3(1, 1, 1);

        if (Companion != null)
        {
            if (Companion_On_SunRoof)
            {
                if (Maria_On_Car != null)
                {
                    Maria_On_Car.SetActive(false);
                }
                else
                {
                    Current_Car.transform.FindChild("Rico_Companion").gameObject.SetActive(false);
                }
            }

            Companion.transform.parent = null;
            // The companion rode hidden under the gate, so it is placed at the player's spot and
            // given unit scale.
            Companion.transform.position = Player.transform.position;
            Companion.transform.localScale = new Vector3(1, 1, 1);
            Companion.SetActive(true);
        }

        Current_Car = null;
        Current_Car_Rigidbody = null;
       //******************* InCar Settings *************
        for (int i = 0; i < Activate_On_Car.Length; i++)
        {
            Activate_On_Car[i].SetActive(false);
        }
        for(int i=0; i<DeActivate_On_Car.Length; i++)
        {
            DeActivate_On_Car[i].SetActive(true);
        }

        Check_Car_Speed = false;
        //*************************************************
        FadeFromBlack(UC.FadeImage);

        // Hidden here because FixedUpdate no longer manages the exit button once Check_Car_Speed
        // is false.
        UC.Btn_ExitCar.SetActive(false);
    }

    /// <summary>
    /// Sets the image black and fully transparent, then fades its alpha to 1 over two seconds; with
    /// ignoreTimeScale false the fade follows Time.timeScale and stalls while paused.
    /// </summary>
    void FadeToBlack(Image blackScreen)
    {
        blackScreen.color = Color.black;
        blackScreen.canvasRenderer.SetAlpha(0f);
        blackScreen.CrossFadeAlpha(1f, 2f, false);
    }
    void FadeFromBlack(Image blackScreen)
    {
        blackScreen.color = Color.black;
        blackScreen.canvasRenderer.SetAlpha(1f);
        blackScreen.CrossFadeAlpha(0f, 2f, false);
    }

    public void Car_Firing()
    {
        Player_In_Car.GetComponent<Fire_Toggle>().Car_Fire();
    }
    /// <summary>
    /// Both outcomes fade out the in-game UI and minimap; only in scenes with build index 2, 7 or
    /// 10 does the result also end the level, so elsewhere play continues.
    /// </summary>
    public static void ReturnFromLock(bool Pass)
    {
        if (Pass)
        {
            Fade_Script.Fade_Func(new GameObject[] { }, new GameObject[] { UC.InGame, UC.MiniMap });

            if (SceneManager.GetActiveScene().buildIndex == 2 || SceneManager.GetActiveScene().buildIndex == 7 || SceneManager.GetActiveScene().buildIndex == 10)
            {
                Level_Complete = true;
            }
        }
        else
        {
            Fade_Script.Fade_Func(new GameObject[] { }, new GameObject[] { UC.InGame, UC.MiniMap });

            if (SceneManager.GetActiveScene().buildIndex == 2 || SceneManager.GetActiveScene().buildIndex == 7 || SceneManager.GetActiveScene().buildIndex == 10)
            {
                LevelFailed_Cause = "You cut the wrong wire.";
                Level_Failed = true;
            }
        }
    }

    public void Stealth_Attack()
    {
        Player.GetComponent<Attack_System>().Stealth_Attack();
    }

    public void Shackle_Attack()
    {
        Player.GetComponent<Attack_System>().Shackle_Attack();
    }

    public void LookEnemy()
    {
        Player.GetComponent<Attack_System>().Melee_Attack();
    }

    public static void Activate_Gun()
    {
        // Swaps the attack button icon and the player's weapon mode together, using the static
        // _Player so triggers can call it without a GameManager reference.
        UC.Btn_Attack_Sprite.sprite = UC.Gun;
        _Player.GetComponent<Attack_System>().Gun_Only();
    }
    public static void Activate_Punch()
    {
        UC.Btn_Attack_Sprite.sprite = UC.Punch;
        _Player.GetComponent<Attack_System>().Punch_Only();
    }
    public static void Activate_Bat()
    {
        UC.Btn_Attack_Sprite.sprite = UC.Bat;
        _Player.GetComponent<Attack_System>().Bat_Only();
    }
    public static void Attack_Sprite(Sprite Img)
    {
        UC.Btn_Attack_Sprite.sprite = Img;
    }
    public void ChanageWeapon()
    {
        Player.GetComponent<Attack_System>().ChangeWeapon();
    }

    public void Fire()
    {
        animator.SetTrigger("Revolver");
    }

    /// <summary>
    /// The button shows the other mode: while running it shows the Walk sprite, while walking the
    /// Run sprite.
    /// </summary>
    public void Run_Toggle()
    {
        if (Run_ == false)
        {
            UC.Btn_Run.GetComponent<Image>().sprite = UC.Walk;
            Run_ = true;
        }
        else
        {
            UC.Btn_Run.GetComponent<Image>().sprite = UC.Run;
            Run_ = false;
        }
    }

    public void SprayButtonDown()
    {
        // SpraySound toggles the loop, so it is called only when the toggle goes the right way:
        // start on press if silent, stop on release if playing.
        if (!SM.Spray.isPlaying)
        {
            SpraySound();
        }
        Spray_ = true;
        animator.SetBool("Spray", true);
    }
    public void SprayButtonUp()
    {
        if (SM.Spray.isPlaying)
        {
            SpraySound();
        }
        Spray_ = false;
        animator.SetBool("Spray", false);                        
    }

    public static void FireSound(float volume)
    {
        SM.FireSound(volume);
    }
    public static void AKSound(float volume)
    {
        SM.AKSound(volume);
    }
    public static void ClickSound()
    {
        SM.ClickSound();
    }
    public static void SpraySound()
    {
        SM.SpraySound();
    }
}
