// Combat in a level, played from the main menu through the start's level and prefab builders.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : GameTest
{
    /// <summary>Main menu, campaign (tutorial done) or endless, load the level, choose the mech, respawn, 3 s.</summary>
    internal static MechPlayerController Play(int level, int mech = 0, bool manualFire = false)
    {
        Run(0.2f);
        Host.PressAnyKey();
        Run(0.1f);
        PlayerPrefsX.SetBool("TutorialCompleted", true);
        // The options' aim switch "on" turns the aim help off: then only the fire button fires.
        PlayerPrefsX.SetBool("AimOption", manualFire);
        Call("MenuOptions");
        Run(0.1f);
        Call(level == 8 ? "EndlessMenu" : "SingleMenu");
        Call("LoadLevel", level);
        Run(0.2f);
        Call("SelectCharacter", mech);
        Call("RespawnPlayer");
        Run(3f);
        return Manager.localPlayer;
    }

    /// <summary>Up the road until the first spawner's infantry is out and locked; returns its Health.</summary>
    internal static Health FirstInfantry(MechPlayerController p)
    {
        Drive(0f, 1f, 3.2f);
        Run(2.5f);
        return p.lockIcon.currentTarget.GetComponent<Health>();
    }

    internal static float Health(MechPlayerController p)
    {
        return p.GetComponent<Player_SyncHealth>().health;
    }

    [Fact]
    public void StickDrivesTheTurretTurnsFireUsesAmmoAndReloads()
    {
        MechPlayerController p = Play(1);
        Character_Spec spec = p.mechCharacterStats.characterSpec;

        // The infantry the spawner ahead sends is locked; the aim help fires at it, the fire button holds fire.
        Host.SetButton("ButtonR", true);
        Drive(0f, 1f, 3.2f);
        Assert.InRange(p.transform.position.z, 3.4f, 4.2f);
        Run(2.5f);
        Assert.StartsWith("Infantry", p.lockIcon.currentTarget.name);
        Assert.True(p.lockIcon.locked);
        Assert.Equal(50f, p.ammo);
        Host.SetButton("ButtonR", false);
        Run(0.15f);
        Assert.InRange(p.ammo, 47f, 49f);
        Assert.Equal(p.ammo / 50f, Field<Image>(p, "ammoValue").fillAmount, 3);

        Run(1f);
        Host.SetButton("Reload", true);
        Run(0.1f);
        Host.SetButton("Reload", false);
        Assert.True(Field<Image>(p, "ammoReload").enabled);
        Assert.Equal(0f, Field<Image>(p, "ammoValue").fillAmount);
        Run(2f);
        Assert.Equal(50f, p.ammo);
        Assert.False(Field<Image>(p, "ammoReload").enabled);

        // With nothing locked the right stick turns the turret (and the camera with it).
        Run(2f);
        Assert.Null(p.lockIcon.currentTarget);
        Host.SetAxis("HorizontalR", 1f);
        Run(0.3f);
        Host.SetAxis("HorizontalR", 0f);
        Assert.InRange(spec.turretRotation.eulerAngles.y, 45f, 180f);

        // The mech menu's choices switch the spec: ammo, speed.
        p.mechCharacterStats.NextCharacter();
        Assert.Equal(40f, p.ammo);
        Call("SelectCharacter", 2);
        Assert.Equal("Mech2", p.mechCharacterStats.characterSpec.name);
        Assert.Equal(30f, p.ammo);
    }

    [Fact]
    public void MortarsKillTheLockedTargetCloakAndShieldLastCloakTime()
    {
        MechPlayerController p = Play(1, 0, true);
        Drive(0f, 1f, 3.2f);
        Run(2.5f);
        Assert.True(p.lockIcon.locked);
        Health infantry = p.lockIcon.currentTarget.GetComponent<Health>();
        Host.SetButton("Special", true);
        Run(0.05f);
        Host.SetButton("Special", false);
        Assert.Equal(2f, p.secondaryWeapon);
        Assert.Equal(0.75f, Field<Image>(p, "missileIcon").fillAmount);
        Run(3f);
        Assert.True(infantry.health <= 0f);
        Assert.Equal(1, Stage_Clear.stageClear.killedEnemies);

        // Offline every mech's special is mortars; the cloak and shield pickups call these.
        Image bar = Field<Image>(p, "secondaryPower");
        p.EnableCloak();
        Run(0.5f);
        Assert.Equal("Cloaked", p.tag);
        float fill = bar.fillAmount;
        Run(1f);
        Assert.True(bar.enabled && bar.fillAmount < fill);
        Run(3.6f);
        Assert.Equal("Player", p.tag);
        Assert.False(p.cloaked);
        GameObject shield = Field<GameObject>(p, "mechShield");
        p.EnableShield();
        Run(4.5f);
        Assert.True(p.shielded && shield.activeSelf);
        Run(0.6f);
        Assert.False(p.shielded || shield.activeSelf);
        Assert.False(bar.enabled);
    }

    [Fact]
    public void ParticleHitsAndBlastsDamageAndHitNumbersFade()
    {
        MechPlayerController p = Play(1, 0, true);
        Health infantry = FirstInfantry(p);
        Host.SetButton("ButtonR", true);
        Run(0.05f);
        Host.SetButton("ButtonR", false);
        Run(0.1f);
        Assert.Equal(40f, infantry.health);
        GameObject number = GameObject.Find("HitNumber(Clone)");
        Assert.Equal("20", number.GetComponent<TMPro.TextMeshPro>().text);
        float y = number.transform.position.y;
        Run(0.5f);
        Assert.True(number.transform.position.y > y);
        Run(0.6f);
        Assert.False(number.activeSelf);

        // A tank shell bursts where it hits: the blast damages what lies within its range.
        Particle_Fire_System tankGun = Object.Instantiate(Prefabs.TankBullet).GetComponent<Particle_Fire_System>();
        tankGun.transform.position = p.transform.position + new Vector3(0f, 0.1f, -1f);
        Run(0.1f);
        tankGun.Fire(15f);
        Run(0.2f);
        Assert.Equal(985f, Health(p));
    }

    [Fact]
    public void InfantryEngagesWithinRangeFiresAndDiesBleeding()
    {
        MechPlayerController p = Play(1, 0, true);
        EnemyInfantry infantry = FirstInfantry(p).GetComponent<EnemyInfantry>();
        Assert.Null(Field<Transform>(infantry, "target"));
        Drive(0f, 1f, 1.5f);
        Run(0.5f);
        Assert.Same(p.transform, Field<Transform>(infantry, "target"));
        Run(4f);
        Assert.True(Health(p) < 1000f);
        Assert.Equal(0f, (1000f - Health(p)) % 5f);

        Host.SetButton("ButtonR", true);
        Run(1f);
        Assert.False(infantry.GetComponent<Health>().alive);
        Assert.Equal("Untagged", infantry.tag);
        Assert.True(Field<GameObject>(infantry, "blood").activeSelf);
        Assert.False(infantry.navMeshAgent.enabled);
        // The body stays until it lies more than 5 m (twice the sphere's 2 m, plus 1) from the section point.
        Drive(0f, -1f, 1.5f);
        Assert.True(infantry.gameObject.activeSelf);
        Drive(0f, -1f, 2.5f);
        Assert.False(infantry.gameObject.activeSelf);
    }

    [Fact]
    public void EnemyHealthShowsItsBarDiesOnceAndTellsItsSpawnerShieldFlashes()
    {
        MechPlayerController p = Play(1, 0, true);
        Health infantry = FirstInfantry(p);
        Enemy_Spawner spawner = infantry.parent;
        Host.SetButton("ButtonR", true);
        Run(0.05f);
        Host.SetButton("ButtonR", false);
        Run(0.1f);
        GameObject ui = Field<GameObject>(infantry, "UI");
        Assert.True(ui.activeSelf);
        Assert.Equal(40f / 60f, Field<Image>(infantry, "healthDisplayImage").fillAmount, 3);
        Run(1f);
        Assert.False(ui.activeSelf);

        Host.SetButton("ButtonR", true);
        Run(0.5f);
        Host.SetButton("ButtonR", false);
        Assert.False(infantry.alive);
        GameObject dead = GameObject.Find("DeadInfantry(Clone)");
        Assert.Equal(infantry.transform.position, dead.transform.position);
        Assert.Equal(1, Stage_Clear.stageClear.killedEnemies);
        Assert.Null(Field<GameObject>(spawner, "spawnedObject"));
        Assert.Equal(10f, Field<float>(spawner, "coolDownLeft"));
        // The wreck goes back to its pool once it lies beyond spawn distance from the section point.
        Drive(0f, -1f, 1.5f);
        Assert.False(dead.activeSelf);

        // The mech's shield takes the hit and flashes; the mech is untouched.
        p.EnableShield();
        Run(0.1f);
        GameObject shield = Field<GameObject>(p, "mechShield");
        GameObject dome = shield.transform.Find("Dome").gameObject;
        shield.GetComponent<Health>().Hit(50f);
        Assert.True(dome.activeSelf);
        Run(0.3f);
        Assert.False(dome.activeSelf);
        Assert.Equal(1000f, Health(p));
    }

    [Fact]
    public void SpawnerSpawnsNearAndDespawnsAwayDropShipLandsABotMech()
    {
        MechPlayerController p = Play(1, 0, true);
        Enemy_Spawner spawner = GameObject.Find("Enemy_Spawner").GetComponent<Enemy_Spawner>();
        Assert.Null(Field<GameObject>(spawner, "spawnedObject"));
        Drive(0f, 1f, 3.2f);
        Run(2.5f);
        GameObject infantry = Field<GameObject>(spawner, "spawnedObject");
        Assert.Equal(new Vector3(0f, 0f, 7f), infantry.transform.position);
        Assert.Equal(60f, infantry.GetComponent<Health>().health);
        Assert.Same(spawner, infantry.GetComponent<Health>().parent);
        Drive(0f, -1f, 2.5f);
        Run(1f);
        Assert.False(infantry.activeSelf);
        Assert.Null(Field<GameObject>(spawner, "spawnedObject"));
        Assert.Equal(0, Stage_Clear.stageClear.killedEnemies);

        // Endless: the drop ship behind the player lowers, the master spawns the first character id, the ship returns.
        Call("EndlessMenu");
        Call("LoadLevel", 8);
        Run(0.2f);
        Call("SelectCharacter", 0);
        Call("RespawnPlayer");
        SpawnEnemy ship = GameObject.Find("SpawnEnemy").GetComponent<SpawnEnemy>();
        Run(2f);
        Assert.True(Field<Transform>(ship, "dropShip").gameObject.activeSelf);
        Run(8f);
        GameObject bot = GameObject.Find("EnemyMech(Clone)");
        Assert.Equal(new Vector3(0f, 0f, -8f), bot.transform.position);
        Assert.Equal(1, Field<int>(ship, "currentIndex"));
        Run(6f);
        Assert.False(Field<Transform>(ship, "dropShip").gameObject.activeSelf);
        Assert.False(ship.enabled);
        bot.GetComponent<Health>().Hit(500f);
        Assert.NotEqual(Color.red, Field<Camera>(Projection_Cylinder_Color.projectionCylinder, "cameraLeft").backgroundColor);
        Run(0.2f);
        Assert.False(bot.GetComponent<Player_SyncHealth>().alive);
        Assert.True(Manager.localPlayerAlive);
    }

    [Fact]
    public void PickupsSnapToTheGroundHealShieldAndCloakAndAreUsedUp()
    {
        MechPlayerController p = Play(1, 0, true);
        Health_Pickup repair = GameObject.Find("HealthPickup(Clone)").GetComponent<Health_Pickup>();
        Assert.Equal(new Vector3(-1.5f, 0f, 2f), repair.transform.position);
        p.GetComponent<Health>().Hit(300f);
        Assert.Equal(700f, Health(p));
        Drive(-0.6f, 0.8f, 2.1f);
        Assert.Equal(1000f, Health(p));
        Renderer shown = repair.GetComponent<Renderer>();
        Assert.False(shown.enabled);

        // The level's pickups are scene objects: "despawned" 2 s after use, they are destroyed.
        Drive(1f, 0f, 2.5f);
        Assert.True(p.shielded);
        Assert.True(repair == null);
        Drive(-0.6f, -0.8f, 4.2f);
        Run(0.2f);
        Assert.Equal("Cloaked", p.tag);
    }

    [Fact]
    public void MasterAppliesHitsOwnerHealsSmokeBelow50AndDeathExplodes()
    {
        MechPlayerController p = Play(1, 0, true);
        Player_SyncHealth health = p.GetComponent<Player_SyncHealth>();
        Camera projection = Field<Camera>(Projection_Cylinder_Color.projectionCylinder, "cameraLeft");
        p.GetComponent<Health>().Hit(100f);
        Assert.Equal(900f, health.health);
        Assert.Equal(Color.red, projection.backgroundColor);
        Assert.Equal("100", GameObject.Find("HitNumber(Clone)").GetComponent<TMPro.TextMeshPro>().text);
        Run(0.1f);
        Assert.Equal(0.9f, health.healthDisplayImage.fillAmount, 3);
        health.Heal(50f);
        Assert.Equal(950f, health.health);
        p.GetComponent<Health>().Hit(920f);
        Run(0.1f);
        Assert.True(Field<GameObject>(health, "smokeTrail").activeSelf);

        p.GetComponent<Health>().Hit(30f);
        Run(0.1f);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void TriggersMoveTheObjectiveAndTheBossTakesItsReactorWithIt()
    {
        MechPlayerController p = Play(3, 0, true);
        Transform objective = Map_Refresh.mapRefresh.objective.transform;
        Assert.Equal(LevelScene.Goal, objective.position);
        Assert.True(GameObject.Find("Objective_Line").GetComponent<LineRenderer>().enabled);
        // Switched off and on again, the map still shares the objective texture its camera renders into, and
        // renders its foreground again.
        Map_Refresh.mapRefresh.enabled = false;
        Map_Refresh.mapRefresh.enabled = true;
        int foreground = Map_Refresh.FGRenderTexture.RenderCount;
        Drive(0f, 1f, 3.5f);
        Run(0.6f);
        Assert.True(Map_Refresh.FGRenderTexture.RenderCount > foreground);
        Assert.NotNull(GameObject.Find("Objective_Goal"));
        Assert.InRange(Campaign_Spawn.instance.transform.position.z, 3.5f, 4.3f);
        // The objective camera frames the objective from its offset in the scene, 6 m above.
        Camera objectiveCamera = Field<Camera>(Map_Refresh.mapRefresh, "ObjectiveCamera");
        Assert.Equal(objective.position + new Vector3(0f, 6f, 0f), objectiveCamera.transform.position);
        Assert.Same(objectiveCamera.targetTexture, Objective_Map_Texture.objectiveMapTexture.image.texture);
        Assert.Equal(CustomShaders.sectionPoint, GameObject.Find("Section_Indicator").transform.position);

        // The boss trigger wakes the walker; its turret is a weak spot (hits doubled) that falls when it dies.
        Drive(0f, 1f, 2.2f);
        Run(0.3f);
        // Woken 5 m off, the walker waits for its first distance check instead of taking the player at once.
        Assert.Null(Field<Transform>(GameObject.Find("Boss_Walker").GetComponent<EnemyWalker>(), "target"));
        Run(0.3f);
        Health boss = GameObject.Find("Boss_Walker").GetComponent<Health>();
        Health turret = boss.transform.Find("Model/Turret").GetComponent<Health>();
        turret.Hit(100f);
        Assert.Equal(200f, boss.health);
        Run(0.05f);
        turret.Hit(100f);
        Run(0.2f);
        Assert.Null(GameObject.Find("Reactor"));
        Assert.Null(GameObject.Find("Reactor_Shield"));
        Assert.True(turret == null);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.True(Time.timeScale < 1f);
        Run(4f);
        Assert.Equal("MENU_LEVELCLEAR", Menu());
    }

    [Fact]
    public void AMineHurtsAnotherPlayerOnceAndBlowsUp()
    {
        MechPlayerController p = Play(4, 0, true);
        Assert.NotNull(GameObject.Find("Mine(Clone)"));
        Drive(0.275f, 0.962f, 6.1f);
        Assert.Equal(950f, Health(p));
        Assert.Null(GameObject.Find("Mine(Clone)"));
        GameObject explosion = GameObject.Find("Explosion(Clone)");
        Assert.Equal(LevelScene.MineSpot, explosion.transform.position);
        // The explosion goes back to its pool when a level load holds up the managed updates; its pooled copy
        // outlives the main menu's reload.
        Call("LoadLevel", 1);
        Run(0.1f);
        Assert.False(explosion.activeSelf);
        Call("MainMenu");
        Run(0.1f);
        Assert.True(explosion != null);
    }
}
