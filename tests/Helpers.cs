/*
 * Shared test base: each test gets a freshly reset engine and game statics, then uses these
 * helpers to create objects, colliders and levels through EngineHost and Scenes.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Resets the engine and the game's statics before each test, and builds objects as a scene does.
public abstract class EngineTest
{
    protected EngineTest()
    {
        EngineHost.Reset();
        // xUnit builds a new instance per test but static fields persist, so each flag is cleared
        // here, and parallel runs are disabled for the same shared state.
        GameManager.Level_Complete = GameManager.Level_Failed = GameManager.IsCrouch = GameManager.Spray_ = GameManager.Run_ = false;
        GameManager.MenuScreen = string.Empty;
        GameManager._Companion = GameManager._Player = null;
        GameManager.EnemiesKilled = GameManager.EnemiesToKill = 0;
    }

    protected static GameObject Make(string name, GameObject parent = null, bool active = true) { return Scenes.Make(name, parent, active); }

    protected static T Add<T>(string name, GameObject parent = null) where T : Component { return Make(name, parent).AddComponent<T>(); }

    protected static BoxCollider Box(GameObject g, float size, bool trigger = false, string tag = null)
    {
        var box = g.AddComponent<BoxCollider>();
        // size is the full edge length, so a box of 10 reaches 5 units from its centre.
        box.size = Vector3.one * size;
        box.isTrigger = trigger;
        if (tag != null) g.tag = tag;
        return box;
    }

    protected static void Build(Action build) { EngineHost.Build(build); }

    /// <summary>Registers the menu and levels 1 to 10 and starts the given level.</summary>
    protected static void StartLevel(int index = 1)
    {
        EngineHost.AddScene("1-Menu", Scenes.Menu);
        for (int i = 1; i <= 10; i++) EngineHost.AddScene("Level_" + i, Scenes.Level);
        EngineHost.Start("Level_" + index);
        // One frame is run so the level has updated once before a test changes it.
        EngineHost.Frame();
    }

    protected static void Run(float seconds) { EngineHost.Run(seconds); }
}
