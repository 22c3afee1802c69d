// The scenes "1-Menu" and the levels, built in code from the game's own components and wired as
// the scenes' inspector would wire them.
using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;

/// <summary>
/// Menu and Level reassign these fields each time their scene is built. After a load, the fields of
/// the scene just built point at new objects. The fields of the other scene keep pointing at
/// objects that the load destroyed.
/// </summary>
public static class Scenes
{
    public static HomeButtonControllers Home;
    public static GameObject[] LevelButtons;
    public static GameManager GM;
    public static UIController UC;
    public static GameObject Player, WinZone;

    /// <summary>
    /// The parent is set before SetActive, so a child of an inactive parent is inactive in the
    /// hierarchy even when active is true. Inside a scene build, waking is deferred until the whole
    /// build is done.
    /// </summary>
    public static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    static Text MakeText(string name, GameObject parent) { return Make(name, parent).AddComponent<Text>(); }
    static Image MakeImage(string name, GameObject parent) { return Make(name, parent).AddComponent<Image>(); }

    /// <summary>
    /// Each scene makes its own SoundManager. All four AudioSources sit on that one object.
    /// </summary>
    static SoundManager Sounds()
    {
        var sm = Make("SoundManager").AddComponent<SoundManager>();
        sm.Fire = sm.gameObject.AddComponent<AudioSource>();
        sm.Click = sm.gameObject.AddComponent<AudioSource>();
        sm.Spray = sm.gameObject.AddComponent<AudioSource>();
        sm.AK47 = sm.gameObject.AddComponent<AudioSource>();
        return sm;
    }

    public static void Menu()
    {
        var canvas = Make("Canvas");
        Home = Make("HomeButtonControllers").AddComponent<HomeButtonControllers>();
        Home.SM = Sounds();
        // The menu panel starts hidden. Program's first step passes only if the menu scripts show
        // it within one frame.
        Home.MainMenuPanel = Make("MainMenuPanel", canvas, false);
        Home.LevelSelectPanel = Make("LevelSelectPanel", canvas, false);
        Home.Loading_1 = Make("Loading_1", canvas, false);
        Home.Loading_2 = Make("Loading_2", canvas, false);
        // These sit under Loading_2, so they stay inactive in the hierarchy until Loading_2 is
        // shown.
        Home.AsyncProgress = MakeText("AsyncProgress", Home.Loading_2);
        Home.LoadImage = MakeImage("LoadImage", Home.Loading_2);
        Home.FadeObject = Make("FadeObject", canvas);
        Home.FadeObject.AddComponent<EasyTween>();
        // Buttons are named "Level 1" to "Level 10", so index i stands for level i + 1. Every
        // button starts non-interactable.
        LevelButtons = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            LevelButtons[i] = Make("Level " + (i + 1), Home.LevelSelectPanel);
            LevelButtons[i].AddComponent<Button>().interactable = false;
        }
        // LevelChecker is put on LevelSelectPanel, which is built inactive. Its Awake and OnEnable
        // therefore wait until that panel is shown.
        Home.LevelSelectPanel.AddComponent<LevelChecker>().Levels = LevelButtons;
    }

    public static void Level()
    {
        var canvas = Make("Canvas");
        UC = Make("UIController").AddComponent<UIController>();
        GM = Make("GameManager").AddComponent<GameManager>();
        // GameManager and UIController reference each other. Both links are set before the build
        // ends, so both exist when either one wakes.
        UC.GM = GM;
        GM.uicontroller = UC;
        GM.soundmanger = Sounds();
        // These four strings and the two story arrays are the level's data. They are text fed to
        // GameManager, not objects.
        GM.Txt_Chapter = "Chapter 1";
        GM.Txt_LvlDescription = "Downtown";
        GM.Txt_Task = "Reach the car";
        GM.Starting_Story = new[] { "The city sleeps.", "You do not." };
        GM.Dialouges_Story = new[] { "Boss: Get to the car.", "Go." };

        // Level_Start is the only panel under the canvas built active, with its story text and
        // tween child. The "Return" step expects it closed after Return is pressed and Dialogues
        // shown.
        UC.Level_Start = Make("Level_Start", canvas);
        Make("Panel_Anim", UC.Level_Start).AddComponent<EasyTween>();
        var story = UC.Level_Start.AddComponent<Start_Panel_Text>();
        story.UC = UC;
        story.txt = MakeText("StoryText", UC.Level_Start);
        // Built hidden. The "Win zone" step passes only once this panel is shown.
        UC.Level_Complete = Make("Level_Complete", canvas, false);
        UC.Level_Fail = Make("Level_Fail", canvas, false);
        UC.Txt_Level_Failed = MakeText("Txt_Level_Failed", UC.Level_Fail);
        UC.LastPanel = Make("LastPanel", canvas, false);
        UC.Level_Load = Make("Level_Load", canvas, false);
        UC.AsyncProgress = MakeText("AsyncProgress", UC.Level_Load);
        UC.AsyncImage = MakeImage("AsyncImage", UC.Level_Load);
        UC.Level_Pause = Make("Level_Pause", canvas, false);
        Make("Panel_Anim", UC.Level_Pause).AddComponent<EasyTween>();
        UC.FadeObj = Make("FadeObj", canvas, false);
        // Unlike FadeObj, FadeImage is active and sits directly under the canvas.
        UC.FadeImage = MakeImage("FadeImage", canvas);
        UC.Txt_Chapter = MakeText("Txt_Chapter", UC.Level_Start);
        UC.Txt_LvlDescription = MakeText("Txt_LvlDescription", UC.Level_Start);

        UC.Dialogues = Make("Dialogues", canvas, false);
        UC.Dialogues.AddComponent<Image>();
        // Instructions and its NextBtn start inactive under Dialogues, which is itself inactive.
        // They wake only once both ancestors are shown.
        var instructions = Make("Instructions", UC.Dialogues, false).AddComponent<Instructions>();
        instructions.UC = UC;
        instructions.txt = MakeText("InstructionText", instructions.gameObject);
        instructions.NextBtn = Make("Btn_Next", instructions.gameObject, false);
        UC.Dialogues.AddComponent<Dialogues_Panel>()._Instruction = instructions.gameObject;

        UC.InGame = Make("InGame", canvas, false);
        // InGame is built inactive. It is the one object GameManager is given to activate on
        // start.
        GM.Activate_OnStart = new[] { UC.InGame };
        UC.B_Pause = Make("B_Pause", UC.InGame);
        UC.MiniMap = Make("MiniMap", UC.InGame);
        UC.Txt_Task = MakeText("Txt_Task", UC.InGame);
        UC.Txt_Money = MakeText("Txt_Money", UC.InGame);
        UC.TopDownController = Make("TopDownController", UC.InGame);
        // CarController starts hidden, so Btn_ExitCar beneath it is inactive in the hierarchy even
        // when shown itself.
        UC.CarController = Make("CarController", UC.InGame, false);
        UC.FocusPanel = Make("FocusPanel", canvas, false);
        UC.TC = Make("TouchController", UC.TopDownController).AddComponent<TouchController>();
        UC.Btn_Attack_Sprite = MakeImage("Btn_Attack", UC.TopDownController);
        UC.Btn_Run = MakeImage("Btn_Run", UC.TopDownController).gameObject;
        UC.Btn_Crouch = MakeImage("Btn_Crouch", UC.TopDownController).gameObject;
        UC.Btn_EnterCar = Make("Btn_EnterCar", UC.TopDownController, false);
        UC.Btn_ExitCar = Make("Btn_ExitCar", UC.CarController, false);
        UC.Btn_Stealth = Make("Btn_Stealth", UC.TopDownController, false);
        UC.Btn_Shackle = Make("Btn_Shackle", UC.TopDownController, false);
        UC.Btn_Spray = Make("Btn_Spray", UC.TopDownController, false);
        UC.Btn_PickUp = Make("Btn_PickUp", UC.TopDownController, false);
        UC.Txt_Crouch = Make("Txt_Crouch", UC.InGame, false);
        UC.Txt_Sneak = Make("Txt_Sneak", UC.InGame, false);
        UC.Txt_Shackle = Make("Txt_Shackle", UC.InGame, false);
        // These sprites carry only a name and no image. Btn_Crouch starts with Crouch and Btn_Run
        // with Run.
        UC.Crouch = new Sprite { name = "Crouch" };
        UC.Stand = new Sprite { name = "Stand" };
        UC.Run = new Sprite { name = "Run" };
        UC.Walk = new Sprite { name = "Walk" };
        UC.Gun = new Sprite { name = "Gun" };
        UC.Punch = new Sprite { name = "Punch" };
        UC.Bat = new Sprite { name = "Bat" };
        UC.Btn_Crouch.GetComponent<Image>().sprite = UC.Crouch;
        UC.Btn_Run.GetComponent<Image>().sprite = UC.Run;

        // Fade_Screen is an active image directly under the canvas, carrying the Fade_ script, and
        // GameManager is given its object.
        var fade = MakeImage("Fade_Screen", canvas);
        fade.gameObject.AddComponent<Fade_>();
        GM.Fade_Screen = fade.gameObject;

        Player = Make("Player");
        // The tag matches trigger.Tag on WinZone below.
        Player.tag = "Player";
        Player.AddComponent<Animator>();
        Player.AddComponent<vTopDownController>();
        Player.AddComponent<vMeleeManager>();
        Player.AddComponent<Attack_System>();
        Player.AddComponent<BoxCollider>();
        GM.Player = Player;

        // The zone sits at z 10, on the straight z line along which Program moves the player.
        WinZone = Make("WinZone");
        WinZone.transform.position = new Vector3(0, 0, 10);
        var zone = WinZone.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        // A size of 2 on each axis, centred on the object, makes the zone span z 9 to 11 and x and
        // y -1 to 1.
        zone.size = new Vector3(2, 2, 2);
        var trigger = WinZone.AddComponent<TriggerSystem>();
        trigger.Tag = "Player";
        trigger.WinTrigger = true;
    }
}
