/*
 * Checks the scripted scene components: the bomb puzzle's start and result, screen fades, typed
 * story text, and switches driven by animation events. Each test builds inactive objects,
 * activates them or sends them event messages, then advances simulated time with Run. It then
 * checks what became active, what text shows and which GameManager flags were raised. Run times
 * sit just past each component's delay, so an assertion on each side of a boundary pins that delay
 * down.
 */
using System;
using System.IO;
using LHToolkit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CutsceneTests : EngineTest
{
    [Fact]
    public void BombPuzzleOpensOrbitsTheCameraAndEndsTheLevelOnItsResult()
    {
        // Level 2 is started here; the ReturnFromLock checks later restart as Level_1 and Level_7
        // to compare the losing outcome.
        StartLevel(2);
        Scenes.UC.InGame.SetActive(true);
        Fade_Call call = null;
        RotateBomb bomb = null;
        Build(() =>
        {
            call = Make("Call", null, false).AddComponent<Fade_Call>();
            call.IsLastScene = true;
            call.BombObj = Add<LHContainer>("Bomb");
            bomb = call.BombObj.gameObject.AddComponent<RotateBomb>();
            bomb.TC = Scenes.UC.TC;
            bomb.cameraObject = Make("Camera").transform;
            bomb.cameraObject.position = new Vector3(0, 0, -10);
            call.BombObj.gameObject.SetActive(false);
        });
        // After 2.1 s the call must have shown the bomb and destroyed itself; the == null check
        // relies on the engine's destroyed-object equality.
        call.gameObject.SetActive(true);
        Run(2.1f);
        Assert.True(bomb.gameObject.activeSelf);
        Assert.True(call == null);
        // Holding the first stick fully right for 0.3 s must swing the camera a quarter turn round
        // the bomb, from (0,0,-10) to (-10,0,0).
        Scenes.UC.TC.sticks[0].position = new Vector2(1, 0);
        Run(0.3f);
        Assert.Equal(new Vector3(-10, 0, 0), bomb.cameraObject.position);

        GameManager.ReturnFromLock(true);
        Assert.True(GameManager.Level_Complete);
        Run(2.1f);
        Assert.False(Scenes.UC.InGame.activeSelf);
        Assert.False(Scenes.UC.MiniMap.activeSelf);

        EngineHost.Start("Level_1");
        // Level_Complete is cleared after restarting. A failed lock on Level_1 must not fail the
        // level, while on Level_7 it fails with the wire message.
        GameManager.Level_Complete = false;
        GameManager.ReturnFromLock(false);
        Assert.False(GameManager.Level_Failed);
        EngineHost.Start("Level_7");
        GameManager.ReturnFromLock(false);
        Assert.True(GameManager.Level_Failed);
        Assert.Equal("You cut the wrong wire.", GameManager.LevelFailed_Cause);
    }

    [Fact]
    public void FadesSwitchObjectsBehindBlackAndAWinCutsceneCompletesTheLevel()
    {
        StartLevel();
        Fade fade = null;
        Fade_Call call = null;
        CutSceneFade cut = null;
        Build(() =>
        {
            fade = Make("Fade", null, false).AddComponent<Fade>();
            fade.FadeIn = Make("In", null, false);
            fade.FadeOut = Make("Out", null, false);
            fade.ObjectsToActivate = new[] { Make("A", null, false) };
            call = Make("Call", null, false).AddComponent<Fade_Call>();
            call.Change_Instructions = true;
            call.Text_Instruction = "Find the boss";
            call.ObjectToActivate = new[] { Make("C", null, false) };
            cut = Make("Cut", null, false).AddComponent<Image>().gameObject.AddComponent<CutSceneFade>();
            cut.Win = true;
            cut.ObjectToDeactivate = new[] { Make("B") };
        });
        // FadeIn shows at once. At about 2 s it swaps to FadeOut and activates the listed objects,
        // and about 2 s later the fade object turns itself off.
        fade.gameObject.SetActive(true);
        Assert.True(fade.FadeIn.activeSelf);
        Run(2.1f);
        Assert.False(fade.FadeIn.activeSelf);
        Assert.True(fade.FadeOut.activeSelf);
        Assert.True(fade.ObjectsToActivate[0].activeSelf);
        Run(2f);
        Assert.False(fade.gameObject.activeSelf);

        // The instruction text changes as soon as the call is enabled, before any fading.
        call.gameObject.SetActive(true);
        Assert.Equal("Find the boss", Scenes.UC.Txt_Task.text);
        var screen = Scenes.GM.Fade_Screen.GetComponent<Image>();
        Run(1f);
        Assert.Equal(0.5f, screen.canvasRenderer.GetAlpha(), 2);
        // With time scale 0 the alpha stays at 0.5, so the screen fade runs on scaled time. It
        // only reaches full black and activates its objects once time resumes.
        Time.timeScale = 0;
        Run(1f);
        Assert.Equal(0.5f, screen.canvasRenderer.GetAlpha(), 2);
        Time.timeScale = 1;
        Run(1.1f);
        Assert.True(call.ObjectToActivate[0].activeSelf);
        Assert.Equal(1f, screen.canvasRenderer.GetAlpha(), 1);

        // A winning cutscene hides its objects and sets GameOver after about 1 s; about 2 s later
        // it turns itself off and shows the level-complete panel.
        cut.gameObject.SetActive(true);
        Run(1.1f);
        Assert.False(cut.ObjectToDeactivate[0].activeSelf);
        Assert.True(GameManager.GameOver);
        Run(2f);
        Assert.False(cut.gameObject.activeSelf);
        Assert.True(Scenes.UC.Level_Complete.activeSelf);
    }

    [Fact]
    public void StoryTextTypesLinesThenCompletesFadesOrSwitches()
    {
        StartLevel();
        AutoType auto = null;
        CutSceneStory story = null;
        In_Game_Instructions panel = null;
        Build(() =>
        {
            auto = Add<AutoType>("Auto");
            auto.txt = Add<Text>("AutoText");
            auto.story = new[] { "Run", "Hide" };
            auto.WinTrigger = true;
            auto.Fade_Obj = Make("Fade", null, false);
            story = Add<CutSceneStory>("Story");
            story.txt = Add<Text>("StoryText");
            story.Story = new[] { "Hey", "Go" };
            story.ObjectsToActivate = new[] { Make("Next", null, false) };
            panel = Make("Panel", null, false).AddComponent<In_Game_Instructions>();
            panel.txt = Add<Text>("PanelText");
            panel.NextBtn = Make("NextBtn", null, false);
            panel.Story = new[] { "Meet Rico" };
            panel.Objective = "Meet Rico";
            panel.ObjectToActivate = new[] { Make("Rico") };
        });
        // At 0.06 s both typers have printed two characters, and at 1.2 s each is on its second
        // line ("Hi" of "Hide", "G" of "Go"). By 2.4 s the WinTrigger typer has shown its fade
        // object and set GameOver, and the story typer has finished and activated its objects.
        Run(0.06f);
        Assert.Equal("Ru", auto.txt.text);
        Assert.Equal("He", story.txt.text);
        Run(1.14f);
        Assert.Equal("Hi", auto.txt.text);
        Assert.Equal("G", story.txt.text);
        Run(1.2f);
        Assert.True(auto.Fade_Obj.activeSelf);
        Assert.True(GameManager.GameOver);
        Assert.Equal("Go", story.txt.text);
        Assert.True(story.ObjectsToActivate[0].activeSelf);

        // Rico starts active, and enabling the panel must hide it until Btn_Next. Btn_Next shows
        // Rico, sets the objective as the task text and closes the panel.
        panel.gameObject.SetActive(true);
        Assert.False(panel.ObjectToActivate[0].activeSelf);
        Run(0.6f);
        Assert.Equal("Meet Rico", panel.txt.text);
        Assert.True(panel.NextBtn.activeSelf);
        panel.Btn_Next();
        Assert.True(panel.ObjectToActivate[0].activeSelf);
        Assert.Equal("Meet Rico", Scenes.UC.Txt_Task.text);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void AnimatedCutscenesSwitchHandOnSetFreezeAndTween()
    {
        // No level is started, since these components act only on their own objects.
        CutSceneAnim anim = null;
        CutSceneAnimator first = null;
        Animator next = null, evented = null, stopped = null;
        AnimDelay delay = null;
        ActivateOnEnable onEnable = null;
        Build(() =>
        {
            anim = Add<CutSceneAnim>("Anim");
            anim.ObjectToactivate = new[] { Make("On", null, false) };
            anim.ObjectToDeactivate = new[] { Make("Off") };
            first = Make("First").AddComponent<Animator>().gameObject.AddComponent<CutSceneAnimator>();
            first.AnimSpeed = 0.5f;
            next = Add<Animator>("Next");
            next.enabled = false;
            first.AnimToPlay = new[] { next };
            evented = Add<Animator>("Evented");
            var ev = evented.gameObject.AddComponent<CutSceneAnimEvent>();
            ev.EventName = "Walk";
            ev.Value = 2;
            ev.WaitTime = 1;
            stopped = Add<Animator>("Stopped");
            stopped.gameObject.AddComponent<CutSceneStopAnim>().TimeToStop = 1;
            delay = Add<AnimDelay>("Delay");
            delay.gameObject.AddComponent<EasyTween>();
            delay.delay = 1;
            onEnable = Make("OnEnable", null, false).AddComponent<ActivateOnEnable>();
            onEnable.EasyTweenStart = Add<EasyTween>("Item");
        });
        // AnimEnd is sent the way an animation event would send it.
        anim.SendMessage("AnimEnd");
        Assert.True(anim.ObjectToactivate[0].activeSelf);
        Assert.False(anim.ObjectToDeactivate[0].activeSelf);

        EngineHost.Frame();
        Assert.Equal(0.5f, first.GetComponent<Animator>().speed);
        // AnimStop must hand play over: the first animator is disabled and each listed next
        // animator is enabled.
        first.SendMessage("AnimStop");
        Assert.False(first.GetComponent<Animator>().enabled);
        Assert.True(next.enabled);

        onEnable.gameObject.SetActive(true);
        Assert.True(onEnable.EasyTweenStart.gameObject.activeSelf);
        delay.StartCoroutine("StartAnim");
        EngineHost.Frame();
        Assert.False(onEnable.EasyTweenStart.gameObject.activeSelf);
        // Run(0.9) plus the frame before it stays under the 1 s delays, and the last 0.1 s crosses
        // them. At that point Walk becomes 2, the stopped animator's speed drops to 0 and the
        // delay object turns off.
        Run(0.9f);
        Assert.Equal(0f, evented.GetFloat("Walk"));
        Assert.Equal(1f, stopped.speed);
        Assert.True(delay.gameObject.activeSelf);
        Run(0.1f);
        Assert.Equal(2f, evented.GetFloat("Walk"));
        Assert.Equal(0f, stopped.speed);
        Assert.False(delay.gameObject.activeSelf);
    }
}
