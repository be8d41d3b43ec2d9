// The rules combat rests on: one hit per frame, the drop rule, the spawner's cooldown and home, the heal cap, the cloak,
// the reload retreat.
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using static CombatTests;

public class CombatRuleTests : GameTest
{
    [Fact]
    public void AnEnemyTakesOneHitPerFrameAPlayerEveryHit()
    {
        MechPlayerController p = Play(1, 0, true);
        Health infantry = FirstInfantry(p);
        // The second hit in the same frame is dropped. After a frame the next hit of 10 lands and
        // takes the soldier from 50 to 40.
        infantry.Hit(10f);
        infantry.Hit(10f);
        Assert.Equal(50f, infantry.health);
        Host.Frame();
        infantry.Hit(10f);
        Assert.Equal(40f, infantry.health);

        // The player takes both hits in one frame: 1000 - 10 - 10 = 980.
        p.GetComponent<Health>().Hit(10f);
        p.GetComponent<Health>().Hit(10f);
        Assert.Equal(980f, Health(p));
    }

    [Fact]
    public void AfterFourRespawnsEveryKillDropsABonusThatGoesTwoSecondsAfterUse()
    {
        MechPlayerController p = Play(1, 0, true);
        Run(5f);
        // Five restarts leave a respawn count of 5, past the four respawns after which kills drop
        // a bonus.
        for (int i = 0; i < 5; i++)
        {
            Call("Restart");
        }
        Call("SelectCharacter", 0);
        Call("RespawnPlayer");
        Run(3f);
        Assert.Equal(5, Stage_Clear.stageClear.respawns);
        Health infantry = FirstInfantry(p);
        infantry.Hit(100f);
        Run(0.2f);
        // The bonus is found on the IgnoreRaycast layer within 0.3 m of the soldier, placed
        // exactly where the soldier stood.
        GameObject bonus = System.Array.Find(Physics.OverlapSphere(infantry.transform.position, 0.3f, Layers.Mask(Layers.IgnoreRaycast)),
            c => c.GetComponent<Health_Pickup>() != null).gameObject;
        Assert.Equal(infantry.transform.position, bonus.transform.position);

        // The dropped pickup is pooled away 2 s after use.
        Drive(0f, 1f, 2.6f);
        Run(1.5f);
        Assert.True(bonus.activeSelf);
        Run(0.6f);
        Assert.False(bonus.activeSelf);
    }

    [Fact]
    public void ASpawnersCooldownCountsOnlyWhileThePlayerIsAway()
    {
        MechPlayerController p = Play(1, 0, true);
        Health infantry = FirstInfantry(p);
        // The soldier's parent field holds the spawner that made it.
        Enemy_Spawner spawner = infantry.parent;
        infantry.Hit(100f);
        Run(5f);
        // With the player nearby, five seconds pass and the cooldown stays at 10.
        Assert.Equal(10f, Field<float>(spawner, "coolDownLeft"));
        Assert.Null(Field<GameObject>(spawner, "spawnedObject"));

        // Backing away lets the cooldown run, down to between 3 and 6. Returning pauses it, and
        // nothing spawns.
        Drive(0f, -1f, 1f);
        Run(5f);
        Assert.InRange(Field<float>(spawner, "coolDownLeft"), 3f, 6f);
        Drive(0f, 1f, 1f);
        Run(3f);
        Assert.Null(Field<GameObject>(spawner, "spawnedObject"));
        // Six more seconds away use up the rest of the cooldown, so coming back finds a live
        // soldier.
        Drive(0f, -1f, 1f);
        Run(6f);
        Drive(0f, 1f, 1f);
        Run(1.5f);
        Assert.True(Field<GameObject>(spawner, "spawnedObject").GetComponent<Health>().alive);
    }

    [Fact]
    public void ATankWaitsForItsFirstDistanceCheckAndItsSpawnerGoesHomeWhenItLeaves()
    {
        // Stage 2's first spawner sends a tank 3 m ahead, out of its 2 m range.
        MechPlayerController p = Play(2, 0, true);
        Enemy_Spawner spawner = GameObject.Find("Enemy_Spawner").GetComponent<Enemy_Spawner>();
        Drive(0f, 1f, 3.2f);
        Until(() => Field<GameObject>(spawner, "spawnedObject") != null);
        EnemyTank tank = Field<GameObject>(spawner, "spawnedObject").GetComponent<EnemyTank>();
        Host.Frame();
        // On its first frame the tank has no target yet, since it has not run its distance check.
        Assert.Null(Field<Transform>(tank, "target"));
        // Engaged, it chases the player, who drives off: it goes, and its spawner stands where it stood.
        Run(1f);
        Drive(0f, 1f, 2.4f);
        Run(4f);
        Drive(0f, -1f, 2f);
        // The tank stays behind the player, below z = 6.9. Once the player has left, the tank is
        // deactivated and its spawner sits at (0, 0, 7).
        Assert.True(tank.transform.position.z < 6.9f);
        Drive(0f, -1f, 2f);
        Assert.False(tank.gameObject.activeSelf);
        Assert.Equal(new Vector3(0f, 0f, 7f), spawner.transform.position);
    }

    [Fact]
    public void EnemiesHoldFireOnACloakedMechWhichAHitUncloaks()
    {
        MechPlayerController p = Play(1, 0, true);
        EnemyInfantry infantry = FirstInfantry(p).GetComponent<EnemyInfantry>();
        Drive(0f, 1f, 1.5f);
        Run(4f);
        Assert.True(infantry.shoot && Health(p) < 1000f);
        p.EnableCloak();
        Run(0.5f);
        float health = Health(p);
        Run(2f);
        // While the mech is cloaked the soldier stops firing, the mech's health holds, and its tag
        // reads "Cloaked".
        Assert.False(infantry.shoot);
        Assert.Equal(health, Health(p));
        Assert.Equal("Cloaked", p.tag);

        // A hit of just 1 ends the cloak within 0.1 s: the tag returns to "Player" and the soldier
        // fires again.
        p.GetComponent<Health>().Hit(1f);
        Run(0.1f);
        Assert.False(p.cloaked);
        Assert.Equal("Player", p.tag);
        Assert.True(infantry.shoot);
    }

    [Fact]
    public void AReloadingEnemyFallsBackAndABotMechGoesHome()
    {
        MechPlayerController p = Play(1, 0, true);
        EnemyInfantry infantry = FirstInfantry(p).GetComponent<EnemyInfantry>();
        Drive(0f, 1f, 1.5f);
        Run(0.5f);
        // Right after firing, the soldier is reloading and retreats toward (0, 0, 7).
        Assert.True(Field<bool>(infantry, "reloading"));
        Assert.Equal(new Vector3(0f, 0f, 7f), infantry.navMeshAgent.destination);

        Call("EndlessMenu");
        Call("LoadLevel", 8);
        Run(0.2f);
        Call("SelectCharacter", 0);
        Call("RespawnPlayer");
        // Level 8 from the endless menu brings in a bot mech; 12 s are allowed for it to appear.
        Run(12f);
        MechEnemyController bot = GameObject.Find("EnemyMech(Clone)").GetComponent<MechEnemyController>();
        UnityEngine.AI.NavMeshAgent agent = bot.GetComponent<UnityEngine.AI.NavMeshAgent>();
        Drive(0f, -1f, 5.7f);
        Run(0.3f);
        Assert.Same(Manager.localPlayer.gameObject, Field<GameObject>(bot, "currentTarget"));
        Assert.True(Field<bool>(bot, "reloading"));
        // Each shot switched a barrel on for a moment only; the wheels turned as it drove.
        Assert.DoesNotContain(Field<MechCharacterStats>(bot, "mechCharacterStats").characterSpec.barrelPosition, b => b.gameObject.activeSelf);
        Assert.NotEqual(0f, bot.GetComponentInChildren<Rotate_Wheels>().transform.localEulerAngles.x);
        // While reloading, the bot heads to (0, 0, -8). Two seconds later it has reloaded and
        // chases the player, stopping 1 m short.
        Assert.Equal(new Vector3(0f, 0f, -8f), agent.destination);
        Run(2f);
        Assert.False(Field<bool>(bot, "reloading"));
        Assert.Equal(Manager.localPlayer.transform.position, agent.destination);
        Assert.Equal(1f, agent.stoppingDistance);
    }

    [Fact]
    public void AMineKeepsItsOwnerOverTheNetworkAndBlowsUpAtZeroHealthSparingThePlayer()
    {
        MechPlayerController p = Play(4, 0, true);
        Mine mine = GameObject.Find("Mine(Clone)").GetComponent<Mine>();
        Mine copy = Object.Instantiate(Prefabs.Mine, new Vector3(5f, 0f, 0f), Quaternion.identity).GetComponent<Mine>();
        NetworkWriter full = new NetworkWriter();
        // A full serialization carries the owner, which at this point is the mine's own object;
        // PreStartClient lets the copy take it up.
        Assert.True(mine.OnSerialize(full, true));
        copy.OnDeserialize(new NetworkReader(full), true);
        copy.PreStartClient();
        Assert.Same(mine.gameObject, Field<GameObject>(copy, "owner"));
        mine.Networkowner = p.gameObject;
        NetworkWriter delta = new NetworkWriter();
        // After the owner changes, a delta update carries the player to the copy.
        Assert.True(mine.OnSerialize(delta, false));
        copy.OnDeserialize(new NetworkReader(delta), false);
        Assert.Same(p.gameObject, Field<GameObject>(copy, "owner"));

        // 100 damage destroys the mine and leaves an explosion within 0.2 m of its spot, while the
        // player keeps control and stays alive.
        mine.player_health.TakeHit(100f);
        Run(0.1f);
        Assert.True(mine == null);
        Assert.True(Vector3.Distance(LevelScene.MineSpot, GameObject.Find("Explosion(Clone)").transform.position) < 0.2f);
        Assert.True(p.enabled && Manager.localPlayerAlive);
        Assert.NotEqual("Mech Destroyed", Info());
    }
}
