/*
 * Covers scene props and trigger volumes: the skidmark mesh, brake-zone gizmos, objects that
 * become physical when hit, collision prompts, blood spawned when a body is disabled, the general
 * TriggerSystem with its win, lose, fade and switch options, and the lock-puzzle trigger. Each
 * test moves objects into colliders made by Box, then lets a frame or a timed Run fire the trigger
 * and collision callbacks. Outcomes are read from static GameManager flags and the Scenes.UC
 * panels.
 */
using System;
using System.IO;
using LHToolkit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : EngineTest
{
    [Fact]
    public void SkidmarksBuildOneMeshAndBrakeZonesDrawTheirBoxes()
    {
        SAICSkidmarks marks = null;
        SAICBrakeZonesContainer zones = null;
        Build(() =>
        {
            marks = Make("Skidmarks").AddComponent<MeshFilter>().gameObject.AddComponent<SAICSkidmarks>();
            zones = Add<SAICBrakeZonesContainer>("Zones");
            var zone = Box(Make("Zone"), 1);
            zone.size = new Vector3(2, 1, 4);
            zone.transform.position = new Vector3(5, 0, 0);
            zones.brakeZones.Add(zone.transform);
        });
        // A negative intensity is rejected with -1. The next call starts a strip by passing -1 as
        // the previous index, and the call after it links to that strip by passing the returned
        // index.
        Assert.Equal(-1, marks.AddSkidMark(Vector3.zero, Vector3.up, -1f, -1));
        int first = marks.AddSkidMark(Vector3.zero, Vector3.up, 1f, -1);
        marks.AddSkidMark(new Vector3(0, 0, 1), Vector3.up, 2f, first);
        EngineHost.Frame();
        var mesh = marks.GetComponent<MeshFilter>().mesh;
        // Two linked marks form one quad with 4 vertices and 2 triangles. Vertices sit 0.1375 on
        // either side of each point and 0.02 above it along the normal, and the second mark, added
        // at intensity 2, ends with alpha 1.
        Assert.Equal(4, mesh.vertices.Length);
        Assert.Equal(new[] { 0, 2, 1, 2, 3, 1 }, mesh.triangles);
        Assert.Equal(new Vector3(-0.1375f, 0.02f, 0), mesh.vertices[0]);
        Assert.Equal(new Vector3(0.1375f, 0.02f, 1), mesh.vertices[3]);
        Assert.Equal(1f, mesh.colors[3].a);

        // OnDrawGizmos is sent as a message. Each brake zone draws one cube with the zone's size,
        // placed through the gizmo matrix at the zone's world position and drawn with alpha 0.25.
        zones.SendMessage("OnDrawGizmos");
        var cube = Assert.Single(Gizmos.cubes);
        Assert.Equal(new Vector3(2, 1, 4), cube.size);
        Assert.Equal(new Vector3(5, 0, 0), cube.matrix.MultiplyPoint(cube.center));
        Assert.Equal(0.25f, cube.color.a);
    }

    [Fact]
    public void KnockOversBecomePhysicalPromptsShowAndBodiesLeaveBlood()
    {
        GameObject car = null, light = null, pole = null, crate = null, player = null, body = null;
        Build(() =>
        {
            light = Make("Light");
            Box(light, 2, true).gameObject.AddComponent<Street_Light>();
            car = Make("Car");
            Box(car, 1, false, "Car").gameObject.AddComponent<Rigidbody>().isKinematic = true;
            car.transform.position = new Vector3(10, 0, 0);
            pole = Make("Pole", null, false);
            Box(pole, 1).gameObject.AddComponent<Rigidbody>().isKinematic = true;
            pole.AddComponent<Vehicle_Hit>();
            crate = Make("Crate");
            Box(crate, 1).gameObject.AddComponent<OnCollision>().Prompt = Make("Prompt", null, false);
            crate.transform.position = new Vector3(20, 0, 0);
            player = Make("Player");
            Box(player, 1, false, "Player").gameObject.AddComponent<Rigidbody>();
            player.transform.position = new Vector3(30, 0, 0);
            body = Make("Body");
            body.AddComponent<BloodSplash>().BloodSplash_Obj = Make("Blood");
            body.transform.position = new Vector3(3, 0, 3);
        });
        // Moving the kinematic car into the street light's trigger (size 2) frees it: the car
        // stops being kinematic and loses its tag.
        car.transform.position = Vector3.zero;
        EngineHost.Frame();
        Assert.False(car.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("Untagged", car.tag);
        // Enabling the pole makes Vehicle_Hit switch its body to dynamic and move it to layer 23.
        pole.SetActive(true);
        Assert.False(pole.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(23, pole.layer);
        // The player starts at x = 30 and moves at -20, so it reaches the crate at x = 20 within
        // half a second and the crate's prompt appears.
        player.GetComponent<Rigidbody>().velocity = new Vector3(-20, 0, 0);
        Run(0.5f);
        Assert.True(crate.GetComponent<OnCollision>().Prompt.activeSelf);
        // About five seconds after being knocked loose, both the car and the pole have their
        // colliders disabled and their Rigidbodies removed.
        Run(4.6f);
        Assert.False(car.GetComponent<Collider>().enabled);
        Assert.Null(car.GetComponent<Rigidbody>());
        Assert.False(pole.GetComponent<Collider>().enabled);
        Assert.Null(pole.GetComponent<Rigidbody>());

        // Disabling the body spawns a Blood clone at the body's position.
        body.SetActive(false);
        Assert.Equal(new Vector3(3, 0, 3), GameObject.Find("Blood(Clone)").transform.position);
    }

    /// <summary>
    /// Creates a size-1 trigger that reacts to the Player tag, lets setup choose its options, then
    /// places it at the given point.
    /// </summary>
    static TriggerSystem Trigger(Vector3 at, Action<TriggerSystem> setup)
    {
        var t = Box(Make("Trigger"), 1, true).gameObject.AddComponent<TriggerSystem>();
        t.Tag = "Player";
        setup(t);
        t.transform.position = at;
        return t;
    }

    [Fact]
    public void TriggersWinLoseFadeOrSwitchInThatOrderThenApplyTheirSteps()
    {
        StartLevel();
        GameObject shown = null, hidden = null, faded = null;
        TriggerSystem last = null;
        Build(() =>
        {
            shown = Make("Shown", null, false);
            hidden = Make("Hidden");
            faded = Make("Faded", null, false);
            Trigger(new Vector3(10, 0, 0), t => { t.WinTrigger = t.LooseTrigger = true; t.ObjectsToActivate = new[] { shown }; });
            Trigger(new Vector3(20, 0, 0), t => { t.LooseTrigger = t.Use_Fade = true; });
            Trigger(new Vector3(30, 0, 0), t => { t.Use_Fade = true; t.ObjectsToActivate = new[] { faded }; t.MakeChild = true; t.StopPlayerMovement = true; });
            last = Trigger(new Vector3(40, 0, 0), t => { t.ObjectsToActivate = new[] { shown }; t.ObjectsToDeactivate = new[] { hidden }; t.ToDestroy = true; t.RemoveChild = true; t.Activate_Punch = true; });
        });
        var player = Scenes.Player.transform;
        // The first trigger sets both WinTrigger and LooseTrigger. Win takes precedence over lose,
        // and the trigger's activation list is not applied, so shown stays off.
        player.position = new Vector3(10, 0, 0);
        Run(2.1f);
        Assert.True(Scenes.UC.Level_Complete.activeSelf);
        Assert.False(Scenes.UC.Level_Fail.activeSelf);
        Assert.False(shown.activeSelf);

        player.position = new Vector3(20, 0, 0);
        Run(2.1f);
        // A lose trigger with fade shows the fail panel with its fixed suspicion message.
        Assert.True(Scenes.UC.Level_Fail.activeSelf);
        Assert.Equal("You are being too suspicious.", Scenes.UC.Txt_Level_Failed.text);

        // The fade trigger stops movement and parents the player to itself at once. Its objects
        // are activated only after the fade, about two seconds later.
        player.position = new Vector3(30, 0, 0);
        EngineHost.Frame();
        Assert.False(GameManager.AllowMovement);
        Assert.Equal(new Vector3(30, 0, 0), player.parent.position);
        Assert.False(faded.activeSelf);
        Run(2.1f);
        Assert.True(faded.activeSelf);

        // Moving the parent carries the child player into the last trigger. In one frame that
        // trigger activates and deactivates its objects, unparents the player, restores movement,
        // swaps the attack sprite to Punch and destroys itself.
        player.parent.position = new Vector3(40, 0, 0);
        EngineHost.Frame();
        Assert.True(shown.activeSelf);
        Assert.False(hidden.activeSelf);
        Assert.Null(player.parent);
        Assert.True(GameManager.AllowMovement);
        Assert.Same(Scenes.UC.Punch, Scenes.UC.Btn_Attack_Sprite.sprite);
        Assert.True(last == null);
    }

    [Fact]
    public void LockTriggerFadesAndOpensThePuzzle()
    {
        StartLevel();
        Open_Lock_Trigger trigger = null;
        Build(() =>
        {
            trigger = Box(Make("Lock"), 1, true).gameObject.AddComponent<Open_Lock_Trigger>();
            trigger.DoorObj = Add<LHContainer>("Puzzle");
            trigger.DoorObj.gameObject.SetActive(false);
            trigger.StopPlayerMovement = true;
            trigger.transform.position = new Vector3(5, 0, 0);
        });
        // Entering the lock trigger stops movement and starts the fade screen at alpha 0. The
        // puzzle container opens between 1.9 s and 2.1 s, and the trigger is then destroyed.
        Scenes.Player.transform.position = new Vector3(5, 0, 0);
        EngineHost.Frame();
        Assert.False(GameManager.AllowMovement);
        Assert.Equal(0f, Scenes.GM.Fade_Screen.GetComponent<Image>().canvasRenderer.GetAlpha());
        Run(1.9f);
        Assert.False(trigger.DoorObj.gameObject.activeSelf);
        Run(0.2f);
        Assert.True(trigger.DoorObj.gameObject.activeSelf);
        Assert.True(trigger == null);
    }
}
