/*
 * Exercises the player's Attack_System, the Gang_Firing shooters and the death handlers inside a
 * started level. Each test builds its objects through Build and drives the game with the UI
 * controller's button methods, GameManager's weapon and flag calls, or SendMessage for
 * animation-event methods such as Shoot. It then advances time with EngineHost.Frame or Run before
 * asserting. Enemy, Weapon and Shooter create the recurring objects; Weapon must run after
 * StartLevel because it parents to the level's player and appends to that player's weapon lists.
 * Trigger-fed range lists only change after a frame, so positions are moved and then a frame is
 * run.
 */
using System.Collections.Generic;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : EngineTest
{
    static GameObject Player { get { return Scenes.Player; } }
    /// <summary>
    /// Looked up on every access, so it always refers to the player of the currently started level.
    /// </summary>
    static Attack_System Attack { get { return Player.GetComponent<Attack_System>(); } }

    /// <summary>
    /// Builds a unit cube tagged Enemy at the given point. The optional offset child is placed at
    /// (0,0,-1) before the enemy is moved, so it moves with the enemy and stays one unit behind on
    /// z. For at (5,0,5) it ends at (5,0,4), the spot the stealth takedown expects the player to
    /// reach.
    /// </summary>
    static GameObject Enemy(Vector3 at, string offset = null)
    {
        var enemy = Make("Enemy");
        Box(enemy, 1, false, "Enemy");
        if (offset != null) Make(offset, enemy).transform.position = new Vector3(0, 0, -1);
        enemy.transform.position = at;
        return enemy;
    }

    /// <summary>
    /// Adds an inactive weapon under the player with the given attack id and an inactive
    /// Muzzle_Flash child. It appends the weapon and a separate inactive handler to WeaponsInHand
    /// and WeaponsHandlers at the same position. The order of calls sets the order ChanageWeapon
    /// cycles through.
    /// </summary>
    static GameObject Weapon(string name, int atkId)
    {
        var weapon = Make(name, Player);
        weapon.AddComponent<vMeleeWeapon>().ATK_ID = atkId;
        Make("Muzzle_Flash", weapon, false);
        weapon.SetActive(false);
        Attack.WeaponsInHand.Add(weapon);
        Attack.WeaponsHandlers.Add(Make(name + " handler", null, false));
        return weapon;
    }

    [Fact]
    public void AttackTurnsToTheNearestListedEnemyCloserThan100()
    {
        StartLevel();
        GameObject near = null;
        Build(() =>
        {
            // The vision box is 10 wide, so it reaches 5 units each way from the player. The enemy
            // at x=20 starts outside it, and at x=3 it is inside.
            Box(Make("PlayerVision", Player), 10, true).gameObject.AddComponent<PlayerTrigger>();
            Enemy(new Vector3(0, 0, 150));
            near = Enemy(new Vector3(20, 0, 0));
        });
        // The list is filled by hand here, and the first Btn_Attack must leave the player facing
        // forward because no listed enemy is closer than 100.
        Attack.EnemiesInRange.Add(GameObject.Find("Enemy"));
        Scenes.UC.Btn_Attack();
        Assert.Equal(Vector3.forward, Player.transform.forward);

        // One frame runs before the move and another after it, so the trigger sees the enemy enter
        // and adds it to EnemiesInRange before the second attack turns the player to +x.
        EngineHost.Frame();
        near.transform.position = new Vector3(3, 0, 0);
        EngineHost.Frame();
        Assert.Contains(near, Attack.EnemiesInRange);
        Scenes.UC.Btn_Attack();
        Assert.Equal(Vector3.right, Player.transform.forward);
        // At x=30 the enemy is past the 5-unit reach, so the next frame must drop it from the
        // list.
        near.transform.position = new Vector3(30, 0, 0);
        EngineHost.Frame();
        Assert.DoesNotContain(near, Attack.EnemiesInRange);
    }

    [Fact]
    public void TakedownsMoveThePlayerToTheOffsetAndEnableTheAttackCollider()
    {
        StartLevel();
        GameObject enemy = null;
        Build(() =>
        {
            // Stealth_Offset ends at (5,0,4), one unit behind the enemy, which is where
            // Stealth_Attack must place the player, facing the same way as the enemy.
            enemy = Enemy(new Vector3(5, 0, 5), "Stealth_Offset");
            // Set after the enemy is placed, so this world position is where Shackle_Attack must
            // move the player.
            Make("Shackle_Offset", enemy).transform.position = new Vector3(6, 0, 5);
            Attack.Stealth_Collider = Make("Stealth_Collider", null, false);
            Attack.Shackle_Collider = Make("Shackle_Collider", null, false);
            Attack.Bat_Collider = Make("Bat_Collider", null, false);
        });
        Attack.EnemiesInRange.Add(enemy);
        Scenes.UC.Stealth_Attack();
        Assert.Equal(new Vector3(5, 0, 4), Player.transform.position);
        Assert.Equal(Vector3.forward, Player.transform.forward);
        Assert.Equal(Vector3.forward, enemy.transform.forward);
        Assert.True(Player.GetComponent<Animator>().GetBool("Stealth_Attack"));
        Assert.True(Attack.Stealth_Collider.activeSelf);

        Scenes.UC.Shackle_Attack();
        Assert.Equal(new Vector3(6, 0, 5), Player.transform.position);
        Assert.True(Player.GetComponent<Animator>().GetBool("Shackle_Attack"));
        Assert.True(Attack.Shackle_Collider.activeSelf);

        // With the bat armed, Stealth_Attack switches to the bat animation; the bat collider is
        // still off at 1.3 s and on by 1.5 s.
        Weapon("Baseball bat", 4);
        GameManager.Activate_Bat();
        Scenes.UC.Stealth_Attack();
        Assert.True(Player.GetComponent<Animator>().GetBool("Bat_Attack"));
        Run(1.3f);
        Assert.False(Attack.Bat_Collider.activeSelf);
        Run(0.2f);
        Assert.True(Attack.Bat_Collider.activeSelf);
    }

    [Fact]
    public void WeaponsCycleAndArmWithTheirSpriteAndCombatId()
    {
        StartLevel();
        // This is the same sprite asset the controller holds, so Assert.Same can match it against
        // the attack button's sprite.
        Attack.Bat = Scenes.UC.Bat;
        var gun = Weapon("Revolver", 2);
        var bat = Weapon("Baseball bat", 4);
        var melee = Player.GetComponent<vMeleeManager>();
        var sprite = Scenes.UC.Btn_Attack_Sprite;

        // The cycle goes gun, bat, no weapon (combat id 0), then back to the gun, following the
        // order in which Weapon was called.
        Scenes.UC.ChanageWeapon();
        Assert.True(gun.activeSelf);
        Assert.Equal(2, melee.GetCombatID());
        Scenes.UC.ChanageWeapon();
        Assert.False(gun.activeSelf);
        Assert.True(bat.activeSelf);
        Assert.Same(Scenes.UC.Bat, sprite.sprite);
        Scenes.UC.ChanageWeapon();
        Assert.False(bat.activeSelf);
        Assert.Equal(0, melee.GetCombatID());
        Scenes.UC.ChanageWeapon();
        Assert.True(gun.activeSelf);

        // The direct Activate_ calls pick a weapon whatever the cycle position and set the
        // matching button sprite; punch leaves no current melee weapon.
        GameManager.Activate_Punch();
        Assert.Same(Scenes.UC.Punch, sprite.sprite);
        Assert.False(gun.activeSelf);
        Assert.Null(melee.currentMeleeWeaponRA);
        GameManager.Activate_Bat();
        Assert.Same(Scenes.UC.Bat, sprite.sprite);
        Assert.True(bat.activeSelf);
        Assert.Equal(4, melee.GetCombatID());
        GameManager.Activate_Gun();
        Assert.Same(Scenes.UC.Gun, sprite.sprite);
        Assert.True(gun.activeSelf);
        Assert.False(bat.activeSelf);
        Assert.Equal(2, melee.GetCombatID());
    }

    [Fact]
    public void RevolverShotSpawnsABulletWhereTheLineHitsAnEnemy()
    {
        StartLevel();
        var gun = Weapon("Revolver", 2);
        GameObject enemy = null;
        Build(() =>
        {
            enemy = Enemy(new Vector3(0, 0, 6));
            Attack.Bullet = Make("Bullet");
            Attack.Origin = Make("Origin", Player).transform;
            // A trigger box on the player's start spot with Activate_Gun set for the Player tag,
            // so one frame after Fire the revolver must be active.
            var armory = Box(Make("Armory"), 1, true).gameObject.AddComponent<TriggerSystem>();
            armory.Tag = "Player";
            armory.Activate_Gun = true;
        });
        Scenes.UC.Fire();
        Assert.True(Player.GetComponent<Animator>().GetBool("Revolver"));
        EngineHost.Frame();
        Assert.True(gun.activeSelf);
        Attack.EnemiesInRange.Add(enemy);
        Scenes.UC.Btn_Attack();
        // Shoot is invoked by message, as an animation event would invoke it.
        Player.SendMessage("Shoot");
        Assert.True(gun.transform.FindChild("Muzzle_Flash").gameObject.activeSelf);
        Assert.True(Scenes.GM.soundmanger.Fire.isPlaying);
        // The enemy cube is 1 wide and centred at z=6, so its near face is at z=5.5, and the
        // bullet must spawn at that hit point.
        Assert.Equal(new Vector3(0, 0, 5.5f), GameObject.Find("Bullet(Clone)").transform.position);
    }

    /// <summary>
    /// Builds a Gang_Firing character with 20 health, 10 damage per shot and a 50-unit fire range.
    /// It also adds a 30-wide vision trigger, reaching 15 units each way, whose hits are filtered
    /// by the target tags. Muzzle starts inactive so a shot shows as it turning on.
    /// </summary>
    static Gang_Firing Shooter(string name, Gang_Firing.Character_Type type, Vector3 at, string tag, params string[] targets)
    {
        var shooter = Make(name).AddComponent<Gang_Firing>();
        shooter.CharacterType = type;
        shooter.Tags.AddRange(targets);
        shooter.Fire_Range = 50;
        shooter.damage.value = 10;
        shooter.Health = 20;
        shooter.Muzzle = Make("Muzzle", shooter.gameObject, false);
        shooter.Origin = Make("Origin", shooter.gameObject);
        shooter.gameObject.AddComponent<Animator>();
        shooter.gameObject.AddComponent<CapsuleCollider>().radius = 0.4f;
        shooter.tag = tag;
        Box(Make("Vision", shooter.gameObject), 30, true).gameObject.AddComponent<Gang_Firing_Vision>();
        shooter.transform.position = at;
        return shooter;
    }

    [Fact]
    public void GangShootoutHurtsThePlayerAndKillsTheEnemy()
    {
        StartLevel();
        Gang_Firing enemy = null, companion = null;
        Build(() =>
        {
            enemy = Shooter("Gangster", Gang_Firing.Character_Type.Enemy, new Vector3(5, 0, 0), "Enemy", "Player", "CompanionAI");
            enemy.gameObject.AddComponent<OnEnemyDead>();
            companion = Shooter("Rico", Gang_Firing.Character_Type.Companion, new Vector3(-5, 0, 0), "CompanionAI", "Enemy");
        });
        // Two frames are needed before the player, 5 units away, appears in the gangster's range
        // list and the gangster starts firing.
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.Contains(Player, enemy.EnemiesInRange);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Fire"));
        Run(3.5f);
        // Moving the gangster to x=500 and back takes the player out of its vision and then into
        // it again; 0.6 s later it must be firing again.
        enemy.transform.position *= 100;
        EngineHost.Frame();
        enemy.transform.position /= 100;
        EngineHost.Frame();
        Run(0.6f);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Fire"));

        var health = Player.GetComponent<vTopDownController>();
        // At x=-50 the companion is 55 units from the gangster, past its 50-unit range and its
        // vision. The shot therefore goes to the player, and one 10-point hit leaves 90 health.
        companion.transform.position = new Vector3(-50, 0, 0);
        enemy.SendMessage("Shoot");
        Assert.Equal(90f, health.currentHealth);
        Assert.True(enemy.Muzzle.activeSelf);

        // Five units from the gangster, inside the companion's vision. Two 10-point shots take its
        // 20 health to 10 and then 0, which must mark it dead, disable its capsule and untag it; a
        // frame later one kill is counted.
        companion.transform.position = new Vector3(5, 0, -5);
        EngineHost.Frame();
        companion.SendMessage("Shoot");
        Assert.Equal(10, enemy.Health);
        companion.SendMessage("Shoot");
        Assert.True(enemy.isDead);
        Assert.False(enemy.GetComponent<CapsuleCollider>().enabled);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Death"));
        Assert.Equal("Untagged", enemy.tag);
        EngineHost.Frame();
        Assert.Equal(1, GameManager.EnemiesKilled);
    }

    [Fact]
    public void EnemyShotHurtsACompanionThatReportsItsDeath()
    {
        StartLevel();
        Gang_Firing enemy = null, companion = null;
        Build(() =>
        {
            enemy = Shooter("Gangster", Gang_Firing.Character_Type.Enemy, new Vector3(5, 0, 0), "Enemy", "CompanionAI");
            companion = Shooter("Rico", Gang_Firing.Character_Type.Companion, new Vector3(5, 0, 5), "CompanionAI");
            companion.gameObject.AddComponent<Companion_Dead>().InGame = Make("UI");
        });
        // Set after StartLevel so this companion's death is the eighth, which fails the level; two
        // 10-point shots kill the 20-health companion.
        Companion_Dead.NoOfCompanionDead = 7;
        EngineHost.Frame();
        enemy.SendMessage("Shoot");
        enemy.SendMessage("Shoot");
        Assert.True(companion.isDead);
        Assert.True(GameManager.Level_Failed);
    }

    [Fact]
    public void EnemyDeathRulesSwitchObjectsAndStripTheBody()
    {
        StartLevel();
        // Both the level count and NoOfEnemies need two kills, which calling EnemyDead twice on
        // one enemy supplies.
        GameManager.EnemiesToKill = 2;
        OnEnemyDead dead = null;
        GameObject[] on = null, off = null;
        Build(() =>
        {
            on = new[] { Make("AllOn", null, false), Make("ThisOn", null, false), Make("SecondOn", null, false) };
            off = new[] { Make("AllOff"), Make("ThisOff"), Make("SecondOff") };
            dead = Enemy(Vector3.zero).AddComponent<OnEnemyDead>();
            dead.gameObject.AddComponent<MapMarker>();
            dead.gameObject.AddComponent<Rigidbody>();
            dead.gameObject.AddComponent<Animator>();
            dead.gameObject.AddComponent<CapsuleCollider>();
            dead.gameObject.AddComponent<NavMeshAgent>();
            dead.ObjectsToActivate = on;
            dead.ObjectsToDeActivate = off;
            dead.enableAfter = new[] { OnEnemyDead.EnabelAfter.AllEnemyKilled, OnEnemyDead.EnabelAfter.ThisEnemyKilled, OnEnemyDead.EnabelAfter.NoOfEnemyKilled };
            dead.disableAfter = new[] { OnEnemyDead.DisableAfter.AllEnemyKilled, OnEnemyDead.DisableAfter.ThisEnemyKilled, OnEnemyDead.DisableAfter.NoOfEnemyKilled };
            dead.NoOfEnemies = 2;
            dead.RemoveMarker = true;
        });
        dead.EnemyDead();
        EngineHost.Frame();
        // After one kill only the ThisEnemyKilled entries (index 1) have switched; the
        // AllEnemyKilled and NoOfEnemyKilled entries wait for the second kill.
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(on, o => o.activeSelf));
        Assert.Equal(new[] { true, false, true }, System.Array.ConvertAll(off, o => o.activeSelf));
        Assert.False(dead.GetComponent<MapMarker>().isActive);
        Assert.False(GameManager.Level_Failed);

        dead.EnemyDead();
        EngineHost.Frame();
        Assert.Equal(new[] { true, true, true }, System.Array.ConvertAll(on, o => o.activeSelf));
        Assert.Equal(new[] { false, false, false }, System.Array.ConvertAll(off, o => o.activeSelf));
        // After 5.1 s the body must keep only its BoxCollider; its physics, animation, navigation
        // and every MonoBehaviour are removed.
        Run(5.1f);
        Assert.Null(dead.GetComponent<Rigidbody>());
        Assert.Null(dead.GetComponent<Animator>());
        Assert.Null(dead.GetComponent<CapsuleCollider>());
        Assert.Null(dead.GetComponent<NavMeshAgent>());
        Assert.Empty(dead.gameObject.GetComponents<MonoBehaviour>());
        Assert.NotNull(dead.gameObject.GetComponent<BoxCollider>());
    }

    [Fact]
    public void EnemyDeathCanDestroyTheBodyOrFailTheLevel()
    {
        StartLevel();
        OnEnemyDead dead = null;
        Build(() =>
        {
            dead = Enemy(Vector3.zero).AddComponent<OnEnemyDead>();
            dead.ToDestroy = true;
            dead.DestroyTime = 1;
            dead.LooseCondition = true;
        });
        var body = dead.gameObject;
        // The 0.5 s delay holds the loss back: the level is not failed at 0.4 s, is failed by 0.6
        // s, and the body is gone within the following second.
        dead.EnemyDead(0.5f);
        Run(0.4f);
        Assert.False(GameManager.Level_Failed);
        Run(0.2f);
        Assert.Equal("You donot need to kill him", GameManager.LevelFailed_Cause);
        Run(1f);
        // A destroyed engine object is not a null reference, so the engine's overloaded == is used
        // instead of Assert.Null.
        Assert.True(body == null);
    }

    [Fact]
    public void EighthDeadCompanionFailsTheLevel()
    {
        // Set before StartLevel, so the assertions pass only if starting the level resets this
        // static count. Seven deaths must not fail the level, while the eighth must fail it and
        // hide the InGame UI.
        Companion_Dead.NoOfCompanionDead = 7;
        StartLevel();
        Companion_Dead companion = null;
        Build(() => { companion = Add<Companion_Dead>("Rico"); companion.InGame = Make("InGame"); });
        for (int i = 0; i < 7; i++) companion.CompanionDead();
        Assert.False(GameManager.Level_Failed);
        companion.CompanionDead();
        Assert.True(GameManager.Level_Failed);
        Assert.Equal("All your gang members are dead", GameManager.LevelFailed_Cause);
        Assert.False(companion.InGame.activeSelf);
    }

    [Fact]
    public void CompanionAndEnemyShootersFaceTheirTargetAndSpawnBullets()
    {
        StartLevel();
        CompanionFire companion = null;
        Enemy_Fire enemy = null;
        GameObject target = null;
        Build(() =>
        {
            companion = Add<CompanionFire>("Companion");
            companion.Gun = Make("Gun", companion.gameObject);
            Make("Muzzle_Flash", companion.Gun, false);
            companion.Origin = companion.Gun.transform;
            companion.Bullet = Make("Bullet");
            // Vision reaches 5 units from the companion, so the target is out at x=20 and in at
            // x=4 after the next frame.
            Box(Make("Vision", companion.gameObject), 10, true).gameObject.AddComponent<CompanionVision>();
            target = Enemy(new Vector3(20, 0, 0));

            enemy = Add<Enemy_Fire>("Shooter");
            enemy.Gun = Make("Gun", enemy.gameObject);
            Make("Muzzle_Flash", enemy.Gun, false);
            enemy.Origin = enemy.Gun.transform;
            enemy.Bullet = Make("EnemyBullet");
            enemy.Tags.Add("Player");
            enemy.transform.position = new Vector3(-5, 0, 0);
        });
        EngineHost.Frame();
        target.transform.position = new Vector3(4, 0, 0);
        EngineHost.Frame();
        companion.SendMessage("Shoot");
        Assert.Equal(Vector3.right, companion.transform.forward);
        Assert.True(companion.Gun.transform.FindChild("Muzzle_Flash").gameObject.activeSelf);
        // The target cube's near face is at x=3.5, so the companion turns to +x and spawns its
        // bullet there.
        Assert.Equal(new Vector3(3.5f, 0, 0), GameObject.Find("Bullet(Clone)").transform.position);

        // Enemy_Fire aims at objects tagged Player; from x=-5 it must turn to +x and spawn its
        // bullet at (-0.5,0,0).
        enemy.SendMessage("Shoot");
        Assert.Equal(Vector3.right, enemy.transform.forward);
        Assert.Equal(new Vector3(-0.5f, 0, 0), GameObject.Find("EnemyBullet(Clone)").transform.position);
    }

    [Fact]
    public void AIWithLowHealthSurrendersAndOpensTheDialogue()
    {
        // No level is started, since the two AI objects only need their own components.
        v_AIController ai = null, dead = null;
        GetHealth surrender = null, none = null;
        Build(() =>
        {
            ai = Add<v_AIController>("AI");
            surrender = ai.gameObject.AddComponent<GetHealth>();
            surrender.AI = ai;
            surrender.Dialogues = Make("Dialogues", null, false);
            surrender.Btns = Make("Btns");
            dead = Add<v_AIController>("Dead");
            none = dead.gameObject.AddComponent<GetHealth>();
            none.AI = dead;
            none.Dialogues = Make("Dialogues2", null, false);
            none.Btns = Make("Btns2");
        });
        EngineHost.Frame();
        // 60 damage leaves the AI aggressive, while 70 in total must make it surrender. Surrender
        // zeroes its detection ranges and opens its dialogue with the buttons hidden. The AI given
        // 100 damage stays aggressive and opens nothing.
        ai.TakeDamage(new Damage { value = 60 });
        EngineHost.Frame();
        Assert.True(ai.agressive);
        ai.TakeDamage(new Damage { value = 10 });
        dead.TakeDamage(new Damage { value = 100 });
        EngineHost.Frame();
        Assert.False(ai.agressive);
        Assert.Equal(0f, ai.maxDetectDistance);
        Assert.Equal(0f, ai.distanceToLostTarget);
        Assert.True(surrender.Dialogues.activeSelf);
        Assert.False(surrender.Btns.activeSelf);
        Assert.True(dead.agressive);
        Assert.False(none.Dialogues.activeSelf);
    }
}
