// The start: registers the menu and the first level, then plays them as a player would and
// prints what the screen shows after each step. Exits 1 with the reason when a step fails.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        // Scenes take build indices in the order they are added, so "1-Menu" is 0 and "Level_1" is
        // 1. EngineHost.Start and the later checks find scenes by these exact names.
        EngineHost.AddScene("1-Menu", Scenes.Menu);
        EngineHost.AddScene("Level_1", Scenes.Level);

        EngineHost.Start("1-Menu");
        // Build has already run Awake and OnEnable for the active objects. This one frame runs
        // their Start and a first Update before the menu is checked.
        EngineHost.Frame();
        if (!Step("Menu", Scenes.Home.MainMenuPanel.activeSelf, "the main menu is not shown")) return 1;

        Scenes.Home.BtnPlay();
        // Run rounds seconds / 0.02, so 7.5 s is 375 frames. At time scale 1 that is 7.5 s of
        // Time.time for any timed waits to end.
        EngineHost.Run(7.5f);
        // LevelButtons[1] is the button for level 2. It must still be non-interactable here, while
        // after the win at the "Next" step it must be interactable.
        if (!Step("Play", Scenes.Home.LevelSelectPanel.activeSelf && !Scenes.LevelButtons[1].GetComponent<Button>().interactable, "level select is not shown with only level 1 open")) return 1;

        Scenes.Home.LevelLoader(1);
        EngineHost.Run(6.5f);
        if (!Step("Level 1", SceneManager.GetActiveScene().name == "Level_1" && Scenes.UC.Level_Start.activeSelf, "the level's start panel is not shown")) return 1;

        EngineHost.Run(2f);
        // A pressed key counts as down only in the first of the following frames. The 1.5 s run
        // then lets the start panel's reaction finish.
        EngineHost.Press(KeyCode.Return);
        EngineHost.Run(1.5f);
        if (!Step("Return", !Scenes.UC.Level_Start.activeSelf && Scenes.UC.Dialogues.activeSelf, "the start panel did not close")) return 1;

        // Each pass moves the player 0.2 along z and runs one frame, from z 0.2 at i = 1 to z 10
        // at i = 50. WinZone is centred at z 10 with a size of 2, so its box runs from z 9 to 11.
        // The player reaches that range at about i = 45.
        for (int i = 1; i <= 50; i++)
        {
            Scenes.Player.transform.position = new Vector3(0, 0, i * 0.2f);
            EngineHost.Frame();
        }
        EngineHost.Run(2.5f);
        if (!Step("Win zone", Scenes.UC.Level_Complete.activeSelf, "the level complete panel is not shown")) return 1;

        Scenes.UC.Btn_Next();
        EngineHost.Run(0.5f);
        if (!Step("Next", SceneManager.GetActiveScene().name == "1-Menu" && Scenes.Home.LevelSelectPanel.activeSelf && Scenes.LevelButtons[1].GetComponent<Button>().interactable, "level select does not show level 2 unlocked")) return 1;

        Console.WriteLine("Played through.");
        return 0;
    }

    /// <summary>
    /// Returns ok unchanged, so the caller decides whether to stop. The print shows the state
    /// whether the step passed or failed. With no object named "Canvas", the panel and text lists
    /// print empty.
    /// </summary>
    static bool Step(string step, bool ok, string reason)
    {
        var canvas = GameObject.Find("Canvas");
        // Only direct children of the canvas are listed, which are the scene's top-level panels.
        var panels = canvas == null ? "" : string.Join(", ", canvas.GetComponentsInChildren<Transform>().Where(t => t.parent == canvas.transform).Select(t => t.gameObject.name));
        // Line breaks in texts are replaced by spaces so each step prints on one line.
        var texts = canvas == null ? "" : string.Join(" | ", canvas.GetComponentsInChildren<Text>().Where(t => t.text != "").Select(t => t.text.Replace("\n", " ")));
        Console.WriteLine("[" + step + "] scene " + SceneManager.GetActiveScene().name + "; panels: " + panels + "; texts: " + texts);
        if (!ok) Console.WriteLine("Failed: " + reason);
        return ok;
    }
}
