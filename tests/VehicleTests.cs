/*
 * Tests the car systems: Vehicle_Functions states that hand control between the AI driver, the
 * player driver and neither; damage stages that end in an explosion and a failed level; traffic
 * sensors; entering and leaving cars; chase speed and distance rules; the level timer and fuel;
 * and vehicle gunfire. The Car helper builds one object holding both driver stacks, effect
 * children and a health bar, so that a state change shows up as enabled flags, Rigidbody drag and
 * constraints. Several tests share EnterCar, which stores the car it builds and its parts in
 * fields for later assertions.
 */
using EVP;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class VehicleTests : EngineTest
{
    /// <summary>
    /// Adds every component that the car states switch: the three AI parts, the player controller
    /// with its input, audio and effects, and the Rigidbody whose drag and constraints each state
    /// sets. The effect children start inactive and CompanionInCar starts active. Box adds a size-2
    /// solid collider with the given tag, which defaults to Player_Car.
    /// </summary>
    static Vehicle_Functions Car(string name, Vehicle_Functions.CarState state, Vector3 at, string tag = "Player_Car")
    {
        var car = Make(name);
        car.AddComponent<Rigidbody>();
        car.AddComponent<WaypointProgressTracker>();
        car.AddComponent<CarController>().MaximumSpeed = 40;
        car.AddComponent<CarAIControl>();
        car.AddComponent<VehicleController>();
        car.AddComponent<VehicleViewConfig>();
        car.AddComponent<VehicleAudio>();
        car.AddComponent<VehicleStandardInput>();
        car.AddComponent<VehicleTireEffects>();
        var f = car.AddComponent<Vehicle_Functions>();
        f.CurrentState = state;
        f.Smoke_1 = Make("Smoke_1", car, false);
        f.Smoke_2 = Make("Smoke_2", car, false);
        f.Explosion = Make("Explosion", car, false);
        f.Fire = Make("Fire", car, false);
        f.CompanionInCar = Make("CompanionInCar", car);
        f.Health_Fill_Bar = Add<Image>("Health");
        Box(car, 2, false, tag);
        car.transform.position = at;
        return f;
    }

    /// <summary>
    /// A driver counts as on only when all three of its components are enabled, so a half-finished
    /// switch fails the check.
    /// </summary>
    static void AssertDriver(Vehicle_Functions car, bool ai, bool player)
    {
        Assert.Equal(ai, car.GetComponent<CarAIControl>().enabled && car.GetComponent<CarController>().enabled && car.GetComponent<WaypointProgressTracker>().enabled);
        Assert.Equal(player, car.GetComponent<VehicleController>().enabled && car.GetComponent<VehicleStandardInput>().enabled && car.GetComponent<VehicleAudio>().enabled);
    }

    [Fact]
    public void CarStatesSwitchDriversDragAndConstraints()
    {
        Vehicle_Functions car = null;
        Build(() => car = Car("Car", Vehicle_Functions.CarState.Moving, Vector3.zero));
        var body = car.GetComponent<Rigidbody>();
        AssertDriver(car, true, false);
        Assert.Equal(RigidbodyConstraints.None, body.constraints);

        // Pressing P with the car Moving leaves it, after 1.2 s, with neither driver enabled, all
        // constraints frozen and drag 20.
        EngineHost.Press(KeyCode.P);
        Run(1.3f);
        AssertDriver(car, false, false);
        Assert.Equal(RigidbodyConstraints.FreezeAll, body.constraints);
        Assert.Equal(20f, body.drag);

        // Setting the property applies the state at once. Player enables the player stack,
        // unfreezes the body and sets drag 0.1. Idle disables both drivers and sets drag 100, and
        // pressing O then restores the AI driver on the next frame.
        car.VehicleCurrentState = Vehicle_Functions.CarState.Player;
        AssertDriver(car, false, true);
        Assert.Equal(RigidbodyConstraints.None, body.constraints);
        Assert.Equal(0.1f, body.drag);

        car.VehicleCurrentState = Vehicle_Functions.CarState.Idle;
        AssertDriver(car, false, false);
        Assert.Equal(100f, body.drag);
        EngineHost.Press(KeyCode.O);
        EngineHost.Frame();
        AssertDriver(car, true, false);
    }

    [Fact]
    public void CarDamageSmokesThenExplodesAndFailsTheLevel()
    {
        Vehicle_Functions car = null;
        Build(() =>
        {
            car = Car("Car", Vehicle_Functions.CarState.Player, Vector3.zero);
            Box(Make("Spikes"), 1, true).gameObject.AddComponent<Car_Damage>();
        });
        // This object stands for the character riding in the car, and the explosion hides it.
        GameManager._Player_In_Car = Make("Shooter");
        // One frame inside the Car_Damage trigger leaves the car's health at 98.
        EngineHost.Frame();
        Assert.Equal(98, car.CarHealth);
        // 98 - 43 = 55 gives a fill of 0.55 and the first smoke. 55 - 30 = 25 swaps in the second
        // smoke. 25 - 25 = 0 kills the car.
        car.ApplyDamage(43);
        Assert.Equal(0.55f, car.Health_Fill_Bar.fillAmount, 3);
        Assert.True(car.Smoke_1.activeSelf);
        car.ApplyDamage(30);
        Assert.False(car.Smoke_1.activeSelf);
        Assert.True(car.Smoke_2.activeSelf);
        car.ApplyDamage(25);
        Assert.True(car.isDead);
        Assert.True(car.Explosion.activeSelf);
        Assert.False(car.Smoke_2.activeSelf);
        Assert.False(car.CompanionInCar.activeSelf);
        Assert.False(GameManager._Player_In_Car.activeSelf);
        Assert.Equal("Untagged", car.tag);
        // The explosion untags the car and launches it upward at 7. Further damage keeps health at
        // 0 rather than letting it go negative.
        Assert.Equal(7f, car.GetComponent<Rigidbody>().velocity.y);
        car.ApplyDamage(50);
        Assert.Equal(0, car.CarHealth);
        // Fire shows about two seconds after death. About two seconds after that, the level fails
        // with the wreck cause and the car object is destroyed.
        Run(2.1f);
        Assert.True(car.Fire.activeSelf);
        Run(2f);
        Assert.True(GameManager.Level_Failed);
        Assert.Equal("You got wrecked", GameManager.LevelFailed_Cause);
        Assert.True(car == null);
    }

    [Fact]
    public void TrafficStopsWhileAnythingIsInItsSensor()
    {
        Vehicle_Functions car = null;
        GameObject player = null, traffic = null;
        Build(() =>
        {
            car = Car("Car", Vehicle_Functions.CarState.Moving, Vector3.zero, "Traffic");
            // The sensor is a size-4 trigger under Sensors on the traffic car. The car is then
            // moved to z = 50, away from the player and the other car.
            Box(Make("Vision", Make("Sensors", car.gameObject)), 4, true).gameObject.AddComponent<Vehicle_Vision>();
            car.transform.position = new Vector3(0, 0, 50);
            player = Make("Player");
            Box(player, 1, false, "Player");
            traffic = Make("Other");
            Box(traffic, 1, false, "Traffic");
            traffic.transform.position = new Vector3(10, 0, 0);
        });
        EngineHost.Frame();
        // Both the player and another traffic car enter the sensor. The car stays stopped while
        // either one remains inside and returns to Moving only when the last one leaves; its drag
        // is back at 0.1 about a second later.
        player.transform.position = traffic.transform.position = new Vector3(0, 0, 51);
        EngineHost.Frame();
        Assert.Equal(Vehicle_Functions.CarState.Stop, car.CurrentState);
        player.transform.position = Vector3.zero;
        EngineHost.Frame();
        Assert.Equal(Vehicle_Functions.CarState.Stop, car.CurrentState);
        traffic.transform.position = Vector3.zero;
        EngineHost.Frame();
        Assert.Equal(Vehicle_Functions.CarState.Moving, car.CurrentState);
        Run(1.2f);
        Assert.Equal(0.1f, car.GetComponent<Rigidbody>().drag);
    }

    /// <summary>
    /// Set by EnterCar and read by the tests that call it.
    /// </summary>
    GameObject gate, maria, hidden;
    Vehicle_Functions car;

    /// <summary>
    /// Starts a level and builds an idle car at x = 10 with a door trigger, a camera target and the
    /// GameManager's cameras and on-car lists. It then walks the player into the door so that the
    /// enter button and the current gate are set, presses enter, and waits out the two-second
    /// transition.
    /// </summary>
    void EnterCar()
    {
        StartLevel();
        var gm = Scenes.GM;
        Scenes.UC.InGame.SetActive(true);
        Build(() =>
        {
            car = Car("Car", Vehicle_Functions.CarState.Idle, Vector3.zero);
            gate = Make("Gate", Make("Doors", car.gameObject));
            Box(gate, 2, true).gameObject.AddComponent<Player_Car_Trigger>();
            var follow = car.gameObject.AddComponent<Vehicle_Fallow_>();
            follow.target = Make("CameraTarget", car.gameObject).transform;
            car.transform.position = new Vector3(10, 0, 0);
            gm.TopDownCamera = Make("TopDownCamera");
            gm.CarCamera = Make("CarCamera", null, false);
            gm.VCC = Add<VehicleCameraController>("VCC");
            gm.Companion = Make("Companion");
            gm.Companion_On_SunRoof = true;
            gm.Maria_On_Car = maria = Make("Maria", car.gameObject, false);
            gm.DeActivate_On_Car = new[] { hidden = Make("WalkOnly") };
            gm.Activate_On_Car = new[] { Make("DriveOnly", null, false) };
        });
        Scenes.Player.transform.position = new Vector3(10, 0, 0);
        EngineHost.Frame();
        Assert.True(Scenes.UC.Btn_EnterCar.activeSelf);
        Assert.Same(gate, GameManager.Current_Car_Gate);
        // The enter button hides at once, before the transition finishes.
        Scenes.UC.TopToCar();
        Assert.False(Scenes.UC.Btn_EnterCar.activeSelf);
        Run(2.1f);
    }

    [Fact]
    public void EnteringACarSwapsControlsAndLeavingPutsThePlayerBeside()
    {
        EnterCar();
        var gm = Scenes.GM;
        // After entering, the car camera and car controls replace the top-down ones, and the
        // player is hidden and parented to the gate. The car is in Player state with VCC following
        // its camera target, and the companion is swapped for the object on the car.
        Assert.True(gm.CarCamera.activeSelf);
        Assert.False(gm.TopDownCamera.activeSelf);
        Assert.True(Scenes.UC.CarController.activeSelf);
        Assert.False(Scenes.UC.TopDownController.activeSelf);
        Assert.False(Scenes.Player.activeSelf);
        Assert.Same(gate.transform, Scenes.Player.transform.parent);
        Assert.Equal(Vehicle_Functions.CarState.Player, car.CurrentState);
        Assert.Same(car.GetComponent<Vehicle_Fallow_>().target, gm.VCC.target);
        Assert.False(car.GetComponent<Rigidbody>().isKinematic);
        Assert.True(maria.activeSelf);
        Assert.False(gm.Companion.activeSelf);
        Assert.True(gm.Activate_On_Car[0].activeSelf);
        Assert.False(hidden.activeSelf);

        // The exit button is offered only while the car is still: it is hidden at speed 5 and
        // shown at 0.
        car.GetComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
        EngineHost.Frame();
        Assert.False(Scenes.UC.Btn_ExitCar.activeSelf);
        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        EngineHost.Frame();
        Assert.True(Scenes.UC.Btn_ExitCar.activeSelf);

        // Leaving reverses each swap, places the player at the gate's position, and moves the
        // companion to the player.
        Scenes.UC.CarToTop();
        Run(2.1f);
        Assert.True(Scenes.Player.activeSelf);
        Assert.Null(Scenes.Player.transform.parent);
        Assert.Equal(gate.transform.position, Scenes.Player.transform.position);
        Assert.Equal(Vehicle_Functions.CarState.Idle, car.CurrentState);
        Assert.True(gm.TopDownCamera.activeSelf);
        Assert.True(Scenes.UC.TC.sticks[0].guiEnabled);
        Assert.False(maria.activeSelf);
        Assert.True(gm.Companion.activeSelf);
        Assert.Equal(Scenes.Player.transform.position, gm.Companion.transform.position);
        Assert.True(hidden.activeSelf);
        Assert.False(gm.Activate_On_Car[0].activeSelf);
        Assert.False(Scenes.UC.Btn_ExitCar.activeSelf);
    }

    [Fact]
    public void VehicleTriggerTakesThePlayerOutOfTheCar()
    {
        EnterCar();
        Vehicle_Trigger trigger = null;
        Build(() =>
        {
            trigger = Box(Make("Stop"), 2, true).gameObject.AddComponent<Vehicle_Trigger>();
            trigger.Tag = "Player_Car";
            trigger.GM = Scenes.GM;
            trigger.ObjectsToActivate = new[] { Make("Next", null, false) };
        });
        // Moving the trigger onto the player's car, which carries the Player_Car tag, takes the
        // player out: after the transition the player is active, the car is Idle, and the
        // trigger's objects are active.
        trigger.transform.position = car.transform.position;
        Run(2.1f);
        Assert.True(Scenes.Player.activeSelf);
        Assert.Equal(Vehicle_Functions.CarState.Idle, car.CurrentState);
        Assert.True(trigger.ObjectsToActivate[0].activeSelf);
    }

    [Fact]
    public void ChasedCarSwingsTenAroundThePlayersTopSpeed()
    {
        Vehicle_Functions ai = null, player = null;
        Build(() =>
        {
            ai = Car("AI", Vehicle_Functions.CarState.Moving, Vector3.zero, "Traffic");
            // The size-10 chase trigger is a child of the AI car. The player car has a top speed
            // of 50 and starts outside the trigger at x = 50.
            Box(Make("Chase", ai.gameObject), 10, true).gameObject.AddComponent<AI_VehicleSpeed>();
            player = Car("Player", Vehicle_Functions.CarState.Player, new Vector3(50, 0, 0));
            player.GetComponent<CarController>().MaximumSpeed = 50;
        });
        var speed = ai.GetComponent<CarController>();
        EngineHost.Frame();
        // Inside the trigger the AI first copies the player's top speed of 50. About a second
        // later it swings to 40 or 60, and by about seven seconds it has moved to the other side,
        // since 100 - 40 = 60 and 100 - 60 = 40. Leaving the trigger restores 50 and stops the
        // swings.
        player.transform.position = new Vector3(0, 0, 4);
        EngineHost.Frame();
        Assert.Equal(50f, speed.MaximumSpeed);
        Run(1.1f);
        float first = speed.MaximumSpeed;
        Assert.Equal(10f, System.Math.Abs(first - 50f));
        Run(6f);
        Assert.Equal(100f - first, speed.MaximumSpeed);
        player.transform.position = new Vector3(50, 0, 0);
        EngineHost.Frame();
        Assert.Equal(50f, speed.MaximumSpeed);
        Run(7.1f);
        Assert.Equal(50f, speed.MaximumSpeed);
    }

    /// <summary>
    /// Builds a calculator with Minimun_Distance 100 and both warning targets hidden. The AI car
    /// stays at the origin, so the player's x position is the distance.
    /// </summary>
    static Car_Distance_Calculator Distance()
    {
        var d = Add<Car_Distance_Calculator>("Distance");
        d.AI_Car = Make("AI");
        d.Player = Make("Player");
        d.Distance_Bar = Add<Image>("Bar");
        d.Minimun_Distance = 100;
        d.NearTarget = Make("Near", null, false);
        d.FarTarget = Make("Far", null, false);
        return d;
    }

    [Fact]
    public void DistanceBarFailsTheChaseWhenThePlayerStaysTooFar()
    {
        Car_Distance_Calculator d = null;
        Build(() => d = Distance());
        // At 95 of 100 the bar fills to 0.95 and the far warning shows. Staying there fails the
        // level between 4.9 s and 5.1 s with the got-away cause.
        d.Player.transform.position = new Vector3(95, 0, 0);
        EngineHost.Frame();
        Assert.Equal(0.95f, d.Distance_Bar.fillAmount, 3);
        Assert.True(d.FarTarget.activeSelf);
        Run(4.9f);
        Assert.False(GameManager.Level_Failed);
        Run(0.2f);
        Assert.True(GameManager.Level_Failed);
        Assert.Equal("They got away.", GameManager.LevelFailed_Cause);
    }

    [Fact]
    public void DistanceWarningsEndBackInRangeAndNearSetsItsCauseAtOnce()
    {
        Car_Distance_Calculator d = null;
        Build(() => d = Distance());
        // At a distance of 5 the near warning shows and the suspicious cause is set at once,
        // without failing the level. At 85 the warning stays on, and at 50 it clears before any
        // failure.
        d.Player.transform.position = new Vector3(5, 0, 0);
        EngineHost.Frame();
        Assert.True(d.NearTarget.activeSelf);
        Assert.Equal("They got suspicious.", GameManager.LevelFailed_Cause);
        d.Player.transform.position = new Vector3(85, 0, 0);
        Run(1f);
        Assert.True(d.NearTarget.activeSelf);
        d.Player.transform.position = new Vector3(50, 0, 0);
        Run(6f);
        Assert.False(d.NearTarget.activeSelf);
        Assert.False(GameManager.Level_Failed);
    }

    [Fact]
    public void TimerCountsDownAndFuelDrainsUntilTheLevelFails()
    {
        StartLevel();
        Timer timer = null;
        // 62 seconds display as minutes and seconds, "01 : 02". The display reaches "00 : 00" at
        // about 62 s, and a second later the level fails with the time cause and the in-game UI
        // hidden.
        Build(() => { timer = Add<Timer>("Timer"); timer.Timer_Text = Add<Text>("Time"); timer.TimeRemaining = 62; });
        Assert.Equal("01 : 02", timer.Timer_Text.text);
        Run(62.1f);
        Assert.Equal("00 : 00", timer.Timer_Text.text);
        Assert.False(GameManager.Level_Failed);
        Run(1f);
        Assert.Equal("Time's up", GameManager.LevelFailed_Cause);
        Assert.False(Scenes.UC.InGame.activeSelf);

        Run(1f);
        // The cause is cleared so that the fuel assertions see only what Fuel_Bar writes.
        GameManager.LevelFailed_Cause = "";
        Fuel_Bar fuel = null;
        // With Total_Fuel 2 the bar is still full at 3.9 s and about half full by 6.2 s. The
        // low-fuel cause appears between 11.9 s and 12.1 s.
        Build(() => { fuel = Add<Fuel_Bar>("Fuel"); fuel.Fuel_Bar_Image = Add<Image>("Bar"); fuel.Total_Fuel = 2; });
        Run(3.9f);
        Assert.Equal(1f, fuel.Fuel_Bar_Image.fillAmount);
        Run(2.3f);
        Assert.Equal(0.5f, fuel.Fuel_Bar_Image.fillAmount, 2);
        Run(5.7f);
        Assert.Equal("", GameManager.LevelFailed_Cause);
        Run(0.2f);
        Assert.Equal("You are too low on fuel", GameManager.LevelFailed_Cause);
    }

    [Fact]
    public void VehicleShotsKillOrDamageTheirTargetsAndTheFireButtonToggles()
    {
        StartLevel();
        Vehicle_Firing player = null, enemy = null, thug = null;
        Vehicle_Functions enemyCar = null, playerCar = null;
        Build(() =>
        {
            playerCar = Car("PlayerCar", Vehicle_Functions.CarState.Player, Vector3.zero);
            player = Make("Shooter").AddComponent<Vehicle_Firing>();
            player.gameObject.AddComponent<Animator>();
            player.gameObject.AddComponent<Fire_Toggle>();
            player.Origin = Make("Origin", player.gameObject);
            player.Muzzle = Make("Muzzle", player.gameObject, false);
            player.Tags.Add("Enemy_Car");
            player.LayerToIgnore = 1 << 22;
            player.Fire_Range = 50;
            player.Car_Damage = 10;
            player.transform.position = new Vector3(0, 5, 0);
            enemyCar = Car("EnemyCar", Vehicle_Functions.CarState.Moving, new Vector3(0, 5, 20), "Enemy_Car");
            enemyCar.gameObject.layer = 22;
            // The enemy shooter is a copy of the configured player shooter, parented to the enemy
            // car and retargeted at the player car. Its size-50 vision trigger puts the player car
            // into EnemiesInRange.
            enemy = Instantiate(player, enemyCar.gameObject);
            enemy.CharacterType = Vehicle_Firing.Character_Type.Enemy;
            enemy.TagToDetect = "Player_Car";
            enemy.Tags[0] = "Player_Car";
            enemy.LayerToIgnore = -1;
            Box(Make("Vision", enemy.gameObject), 50, true).gameObject.AddComponent<Car_Enemies_Vision>();
            enemy.transform.position = new Vector3(0, 0, 10);
            thug = Make("Thug").AddComponent<Vehicle_Firing>();
            thug.gameObject.AddComponent<Animator>();
            Box(thug.gameObject, 1, false, "Enemy_Car").gameObject.AddComponent<CapsuleCollider>();
            thug.transform.position = new Vector3(0, 5, 5);
        });
        Scenes.GM.Player_In_Car = player.gameObject;
        EngineHost.Frame();
        // Car_Fire toggles the Fire flag on the shooter's Animator, on and then off.
        Scenes.UC.Car_Fire();
        Assert.True(player.GetComponent<Animator>().GetBool("Fire"));
        Scenes.UC.Car_Fire();
        Assert.False(player.GetComponent<Animator>().GetBool("Fire"));

        // One shot within Fire_Range 50 takes Car_Damage 10 off the enemy car, leaving 90, and
        // shows the muzzle.
        player.SendMessage("Shoot");
        Assert.Equal(90, enemyCar.CarHealth);
        Assert.True(player.Muzzle.activeSelf);

        Assert.Contains(playerCar.gameObject, enemy.EnemiesInRange);
        EngineHost.Frame();
        Assert.True(enemy.GetComponent<Animator>().GetBool("Fire"));
        // Before shooting, the enemy at z = 10 turns to face -z, toward the player car at the
        // origin. The shot leaves the player car at 90.
        enemy.SendMessage("Shoot");
        Assert.Equal(Vector3.forward * -1f, enemy.transform.forward);
        Assert.Equal(90, playerCar.CarHealth);

        // PlayerEnter with the thug's collider puts the thug in range. A shot then kills the thug,
        // which holds a Vehicle_Firing component, and once no targets remain the Fire flag is
        // cleared on the next frame.
        player.TagToDetect = "Enemy_Car";
        player.PlayerEnter(thug.GetComponent<Collider>());
        EngineHost.Frame();
        player.LayerToIgnore = -1;
        player.SendMessage("Shoot");
        Assert.True(thug.isDead);
        EngineHost.Frame();
        Assert.False(player.GetComponent<Animator>().GetBool("Fire"));
    }

    /// <summary>
    /// Copies the component together with its GameObject through Object.Instantiate, then reparents
    /// the copy. Setting Transform.parent keeps the copy's world position.
    /// </summary>
    static Vehicle_Firing Instantiate(Vehicle_Firing original, GameObject parent)
    {
        var copy = Object.Instantiate(original);
        copy.transform.parent = parent.transform;
        return copy;
    }
}
