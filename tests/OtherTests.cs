/*
 * Exercises small standalone components, each inside a built scene: timed activators,
 * enable/disable mirrors, a delayed win flag, position helpers, an object pool, joystick steering,
 * the sound manager, an ad wait and a cached rect lookup. Most checks step simulated time just
 * below and just above a component's delay to pin its timing.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class OtherTests : EngineTest
{
    [Fact]
    public void ObjectHelpersSwitchWinSnapAndPool()
    {
        AutoObject on = null, off = null;
        Enable_Disable toggle = null;
        GameObject target = null, prefab = null;
        Pool pool = null;
        Build(() =>
        {
            on = Add<AutoObject>("On");
            on.Time = 1;
            on.Active = true;
            on.Object = Make("Shown", null, false);
            on.Deactivate_This = true;
            off = Add<AutoObject>("Off");
            off.Time = 1;
            off.DeActivate = true;
            off.Object = Make("Hidden");
            toggle = Make("Toggle", null, false).AddComponent<Enable_Disable>();
            toggle.Activate_On_Enable = new[] { Make("A", null, false) };
            toggle.Deactivate_On_Disable = new[] { toggle.Activate_On_Enable[0] };
            target = Make("Target");
            target.transform.position = new Vector3(1, 2, 3);
            pool = Add<Pool>("Pool");
            prefab = Make("Bullet");
        });
        // Both AutoObjects use Time = 1. After 1.1 s the first has shown its target and switched
        // itself off, while the second has hidden its target and stayed on.
        Run(1.1f);
        Assert.True(on.Object.activeSelf);
        Assert.False(on.gameObject.activeSelf);
        Assert.False(off.Object.activeSelf);
        Assert.True(off.gameObject.activeSelf);

        toggle.gameObject.SetActive(true);
        Assert.True(toggle.Activate_On_Enable[0].activeSelf);
        toggle.gameObject.SetActive(false);
        Assert.False(toggle.Activate_On_Enable[0].activeSelf);

        // The object is created inactive so that WaitToWin's countdown begins only at SetActive.
        // The win flag flips between 2.9 s and 3.1 s.
        var waiter = Make("Waiter", null, false);
        waiter.AddComponent<WaitToWin>();
        waiter.SetActive(true);
        Run(2.9f);
        Assert.False(GameManager.Level_Complete);
        Run(0.2f);
        Assert.True(GameManager.Level_Complete);

        var offset = Make("Offset", null, false).AddComponent<Positions_Offset>();
        offset.Position_Obj = target;
        offset.Offset = new Vector3(0, 1, 0);
        offset.gameObject.SetActive(true);
        Assert.Equal(new Vector3(1, 3, 3), offset.transform.position);
        var set = Make("Set", null, false).AddComponent<Set_Positions>();
        set.Position_Obj = target;
        set.gameObject.SetActive(true);
        // Positions_Offset moves itself to the target plus its offset, so (1,2,3) + (0,1,0) gives
        // (1,3,3). Set_Positions instead moves the target to the origin.
        Assert.Equal(Vector3.zero, target.transform.position);

        // A pool of 2 hands out two distinct objects and activates each one. While both are active
        // it returns null, and a deactivated object is handed out again.
        pool.CreatePool(prefab, 2);
        var first = pool.GetObject();
        var second = pool.GetObject();
        Assert.True(first.activeSelf && second.activeSelf && first != second);
        Assert.Null(pool.GetObject());
        first.SetActive(false);
        Assert.Same(first, pool.GetObject());
        // After a pooled object is destroyed, the test expects one request to return null and the
        // following request to return an object.
        UnityEngine.Object.Destroy(second);
        EngineHost.Frame();
        Assert.Null(pool.GetObject());
        Assert.NotNull(pool.GetObject());
    }

    [Fact]
    public void JoystickTurnsThePlayerTowardItsDirection()
    {
        JoyStick_Values player = null;
        Build(() => { player = Add<JoyStick_Values>("Player"); player.TC = Add<TouchController>("TC"); });
        player.TC.sticks[0].position = new Vector2(1, 0);
        EngineHost.Frame();
        // Stick input (1,0) turns the player toward +x gradually: part of the way after one frame
        // and fully after three seconds. Once the stick GUI is disabled, new stick input no longer
        // turns the player.
        Assert.True(player.transform.forward.x > 0.1f);
        Run(3f);
        Assert.Equal(Vector3.right, player.transform.forward);
        player.TC.sticks[0].position = new Vector2(0, -1);
        player.TC.sticks[0].DisableGUI();
        Run(1f);
        Assert.Equal(Vector3.right, player.transform.forward);
    }

    [Fact]
    public void SoundsPlayAtTheirVolumeAndAnInterstitialFollowsTheWait()
    {
        SoundManager sm = null;
        Call_Consoli ads = null;
        Build(() =>
        {
            sm = Add<SoundManager>("Sounds");
            sm.Fire = sm.gameObject.AddComponent<AudioSource>();
            sm.AK47 = sm.gameObject.AddComponent<AudioSource>();
            sm.Spray = sm.gameObject.AddComponent<AudioSource>();
            ads = Make("Ads", null, false).AddComponent<Call_Consoli>();
            ads.Wait_Time = 2;
            ads.Index = 3;
        });
        sm.FireSound(0.8f);
        Assert.True(sm.Fire.isPlaying);
        Assert.Equal(0.8f, sm.Fire.volume);
        sm.AKSound(0.5f);
        Assert.Equal(0.5f, sm.AK47.volume);
        sm.SpraySound();
        Assert.True(sm.Spray.isPlaying);
        // A second SpraySound call stops the source, so repeated calls toggle it.
        sm.SpraySound();
        Assert.False(sm.Spray.isPlaying);

        // Console output is captured because the ad component's call is checked through the text
        // it writes, including its Index. The original writer is restored in finally even when an
        // assertion fails.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            ads.gameObject.SetActive(true);
            Run(1.9f);
            Assert.DoesNotContain("interstitial", log.ToString());
            Run(0.2f);
            Assert.Contains("interstitial 3", log.ToString());
        }
        finally { Console.SetOut(console); }
    }

    [Fact]
    public void MarkerGroupLooksItsRectUpAgainAfterItIsDestroyed()
    {
        MarkerGroup group = null;
        Build(() => group = Make("Markers").AddComponent<RectTransform>().gameObject.AddComponent<MarkerGroup>());
        var rect = group.MarkerGroupRect;
        Assert.Same(group.GetComponent<RectTransform>(), rect);
        // After the cached RectTransform is destroyed and a new one is added, MarkerGroupRect must
        // return the new component. The property therefore fetches again once its cached reference
        // compares equal to null.
        UnityEngine.Object.Destroy(rect);
        EngineHost.Frame();
        var next = group.gameObject.AddComponent<RectTransform>();
        Assert.Same(next, group.MarkerGroupRect);
    }
}
