/*
 * Drives the level's UI panels and forwards on-screen button presses to GameManager. The level
 * opens behind Level_Start, which Return or Btn_LevelStart closes to reveal the dialogues; pause
 * and resume toggle Time.timeScale and the pause panel; result panels open when GameManager's
 * coroutines call LevelComplete or LevelFail. The restart, next, level-select and main-menu
 * buttons all show the loading panel and start an asynchronous scene load whose progress Update
 * draws each frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIController : MonoBehaviour {

    public GameManager GM;

    //Panels
    public GameObject Level_Start, Level_Complete, Level_Fail, Level_Load, Level_Pause;
   
    // Buttons

    public GameObject B_Pause, FadeObj;
    public Text AsyncProgress;
    public Image AsyncImage;
    /// <summary>
    /// Set by LoadScene; each button raises bartrue in the same call that starts LoadScene, whose
    /// part before its first yield runs at once, so async is set before Update reads it.
    /// </summary>
    AsyncOperation async = null;
    bool bartrue;
    public Text Txt_Chapter;
    public Text Txt_LvlDescription;
    public GameObject LastPanel;
    public Image Health_Fill_Image, Stamina_Fill_Image;
    public TouchController TC;
    public Image FadeImage;
    public Image Btn_Attack_Sprite;
    public GameObject Btn_EnterCar, Btn_ExitCar, Btn_Stealth, Btn_Shackle, Btn_Crouch, Btn_Run, Btn_Spray, Btn_PickUp;
    public GameObject Dialogues, InGame;
    public GameObject Txt_Crouch;
    public GameObject Txt_Sneak;
    public GameObject Txt_Shackle;
    public GameObject MiniMap;

    public Text Txt_Level_Failed;
    public Text Txt_Task;

    public GameObject FocusPanel, TopDownController, CarController;

    public Sprite Crouch, Stand, Run, Walk;

    public Sprite Gun;
    public Sprite Punch;
    public Sprite Bat;

    public Text Txt_Money;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {

       // Return triggers level start only while the start panel is open.
       if(Input.GetKeyDown(KeyCode.Return) && Level_Start.activeSelf)
        {
            Btn_LevelStart();
        }
        if (bartrue)
        {
            // Progress 0.45 shows 45% and fills the bar to 0.45; the int cast truncates, so 0.999
            // shows 99%.
            AsyncProgress.text = ((int)(async.progress * 100)) + "%";
            AsyncImage.fillAmount = async.progress;
        }
	}

    public void ActivateFade()
    {
        FadeObj.SetActive(true);
    }


    public void LevelComplete()
    {

        // Unlocks the next level only when finishing the highest unlocked one: with LevelsUnlocked
        // 3 in scene 3 it becomes 4, replaying scene 2 changes nothing, and it never rises past
        // 10.
        if (PlayerPrefs.GetInt("LevelsUnlocked", 1) == SceneManager.GetActiveScene().buildIndex && PlayerPrefs.GetInt("LevelsUnlocked", 1) < 10)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", SceneManager.GetActiveScene().buildIndex + 1);
        }

        // Build index 10 gets LastPanel instead of the usual completion panel.
        if (SceneManager.GetActiveScene().buildIndex == 10)
        {
            LastPanel.SetActive(true);
        }
        else
        {

            Level_Complete.SetActive(true);
        }
        
    }
    public void LevelFail()
    {
        Level_Fail.SetActive(true);
    }


    public void Btn_LevelStart()
    {
        GameManager.ClickSound();
        StartCoroutine("Co_LevelStart");
    }

    public IEnumerator Co_LevelStart()
    {
        // Plays the start panel's closing tween and waits one second for it before swapping to the
        // dialogues.
        Level_Start.transform.FindChild("Panel_Anim").gameObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        Dialogues.SetActive(true);
        Level_Start.SetActive(false);

    }

    public void Btn_Resume()
    {
        GameManager.ClickSound();
        GameManager.AllowMovement = true;
        Level_Pause.transform.FindChild("Panel_Anim").gameObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        // Time scale goes back to 1 before the coroutine starts, since WaitForSeconds uses scaled
        // time and would never finish at 0.
        Time.timeScale = 1;
        StartCoroutine("_Btn_Resume");
    }
    IEnumerator _Btn_Resume()
    {
        InGame.SetActive(true);
        yield return new WaitForSeconds(1f);
        B_Pause.SetActive(true);
        Level_Pause.SetActive(false);
    }
    public void Btn_Pause()
    {
        GameManager.ClickSound();
        GameManager.AllowMovement = false;
        InGame.SetActive(false);
        B_Pause.SetActive(false);
        Time.timeScale = 0;
        Level_Pause.SetActive(true);
    }
    public void Btn_Restart()
    {
        GameManager.ClickSound();
        // Time scale persists across scene loads, so it is restored here so the loaded scene does
        // not start frozen.
        Time.timeScale = 1f;
        bartrue = true;
        Level_Load.SetActive(true);
        StartCoroutine("LoadScene", SceneManager.GetActiveScene().name);
    }
    public void Btn_Next()
    {
        GameManager.ClickSound();
        Time.timeScale = 1f;
        bartrue = true;
        Level_Load.SetActive(true);
        // The static MenuScreen keeps its value into the menu scene.
        GameManager.MenuScreen = "LevelSelect";
        StartCoroutine("LoadScene", "1-Menu");
    }
    public void Btn_LevelSelect()
    {
        GameManager.ClickSound();
        Time.timeScale = 1f;
        bartrue = true;
        Level_Load.SetActive(true);
        GameManager.MenuScreen = "LevelSelect";
        StartCoroutine("LoadScene", "1-Menu");
    }
    public void Btn_MainMenu()
    {
        GameManager.ClickSound();
        Time.timeScale = 1f;
        bartrue = true;
        Level_Load.SetActive(true);
        StartCoroutine("LoadScene", "1-Menu");
    }

    /// <summary>
    /// Single mode replaces the current scene when the new one activates; the coroutine only starts
    /// the load, leaving progress display to Update.
    /// </summary>
    IEnumerator LoadScene(string Level)
    {
        async = SceneManager.LoadSceneAsync(Level, LoadSceneMode.Single);
        yield return null;
    }

    public void TopToCar()
    {
        
        Btn_EnterCar.SetActive(false);
        // Started on GM so the coroutine runs on the GameManager object; the enter button is
        // hidden first so it cannot be pressed twice.
        GM.StartCoroutine("TopDownToCar");
    }

    public void CarToTop()
    {
        Btn_ExitCar.SetActive(false);
        GM.StartCoroutine("CarToTopDown");
    }

    public void AllowMovement(bool Condition)
    {
        GameManager.AllowMovement = Condition;
    }
    public void RemoveFoucus(GameObject Obj)
    {
        // Only undoes focus while the focus panel is open, so a stray call does not reparent Obj.
        if (FocusPanel.activeInHierarchy)
        {
            GameManager.RemoveFocus(Obj);
        }
    }

    public void Car_Fire()
    {
        GM.Car_Firing();
    }

    public void ChanageWeapon()
    {
        GM.ChanageWeapon();
    }

    public void Run_Toggle()
    {
        GM.Run_Toggle();
    }

    public void Btn_Attack()
    {
        GM.LookEnemy();
    }

    public void Stealth_Attack()
    {
        GM.Stealth_Attack();
    }

    public void Shackle_Attack()
    {
        GM.Shackle_Attack();
    }

    public void Crouch_Toggle()
    {
        // The button sprite doubles as state: it shows Stand while crouched and Crouch while
        // standing; a sprite that is neither leaves everything unchanged.
        if(Btn_Crouch.GetComponent<Image>().sprite == Crouch)
        {
           
            Btn_Crouch.GetComponent<Image>().sprite = Stand;
            GameManager.IsCrouch = true;
        }
        else if(Btn_Crouch.GetComponent<Image>().sprite == Stand)
        {
            Btn_Crouch.GetComponent<Image>().sprite = Crouch;
            GameManager.IsCrouch = false;
        }
    }

    public void Fire()
    {
        GM.Fire();
    }

    public void SprayBtn_Down()
    {
        GM.SprayButtonDown();
    }
    public void SprayBtn_Up()
    {
        GM.SprayButtonUp();
    }
}
