/*
 * Drives a level's life cycle through the UIController: the opening story, the dialogue and
 * instruction panels, pause and resume, scene reloads and menu returns. It also covers result
 * panels raised by GameManager flags, money, and the crouch, run, stealth and spray controls.
 * Tests call the UI button methods directly or press keys through EngineHost, then advance time to
 * cross each panel's delay. Expected texts such as the chapter, task and money come from the
 * content Scenes builds for Level_1.
 */
using Invector;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests : EngineTest
{
    static UIController UC { get { return Scenes.UC; } }

    [Fact]
    public void LevelStartsWithStoryThenDialoguesThenInstructions()
    {
        // Level 1 starts with 100 money, and after 2 s the start panel's story is fully typed, one
        // line per entry.
        StartLevel();
        Assert.Equal("Chapter 1", UC.Txt_Chapter.text);
        Assert.Equal("Downtown", UC.Txt_LvlDescription.text);
        Assert.Equal("Reach the car", UC.Txt_Task.text);
        Assert.Equal("100 $", UC.Txt_Money.text);
        Run(2f);
        Assert.Equal("The city sleeps.\nYou do not.\n", UC.Level_Start.GetComponent<Start_Panel_Text>().txt.text);

        // Return closes the start panel and opens Dialogues. The instructions then type each line
        // and show NextBtn, and the last Btn_Next hides Dialogues and shows the in-game UI.
        EngineHost.Press(KeyCode.Return);
        Run(1.1f);
        Assert.False(UC.Level_Start.activeSelf);
        Assert.True(UC.Dialogues.activeSelf);
        Run(1.1f);
        var instructions = UC.Dialogues.GetComponentInChildren<Instructions>();
        Assert.NotNull(instructions);
        Assert.False(UC.InGame.activeSelf);
        Run(1.5f);
        Assert.Equal("Boss: Get to the car.", instructions.txt.text);
        Assert.True(instructions.NextBtn.activeSelf);
        instructions.Btn_Next();
        Run(0.5f);
        Assert.Equal("Go.", instructions.txt.text);
        instructions.Btn_Next();
        Assert.True(UC.InGame.activeSelf);
        Assert.False(UC.Dialogues.activeSelf);
        // Re-enabling Dialogues restarts typing from the current Dialouges_Story, so a new array
        // is picked up.
        Scenes.GM.Dialouges_Story = new[] { "Hi" };
        UC.Dialogues.SetActive(true);
        Run(0.2f);
        Assert.Equal("Hi", instructions.txt.text);
    }

    [Fact]
    public void InstructionsAsAWinPanelCompleteTheLevel()
    {
        StartLevel();
        var instructions = UC.Dialogues.transform.FindChild("Instructions").GetComponent<Instructions>();
        instructions.WinTrigger = true;
        // With no lines to show, a WinTrigger instructions panel completes the level as soon as it
        // is enabled.
        Scenes.GM.Dialouges_Story = new string[0];
        UC.Dialogues.SetActive(true);
        instructions.gameObject.SetActive(true);
        Assert.True(GameManager.Level_Complete);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestoresTheGame()
    {
        StartLevel();
        UC.InGame.SetActive(true);
        UC.Btn_Pause();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(UC.Level_Pause.activeSelf);
        Assert.False(UC.InGame.activeSelf);
        Assert.False(GameManager.AllowMovement);

        UC.Btn_Resume();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(UC.InGame.activeSelf);
        // The pause button comes back about 1 s after resuming.
        Run(1.1f);
        Assert.True(UC.B_Pause.activeSelf);
        Assert.False(UC.Level_Pause.activeSelf);
    }

    [Fact]
    public void LeavingALevelLoadsTheRightSceneAndShowsProgress()
    {
        // Level_3 is registered fourth after the menu, so its build index is 3. A restart reloads
        // it with a new GameManager while the progress text goes from 0% to 90% over two frames.
        StartLevel(3);
        var oldManager = Scenes.GM;
        Text progress = UC.AsyncProgress;
        UC.Btn_Restart();
        Assert.True(UC.Level_Load.activeSelf);
        EngineHost.Frame();
        Assert.Equal("0%", progress.text);
        EngineHost.Frame();
        Assert.Equal("90%", progress.text);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(oldManager, Scenes.GM);

        UC.Btn_MainMenu();
        Run(0.1f);
        Assert.Equal("1-Menu", SceneManager.GetActiveScene().name);
        Assert.True(Scenes.Home.MainMenuPanel.activeSelf);
    }

    [Fact]
    public void LevelSelectFromThePausePanelRestoresTimeForTheMenu()
    {
        StartLevel();
        UC.Btn_Pause();
        // Leaving for level select while paused must set the time scale back to 1.
        UC.Btn_LevelSelect();
        Run(0.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("1-Menu", SceneManager.GetActiveScene().name);
        Assert.True(Scenes.Home.LevelSelectPanel.activeSelf);
        Scenes.Home.BtnBack();
        Run(1.1f);
        Assert.True(Scenes.Home.MainMenuPanel.activeSelf);
    }

    [Fact]
    public void RaisedFlagsShowTheResultPanelsAfterTheFade()
    {
        StartLevel();
        GameManager.LevelFailed_Cause = "Busted";
        GameManager.Level_Failed = true;
        // The failure panel appears between 1.9 s and 2.1 s after the flag is raised, once the
        // fade is fully black. The touch stick is already disabled and reads zero before that.
        Run(1.9f);
        Assert.False(UC.Level_Fail.activeSelf);
        Assert.Equal(0f, UC.TC.GetAxis("Horizontal"));
        Assert.False(UC.TC.sticks[0].guiEnabled);
        Run(0.2f);
        Assert.True(UC.Level_Fail.activeSelf);
        Assert.Equal("Busted", UC.Txt_Level_Failed.text);
        Assert.Equal(1f, UC.FadeImage.canvasRenderer.GetAlpha(), 2);
        Assert.True(GameManager.GameOver);

        // Level_Complete is checked the same way, about 2 s after being raised.
        GameManager.Level_Complete = true;
        Run(2.1f);
        Assert.True(UC.Level_Complete.activeSelf);
    }

    [Fact]
    public void MoneyIsAddedSavedAndShownInTheNextLevel()
    {
        StartLevel();
        // 100 plus 50 gives 150, and the amount survives a restart.
        GameManager.Update_Money(50);
        Assert.Equal("150 $", UC.Txt_Money.text);
        UC.Btn_Restart();
        Run(0.1f);
        Assert.Equal("150 $", UC.Txt_Money.text);
    }

    [Fact]
    public void FirstLevelPromptsFocusTheirButtonsUntilFocusIsRemoved()
    {
        StartLevel();
        GameObject stealth = null, shackle = null;
        Build(() =>
        {
            stealth = Make("Stealth");
            Box(stealth, 2, true).gameObject.AddComponent<Stealth_Trigger>().isFirstLevel = true;
            shackle = Make("Shackle");
            shackle.transform.position = new Vector3(20, 0, 0);
            Box(shackle, 2, true).gameObject.AddComponent<Shackle_Trigger>();
        });
        // The stealth trigger sits on the player's start and prompts only a crouched player, so
        // the flag is set before the first frame. On the first level the prompt moves its button
        // onto FocusPanel and blocks movement.
        GameManager.IsCrouch = true;
        EngineHost.Frame();
        Assert.True(UC.Txt_Sneak.activeSelf);
        Assert.True(UC.Btn_Stealth.activeSelf);
        Assert.False(GameManager.AllowMovement);
        Assert.True(UC.FocusPanel.activeSelf);
        Assert.Same(UC.FocusPanel.transform, UC.Btn_Stealth.transform.parent);

        // Removing focus puts the button back under the TopDownController and allows movement
        // again.
        UC.RemoveFoucus(UC.Btn_Stealth);
        Assert.True(GameManager.AllowMovement);
        Assert.False(UC.FocusPanel.activeSelf);
        Assert.Same(UC.TopDownController.transform, UC.Btn_Stealth.transform.parent);

        // The shackle trigger has no isFirstLevel, so its prompt appears without the focus panel
        // or a movement block.
        Scenes.Player.transform.position = new Vector3(20, 0, 0);
        EngineHost.Frame();
        Assert.False(UC.Txt_Sneak.activeSelf);
        Assert.True(UC.Txt_Shackle.activeSelf);
        Assert.True(UC.Btn_Shackle.activeSelf);
        Assert.True(GameManager.AllowMovement);
    }

    [Fact]
    public void CrouchingIsRecordedAndHidesThePlayerFromStealthChecks()
    {
        StartLevel();
        v_AIController ai = null;
        Build(() =>
        {
            ai = Add<v_AIController>("Enemy");
            Box(Make("Back", ai.gameObject), 2, true).gameObject.AddComponent<Backward_Vision>();
            Box(Make("Crouch", ai.gameObject), 2, true).gameObject.AddComponent<Crouch_Trigger>();
            ai.transform.position = new Vector3(0, 0, 5);
        });
        var button = UC.Btn_Crouch.GetComponent<Image>();
        // While crouched the button shows the Stand sprite, and when standing it shows the Crouch
        // sprite.
        UC.Crouch_Toggle();
        Assert.Same(UC.Stand, button.sprite);
        Assert.True(GameManager.IsCrouch);

        // Crouched inside the AI's backward vision, the player leaves the AI Idle; standing up
        // there makes it Chase on the next frame. The crouch prompt stays hidden in both cases.
        Scenes.Player.transform.position = new Vector3(0, 0, 5);
        Run(0.1f);
        Assert.False(UC.Txt_Crouch.activeSelf);
        Assert.Equal(v_AIMotor.AIStates.Idle, ai.currentState);

        UC.Crouch_Toggle();
        Assert.Same(UC.Crouch, button.sprite);
        Assert.False(GameManager.IsCrouch);
        EngineHost.Frame();
        Assert.Equal(v_AIMotor.AIStates.Chase, ai.currentState);
        EngineHost.Frame();
        Assert.False(UC.Txt_Crouch.activeSelf);

        // Crouching before a restart must not carry over into the reloaded level.
        UC.Crouch_Toggle();
        UC.Btn_Restart();
        Run(0.1f);
        Assert.False(GameManager.IsCrouch);
    }

    [Fact]
    public void StealthPromptOnlyShowsForACrouchedEntry()
    {
        StartLevel();
        // Entering while standing shows no prompt, and crouching afterwards inside the trigger
        // does not show it either.
        Build(() => Box(Make("Stealth"), 2, true).gameObject.AddComponent<Stealth_Trigger>());
        EngineHost.Frame();
        Assert.False(UC.Txt_Sneak.activeSelf);
        GameManager.IsCrouch = true;
        EngineHost.Frame();
        Assert.False(UC.Txt_Sneak.activeSelf);
    }

    [Fact]
    public void RunToggleFlipsRunningAndTheSprite()
    {
        StartLevel();
        UC.Run_Toggle();
        Assert.True(GameManager.Run_);
        Assert.Same(UC.Walk, UC.Btn_Run.GetComponent<Image>().sprite);
        UC.Run_Toggle();
        Assert.False(GameManager.Run_);
        Assert.Same(UC.Run, UC.Btn_Run.GetComponent<Image>().sprite);

        RunToggle toggle = null;
        // A standalone RunToggle must change the flag and its own Image sprite in the same way.
        Build(() => toggle = Make("RunButton").AddComponent<Image>().gameObject.AddComponent<RunToggle>());
        toggle.Walk = new Sprite();
        EngineHost.Frame();
        toggle.Run_Toggle();
        Assert.True(GameManager.Run_);
        Assert.Same(toggle.Walk, toggle.GetComponent<Image>().sprite);
    }

    [Fact]
    public void SprayPlaysTheAnimationOnlyInsideAndItsEndCountsAKill()
    {
        StartLevel();
        Animator wall = null;
        Build(() =>
        {
            wall = Make("Wall").AddComponent<Animator>();
            wall.transform.position = new Vector3(10, 0, 0);
            Box(wall.gameObject, 2, true).gameObject.AddComponent<Object_Transparency>();
            wall.gameObject.AddComponent<OnEnemyDead>();
        });
        // Outside the wall's trigger the spray sound still plays, but the wall's animator stays
        // paused at speed 0. Inside, it runs at speed 1 and the spray button shows.
        UC.SprayBtn_Down();
        Assert.True(Scenes.GM.soundmanger.Spray.isPlaying);
        EngineHost.Frame();
        Assert.Equal(0f, wall.speed);

        Scenes.Player.transform.position = new Vector3(10, 0, 0);
        EngineHost.Frame();
        Assert.True(UC.Btn_Spray.activeSelf);
        Assert.Equal(1f, wall.speed);
        UC.SprayBtn_Up();
        Assert.False(Scenes.GM.soundmanger.Spray.isPlaying);
        EngineHost.Frame();
        Assert.Equal(0f, wall.speed);

        UC.SprayBtn_Down();
        // AnimEnd ends spraying and, through OnEnemyDead on the wall, counts one kill a frame
        // later.
        wall.SendMessage("AnimEnd");
        Assert.False(GameManager.Spray_);
        Assert.False(Scenes.Player.GetComponent<Animator>().GetBool("Spray"));
        EngineHost.Frame();
        Assert.Equal(1, GameManager.EnemiesKilled);
    }
}
