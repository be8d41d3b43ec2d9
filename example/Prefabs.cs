// The start's prefabs (host code, not the game's): every object that PhotonNetwork.Instantiate, LeanPool and the
// scripts' Instantiate calls copy, built from the game's own components as Unity's prefab files would hold them,
// with blank placeholders for meshes, materials and sounds. Build() registers them; the scene builders read the fields.
using Lean;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>The layers the prefabs and the scenes share (Unity's built-in ones below 8).</summary>
public static class Layers
{
    /// <summary>
    /// Each constant is a layer index from 0 to 31, not a bit mask, so it goes to GameObject.layer
    /// as is and through Mask before it is used as a LayerMask field or a physics query mask.
    /// </summary>
    public const int Default = 0, IgnoreRaycast = 2, Ground = 8, Enemy = 9, Player = 10, Shield = 12, RemotePlayer = 18;

    /// <summary>
    /// Sets one bit per index by OR-ing 1 &lt;&lt; layer; for example Mask(Ground, Enemy) gives 256
    /// | 512 = 768. With no arguments the result is 0, which matches no layer, and a repeated index
    /// sets the same bit again, so it changes nothing. Indices must stay below 32, because C# takes
    /// an int shift count modulo 32 and Mask(32) would set bit 0.
    /// </summary>
    public static LayerMask Mask(params int[] layers)
    {
        int mask = 0;
        foreach (int layer in layers)
        {
            mask |= 1 << layer;
        }
        // The int converts implicitly to LayerMask on return.
        return mask;
    }
}

public static partial class Prefabs
{
    /// <summary>
    /// The builders and the scene code read these shared fields; each stays null until its line in
    /// Build has run.
    /// </summary>
    public static GameObject Player, Avatar, Voice, Sound, Infantry, Tank, Walker, EnemyMech, HealthPickup, ShieldPickup,
        CloakPickup, MissilePickup, MissileLarge, Explosion, DeadInfantry, DeadTank, DeadWalker, HitNumber, AmmoCrate,
        RepairCrate, Mine, Projectile, MechBullet, InfantryBullet, TankBullet, WalkerBullet;

    /// <summary>
    /// Ground alone is 1 &lt;&lt; 8 = 256; the pickups, enemies and mechs use it for their ground
    /// and shadow raycasts.
    /// </summary>
    static readonly LayerMask GroundMask = Layers.Mask(Layers.Ground);
    static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f, 1f), Blue = new Color(0f, 0f, 1f, 1f), Cyan = new Color(0f, 1f, 1f, 1f);

    /// <summary>
    /// The builders read prefabs built earlier when they run: HitNumber for every health bar,
    /// Explosion for the missile and the enemies, the pickups and wrecks as enemy drops, the
    /// bullets for every shooter, and Player for the mine and the bot mech. Keep each line after
    /// the fields its builder reads, or that slot gets null.
    /// </summary>
    public static void Build()
    {
        Explosion = Host.BuildPrefab(BuildExplosion);
        HitNumber = Host.BuildPrefab(BuildHitNumber);
        // Sounding receives a bare object and adds its parts to it, unlike the other builders that
        // create and name their own object.
        Sound = Host.BuildPrefab(() => Sounding(Wiring.Obj("Sound")));
        // Values after the color are name/value pairs that Pickup applies to the Health_Pickup
        // after groundLayerMask, here healthPickup = 1000; RepairCrate below uses the same script
        // with 500.
        HealthPickup = Host.BuildPrefab(() => Pickup<Health_Pickup>("HealthPickup", Color.green, "healthPickup", 1000f));
        ShieldPickup = Host.BuildPrefab(() => Pickup<Shield_Pickup>("ShieldPickup", Cyan));
        CloakPickup = Host.BuildPrefab(() => Pickup<Cloak_Pickup>("CloakPickup", Grey));
        MissilePickup = Host.BuildPrefab(() => Pickup<Missile_Pickup>("MissilePickup", Color.yellow));
        // AmmoCrate uses the same script and color as MissilePickup and differs only in its name,
        // which also names its sound clip.
        AmmoCrate = Host.BuildPrefab(() => Pickup<Missile_Pickup>("AmmoCrate", Color.yellow));
        RepairCrate = Host.BuildPrefab(() => Pickup<Health_Pickup>("RepairCrate", Color.green, "healthPickup", 500f));
        MissileLarge = Host.BuildPrefab(BuildMissile);
        // The sizes are the wreck model's local scale; Wreck raises the model by half its height,
        // so DeadTank's 0.12 puts it at y = 0.06 with its base on the root.
        DeadInfantry = Host.BuildPrefab(() => Wreck("DeadInfantry", new Vector3(0.15f, 0.04f, 0.1f)));
        DeadTank = Host.BuildPrefab(() => Wreck("DeadTank", new Vector3(0.25f, 0.12f, 0.35f)));
        DeadWalker = Host.BuildPrefab(() => Wreck("DeadWalker", new Vector3(0.2f, 0.1f, 0.2f)));
        // atEnemies is (1 << 9) | (1 << 18) = 262656 (AI enemies and other clients' mechs);
        // atPlayer is (1 << 10) | (1 << 12) = 5120, so enemy shots also stop on a raised mech
        // shield.
        LayerMask atEnemies = Layers.Mask(Layers.Enemy, Layers.RemotePlayer);
        LayerMask atPlayer = Layers.Mask(Layers.Player, Layers.Shield);
        // The mech's shots reach as far as its aim help fires (5 m from the turret, MechPlayerController).
        MechBullet = Host.BuildPrefab(() => Bullet("MechBullet", atEnemies, false, 5f));
        // The enemy bullets keep the default 4 m ray range, and of the four bullets only
        // TankBullet gets the blast child.
        InfantryBullet = Host.BuildPrefab(() => Bullet("InfantryBullet", atPlayer, false));
        TankBullet = Host.BuildPrefab(() => Bullet("TankBullet", atPlayer, true));
        WalkerBullet = Host.BuildPrefab(() => Bullet("WalkerBullet", atPlayer, false));
        // Player reads MechBullet, MissileLarge, Explosion, HitNumber, AmmoCrate and RepairCrate,
        // so it comes after all of them.
        Player = Host.BuildPrefab(BuildPlayer);
        // EnemyMech takes the MechPlayerController from the Player prefab, so it must follow
        // Player.
        EnemyMech = Host.BuildPrefab(BuildEnemyMech);
        Infantry = Host.BuildPrefab(BuildInfantry);
        Tank = Host.BuildPrefab(BuildTank);
        Walker = Host.BuildPrefab(BuildWalker);
        // Mine also reads Player's controller and Explosion.
        Mine = Host.BuildPrefab(BuildMine);
        Projectile = Host.BuildPrefab(BuildProjectile);
        Avatar = Host.BuildPrefab(BuildAvatar);
        Voice = Host.BuildPrefab(BuildVoice);
    }

    // ---- placeholders ------------------------------------------------------------------------------------------

    static GameObject Obj(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f, bool active = true)
    {
        // The position is local, so x, y and z are offsets from the parent's origin.
        GameObject go = Wiring.Obj(name, parent, active);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static Material Mat(string name, Color color)
    {
        // The material is named after the object it serves, so the Mesh materials can be told
        // apart by name.
        Material m = new Material((Shader)null) { name = name };
        m.color = color;
        return m;
    }

    static MeshRenderer Mesh(GameObject go, Color color)
    {
        // Each call creates a new material, so changing one renderer's sharedMaterial (as Dome
        // does) changes no other prefab.
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        r.sharedMaterial = Mat(go.name, color);
        return r;
    }

    static AudioSource Audio(GameObject go, string clip, float seconds = 1f, bool playOnAwake = false, bool loop = false)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        // A null clip name leaves the source with no clip; otherwise Wiring.Clip makes a clip of
        // the given length in seconds.
        a.clip = clip == null ? null : Wiring.Clip(clip, seconds);
        a.playOnAwake = playOnAwake;
        a.loop = loop;
        return a;
    }

    /// <summary>
    /// Duration and lifetime are in seconds. With loop false and playOnAwake true a copy plays one
    /// burst when spawned, as the explosion does; the bullets pass playOnAwake false.
    /// </summary>
    static ParticleSystem Particles(GameObject go, float duration, bool loop, bool playOnAwake, float lifetime = 1f)
    {
        ParticleSystem p = go.AddComponent<ParticleSystem>();
        p.duration = duration;
        p.loop = loop;
        p.playOnAwake = playOnAwake;
        p.startLifetime = lifetime;
        return p;
    }

    static Image Bar(GameObject parent, string name, Color color, bool enabled = true)
    {
        // The image sits on its own child of parent, so several bars can hang under one UI object.
        Image image = Obj(name, parent).AddComponent<Image>();
        image.color = color;
        // A bar created with enabled false stays hidden until a script switches it on.
        image.enabled = enabled;
        return image;
    }

    static void Body(GameObject go, int layer, string tag)
    {
        go.layer = layer;
        go.tag = tag;
        // The body is kinematic, so physics does not push or drop it, while its colliders still
        // take collision and trigger events. SendHitMessage on the walker's turret reads this
        // Rigidbody.
        go.AddComponent<Rigidbody>().isKinematic = true;
    }

    static CapsuleCollider Capsule(GameObject go, float radius, float height, float centerY)
    {
        CapsuleCollider c = go.AddComponent<CapsuleCollider>();
        c.radius = radius;
        c.height = height;
        // Only the center's height is offset; for example the infantry capsule has radius 0.08,
        // height 0.35 and center 0.03 above its root.
        c.center = new Vector3(0f, centerY, 0f);
        return c;
    }

    static NavMeshAgent Agent(GameObject go, float speed, float stoppingDistance)
    {
        NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
        agent.speed = speed;
        // The agent stops this many metres short of its destination; the mechs pass 0, so they
        // drive right onto the point.
        agent.stoppingDistance = stoppingDistance;
        return agent;
    }

    // ---- effects -------------------------------------------------------------------------------------------------

    /// <summary>Pooled copies outlive scene loads (doNotDestroy); one still showing goes back to its pool once a load
    /// has held up the managed updates for a fixed step (Delay_Despawn).</summary>
    static GameObject BuildExplosion()
    {
        GameObject go = Wiring.Obj("Explosion");
        // A single non-looping 1 s burst of 0.5 s particles plays on spawn, while its 1.5 s sound
        // plays alongside.
        Particles(go, 1f, false, true, 0.5f);
        Audio(go, "explosion", 1.5f, true);
        go.AddComponent<Particle_Despawn>();
        go.AddComponent<doNotDestroy>();
        Wiring.Add<Delay_Despawn>(go, "delay", 0.01f);
        return go;
    }

    /// <summary>The floating damage number Health and Player_SyncHealth spawn.</summary>
    static GameObject BuildHitNumber()
    {
        GameObject go = Wiring.Obj("HitNumber");
        TextMeshPro text = go.AddComponent<TextMeshPro>();
        // The font size is in world units, because TextMeshPro is a 3D text object here rather
        // than a UI element.
        text.fontSize = 2f;
        // displayTime 1 is how long, in seconds, the number is meant to stay up.
        Wiring.Add<FaceCameraHit>(go, "textMesh", text, "displayTime", 1f);
        return go;
    }

    /// <summary>UI_Sounds' pooled announcement player.</summary>
    static GameObject Sounding(GameObject go)
    {
        // The source starts without a clip; whoever spawns the copy gives it the sound to play.
        Audio(go, null);
        go.AddComponent<Sound_Depawn_Finished>();
        return go;
    }

    static GameObject Pickup<T>(string name, Color color, params object[] fields) where T : MonoBehaviour
    {
        GameObject go = Wiring.Obj(name);
        // Ignore Raycast is left out of Physics.Raycast's default mask and out of every mask built
        // here, so shots and aim rays pass through pickups.
        go.layer = Layers.IgnoreRaycast;
        SphereCollider trigger = go.AddComponent<SphereCollider>();
        // The trigger has a 0.1 m radius, so the pickup is taken only when a collider overlaps it
        // that closely.
        trigger.radius = 0.1f;
        trigger.isTrigger = true;
        Mesh(go, color);
        Audio(go, name, 0.5f);
        // groundLayerMask is set on every pickup first, then the caller's extra name/value pairs.
        // An empty fields array sets nothing more.
        Wiring.Set(Wiring.Add<T>(go, "groundLayerMask", GroundMask), fields);
        // The rotation axis (0, 90, 0) turns the pickup about the vertical axis.
        Wiring.Add<Rotate_Repeat>(go, "rotationAxis", new Vector3(0f, 90f, 0f));
        return go;
    }

    static GameObject BuildMissile()
    {
        GameObject go = Wiring.Obj("MissileLarge");
        Mesh(go, Color.white);
        // The trail sits 5 cm behind the missile's nose on the local z axis and loops for as long
        // as the missile lives.
        Particles(Obj("Trail", go, 0f, 0f, -0.05f), 1f, true, true);
        // The mask is Ground, Enemy and RemotePlayer, 256 + 512 + 262144 = 262912, so the missile
        // hits terrain and targets but not the player who fired it. Explosion must be built before
        // this runs.
        Wiring.Add<MissileLarge>(go, "layerMask", Layers.Mask(Layers.Ground, Layers.Enemy, Layers.RemotePlayer),
            "explosion", Explosion, "moveSpeed", 1.5f, "turnDelay", 0.5f, "turnspeed", 5f);
        return go;
    }

    /// <summary>The wreck a dead enemy leaves; it goes back to its pool once outside the section sphere.</summary>
    static GameObject Wreck(string name, Vector3 size)
    {
        GameObject go = Wiring.Obj(name);
        // The root stays at ground level; the model is lifted by half its scaled height so its
        // base sits on the root.
        GameObject model = Obj("Model", go, 0f, size.y / 2f, 0f);
        model.transform.localScale = size;
        Mesh(model, Color.black);
        // The smoke plays once for 3 s when the wreck is spawned.
        Particles(Obj("Smoke", go), 3f, false, true);
        go.AddComponent<Destroy_When_Hidden>();
        return go;
    }

    /// <summary>A weapon's particle system with Particle_Fire_System (its first child holds the impact sound).
    /// withBlast: hits do area damage through a hit-particle child, as the tank's shells.</summary>
    static GameObject Bullet(string name, LayerMask targets, bool withBlast, float range = 4f)
    {
        GameObject go = Wiring.Obj(name);
        // The system loops but does not play on awake, so it emits only when the weapon script
        // fires it.
        ParticleSystem system = Particles(go, 1f, true, false, 0.5f);
        // At most 64 particles live at once, which is also the length of ParticleHits' buffer, so
        // one read there picks up every live shot.
        system.maxParticles = 64;
        Audio(go, null);
        // Impact is created before Blast so that it is the root's first child, where
        // Particle_Fire_System looks for the impact sound.
        Audio(Obj("Impact", go), null);
        ParticleSystem blast = null;
        if (withBlast)
        {
            // A 0.2 s non-looping system of 0.1 s particles, at most 8, marks each blast; without
            // withBlast, hitParticle and subEmitter stay null.
            blast = Particles(Obj("Blast", go), 0.2f, false, false, 0.1f);
            blast.maxParticles = 8;
        }
        // The clip names come from the prefab's name, so TankBullet gets "TankBullet shot",
        // "TankBullet impact" and "TankBullet hit".
        Wiring.Add<Particle_Fire_System>(go, "soundSourceProjectile", new[] { Wiring.Clip(name + " shot", 0.2f) },
            "soundSourceImpact", new[] { Wiring.Clip(name + " impact", 0.3f) }, "soundSourceHit", new[] { Wiring.Clip(name + " hit", 0.3f) },
            "soundWaterHit", Wiring.Clip("water hit", 0.3f), "soundReload", Wiring.Clip("reload", 1f),
            "hitLayerMask", targets, "hitRange", 0.3f, "hitParticle", blast);
        // ParticleHits gets the same mask and blast as Particle_Fire_System, so the collisions it
        // sends and the targets the weapon script tests agree.
        Wiring.Add<ParticleHits>(go, "mask", targets, "subEmitter", blast, "range", range);
        return go;
    }

    // ---- enemies -------------------------------------------------------------------------------------------------

    /// <summary>Health with its bar (a billboard over the enemy); the root is tagged Enemy on the Enemy layer.</summary>
    static void EnemyHealth(GameObject go, float health, GameObject model, GameObject drop, GameObject explosion, GameObject dead, bool despawnOnDead)
    {
        // Body sets layer 9 and the Enemy tag, which match the atEnemies, aim and missile masks of
        // the player's weapons.
        Body(go, Layers.Enemy, "Enemy");
        GameObject ui = Obj("UI", go, 0f, 0.35f, 0f);
        ui.AddComponent<FaceCamera>();
        // health and maxHealth get the same value, so each enemy spawns at full health. The hit
        // number is the HitNumber prefab's own component, so HitNumber must be built first.
        Wiring.Add<Health>(go, "health", health, "maxHealth", health, "healthDisplayImage", Bar(ui, "Bar", Color.red),
            "faceCameraHit", HitNumber.GetComponent<FaceCameraHit>(), "HitIndicatorOffset", new Vector3(0f, 0.3f, 0f), "UI", ui,
            "dropBonus", drop, "explosion", explosion, "deadModel", dead, "aliveModel", model, "despawnOnDead", despawnOnDead);
    }

    static Renderer MuzzleFlash(GameObject parent, string name, float x, float y, float z)
    {
        GameObject go = Obj(name, parent, x, y, z);
        // The flash renderer starts enabled; Disable_Delay_Mesh is what switches it off.
        MeshRenderer r = Mesh(go, Color.yellow);
        go.AddComponent<Disable_Delay_Mesh>();
        return r;
    }

    static GameObject BuildInfantry()
    {
        GameObject go = Wiring.Obj("Infantry");
        Capsule(go, 0.08f, 0.35f, 0.03f);
        // The agent moves at 0.3 m/s and stops 0.4 m short of its target.
        Agent(go, 0.3f, 0.4f);
        GameObject model = Obj("Model", go);
        model.AddComponent<Animator>();
        Mesh(Obj("Body", model, 0f, 0.06f, 0f), Grey);
        GameObject muzzle = Obj("Muzzle", model, 0.03f, 0.08f, 0.08f);
        // This flash does not use MuzzleFlash: it has no Disable_Delay_Mesh and starts disabled,
        // so EnemyInfantry alone switches it.
        MeshRenderer flash = Mesh(muzzle, Color.yellow);
        flash.enabled = false;
        GameObject blood = Obj("Blood", go);
        Particles(blood, 2f, false, true);
        // Infantry drops a health pickup, has no explosion, leaves DeadInfantry and is not
        // despawned on death.
        EnemyHealth(go, 60f, model, HealthPickup, null, DeadInfantry, false);
        Wiring.Add<EnemyInfantry>(go, "moveAudio", Audio(go, "footsteps", 1f, false, true),
            "projectilePrefab", InfantryBullet.GetComponent<Particle_Fire_System>(), "muzzle", flash,
            "shadowLayerMask", GroundMask, "blood", blood, "weaponStrength", 5f, "weaponAmount", 20f, "weaponReload", 2f);
        return go;
    }

    static GameObject BuildTank()
    {
        GameObject go = Wiring.Obj("Tank");
        BoxCollider box = go.AddComponent<BoxCollider>();
        // The box is centered 5 cm above the root and spans 0.25 by 0.35 by 0.35 m.
        box.size = new Vector3(0.25f, 0.35f, 0.35f);
        box.center = new Vector3(0f, 0.05f, 0f);
        Agent(go, 0.5f, 1f);
        GameObject model = Obj("Model", go);
        Mesh(Obj("Hull", model, 0f, 0.06f, 0f), Grey);
        GameObject turret = Obj("Turret", model, 0f, 0.14f, 0f);
        Mesh(Obj("Gun", turret), Grey);
        // The two flashes sit 4 cm left and right of the turret center, 0.2 m ahead.
        Renderer[] muzzles = { MuzzleFlash(turret, "Muzzle0", 0.04f, 0f, 0.2f), MuzzleFlash(turret, "Muzzle1", -0.04f, 0f, 0.2f) };
        // The tank is the only enemy built with despawnOnDead true.
        EnemyHealth(go, 300f, model, MissilePickup, Explosion, DeadTank, true);
        Wiring.Add<EnemyTank>(go, "turret", turret.transform, "moveAudio", Audio(go, "tank engine", 2f, true, true),
            "projectilePrefab", TankBullet.GetComponent<Particle_Fire_System>(), "muzzle", muzzles,
            "shadowLayerMask", GroundMask, "fireRate", 0.5f, "weaponStrength", 15f, "weaponAmount", 10f, "weaponReload", 3f);
        return go;
    }

    static GameObject BuildWalker()
    {
        GameObject go = Wiring.Obj("Walker");
        Capsule(go, 0.1f, 0.45f, 0.07f);
        Agent(go, 0.4f, 0.8f);
        GameObject model = Obj("Model", go);
        Animator animator = model.AddComponent<Animator>();
        Mesh(Obj("Legs", model, 0f, 0.08f, 0f), Grey);
        GameObject turret = Obj("Turret", model, 0f, 0.2f, 0f);
        // The turret carries the Enemy layer and tag itself, so the player's rays can stop on its
        // box before they reach the walker's capsule.
        turret.layer = Layers.Enemy;
        turret.tag = "Enemy";
        turret.AddComponent<BoxCollider>().size = new Vector3(0.15f, 0.1f, 0.15f);
        Mesh(turret, Grey);
        turret.AddComponent<Health>();
        GameObject sensor = Obj("Sensor", go);
        // The 1 m sensing sphere is a trigger on Ignore Raycast, so it reports overlaps but does
        // not block aim or bullet rays.
        sensor.layer = Layers.IgnoreRaycast;
        SphereCollider sense = sensor.AddComponent<SphereCollider>();
        sense.radius = 1f;
        sense.isTrigger = true;
        Renderer[] muzzles = { MuzzleFlash(turret, "Muzzle0", 0.05f, 0f, 0.12f), MuzzleFlash(turret, "Muzzle1", -0.05f, 0f, 0.12f) };
        EnemyHealth(go, 400f, model, ShieldPickup, Explosion, DeadWalker, false);
        // The turret is a weak spot: its hits reach the walker's Health doubled. Kill destroys it, so the walker
        // stays as a wreck (not despawned into its pool); DeadWalker is the fallen turret.
        Wiring.Add<SendHitMessage>(turret, "rigidBody", go.GetComponent<Rigidbody>(), "hitMultiplier", 2f);
        Wiring.Add<EnemyWalker>(go, "turret", turret.transform, "moveAudio", Audio(go, "walker steps", 1f, true, true),
            "projectilePrefab", WalkerBullet.GetComponent<Particle_Fire_System>(), "muzzle", muzzles,
            "shadowLayerMask", GroundMask, "animator", animator, "fireRate", 0.3f, "weaponStrength", 10f, "weaponAmount", 15f,
            "weaponReload", 2f);
        return go;
    }

    // ---- mine, projectile, avatar, voice -------------------------------------------------------------------------

    /// <summary>The UNET-era mine: its trigger hurts a player other than its owner; its own Player_SyncHealth (whose
    /// controller slot holds the player prefab's, never cloaked) is what its health reads.</summary>
    static GameObject BuildMine()
    {
        GameObject go = Wiring.Obj("Mine");
        // The mine's own trigger is on Ignore Raycast, so shots and aim rays pass through it.
        go.layer = Layers.IgnoreRaycast;
        SphereCollider trigger = go.AddComponent<SphereCollider>();
        trigger.radius = 0.15f;
        trigger.isTrigger = true;
        GameObject mineObject = Obj("MineObject", go);
        Capsule(mineObject, 0.05f, 0.05f, 0.02f);
        Mesh(mineObject, Color.red);
        go.AddComponent<PhotonView>();
        // The smoke child starts inactive, so Player_SyncHealth must activate it before it plays.
        GameObject smoke = Obj("Smoke", go, active: false);
        Particles(smoke, 1f, true, true);
        Wiring.Add<Mine>(go, "mineObject", mineObject, "explosionPrefab", Explosion);
        // The mine's health starts at 100 of 100. Its bar hangs straight off the root without a
        // FaceCamera object. The controller slot is read from the Player prefab, so Build must run
        // BuildPlayer first.
        Wiring.Add<Player_SyncHealth>(go, "health", 100f, "maxHealth", 100f, "healthDisplayImage", Bar(go, "Bar", Color.red),
            "faceCameraHit", HitNumber.GetComponent<FaceCameraHit>(), "mechPlayerController", Player.GetComponent<MechPlayerController>(),
            "smokeTrail", smoke, "explosion", Explosion);
        return go;
    }

    static GameObject BuildProjectile()
    {
        GameObject go = Wiring.Obj("Projectile");
        GameObject shot = Obj("Shot", go);
        Mesh(shot, Color.yellow);
        GameObject impact = Obj("Impact", go);
        Particles(impact, 0.2f, false, true, 0.1f);
        // pooledPrefab names the Projectile root, so Particle_Despawn is given the whole
        // projectile prefab rather than the impact child.
        Wiring.Add<Particle_Despawn>(impact, "pooledPrefab", go);
        // The mask covers Ground, Enemy, Player, Shield and RemotePlayer (256 + 512 + 1024 + 4096
        // + 262144 = 268032), so the projectile stops on any body or on terrain.
        Wiring.Add<Projectile>(go, "layerMask", Layers.Mask(Layers.Ground, Layers.Enemy, Layers.Player, Layers.Shield, Layers.RemotePlayer),
            "speed", 2f, "power", 10f, "distance", 3f, "projectilePrefab", shot, "impactPrefab", impact);
        return go;
    }

    static GameObject BuildAvatar()
    {
        GameObject go = Wiring.Obj("Avatar");
        // The PhotonView is added before the PUN scripts so they find it on the same object.
        go.AddComponent<PhotonView>();
        go.AddComponent<PUNAvatar>();
        Mesh(Obj("Head", go, 0f, 0.2f, 0f), Blue);
        go.AddComponent<Avatar_Controller>();
        return go;
    }

    static GameObject BuildVoice()
    {
        GameObject go = Wiring.Obj("Voice");
        go.AddComponent<PhotonView>();
        // One recorder is shared: both voice scripts get the same reference.
        PhotonVoiceRecorder recorder = go.AddComponent<PhotonVoiceRecorder>();
        go.AddComponent<PhotonVoiceSpeaker>();
        Audio(go, null);
        Wiring.Add<VoiceEnableDisable>(go, "voiceRecorder", recorder);
        Wiring.Add<Voice_Automatic_Switch>(go, "voiceRecorder", recorder);
        GameObject talk = Obj("RecorderHighlight", go, 0f, 0.3f, 0f);
        // The highlight renderers start disabled; HighlightRecorder and HighlightSpeaker switch
        // them on.
        Mesh(talk, Color.green).enabled = false;
        talk.AddComponent<HighlightRecorder>();
        GameObject listen = Obj("SpeakerHighlight", go, 0f, 0.35f, 0f);
        Mesh(listen, Blue).enabled = false;
        listen.AddComponent<HighlightSpeaker>();
        return go;
    }
}

/// <summary>Host part (not the game's; the particle stand-in does not simulate collisions): plays a particle
/// system's collision module. Each fixed step the particles emitted since the last one fly as rays along their start
/// rotation; the first collider in the mask within range gets OnParticleCollision sent to the system's scripts, and
/// the sub-emitter, if any, gets one particle at the hit point.</summary>
public class ParticleHits : MonoBehaviour
{
    /// <summary>
    /// The ray mask comes from Bullet, so mech shots test layers 9 and 18 and enemy shots test
    /// layers 10 and 12.
    /// </summary>
    public LayerMask mask;
    /// <summary>
    /// This is the ray length in metres; Bullet sets it to 5 for the mech and leaves 4 for the
    /// others.
    /// </summary>
    public float range = 4f;
    public ParticleSystem subEmitter;
    ParticleSystem system;
    /// <summary>
    /// 64 matches the maxParticles that Bullet sets, so GetParticles can copy every live particle
    /// in one call.
    /// </summary>
    ParticleSystem.Particle[] buffer = new ParticleSystem.Particle[64];

    void Awake()
    {
        // The ParticleSystem must be on the same object; Bullet adds it before this component.
        system = GetComponent<ParticleSystem>();
    }

    void FixedUpdate()
    {
        // n is the number of particles copied, at most the buffer's 64.
        int n = system.GetParticles(buffer);
        if (n == 0)
        {
            return;
        }
        // SetParticles with a count of 0 removes every live particle, so each shot is tested once,
        // in the first fixed step after it is emitted, and then gone.
        system.SetParticles(buffer, 0);
        for (int i = 0; i < n; i++)
        {
            // rotation3D is in radians and Quaternion.Euler takes degrees. For example (0, π/2, 0)
            // becomes (0, 90, 0), which turns forward onto +X.
            Vector3 direction = Quaternion.Euler(buffer[i].rotation3D * Mathf.Rad2Deg) * Vector3.forward;
            // Only the first collider on the mask within range counts; a particle that hits
            // nothing just disappears.
            if (Physics.Raycast(buffer[i].position, direction, out RaycastHit hit, range, mask))
            {
                if (subEmitter != null)
                {
                    // The blast system is moved to the hit point before it emits, so its single
                    // particle appears where the ray struck.
                    subEmitter.transform.position = hit.point;
                    subEmitter.Emit(1);
                }
                // SendMessage calls OnParticleCollision on every script of this object with the
                // struck object, as Unity passes it for a real particle collision.
                SendMessage("OnParticleCollision", hit.collider.gameObject);
            }
        }
    }
}
