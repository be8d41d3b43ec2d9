// The start's mech prefabs (host code, not the game's): the player's mech (PhotonNetworkManager.playerPrefab, one
// child per selectable mech character) and the bot mech SpawnEnemy drops (MechEnemyController).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static partial class Prefabs
{
    /// <summary>The mech characters, by MechCharacterStats index: power, drive speed, weapon strength, ammo, fire rate.</summary>
    static readonly (Character_Spec.Power power, float speed, float strength, float ammo, float rate)[] Mechs =
    {
        (Character_Spec.Power.Mortars, 1.2f, 20f, 50f, 0.1f),
        (Character_Spec.Power.Cloak, 1f, 25f, 40f, 0.12f),
        (Character_Spec.Power.Shield, 0.8f, 35f, 30f, 0.15f),
    };

    /// <summary>
    /// Mechs has three entries, one per character index, and Characters builds one child per entry.
    /// </summary>
    public static int MechCount { get { return Mechs.Length; } }

    /// <summary>One mech character: body, wheels (0), tracks (1) or legs (2), turret, gun and two barrels whose first
    /// child is the muzzle flash. The player's mech drives its wheels and tracks itself; the bot's have their scripts.</summary>
    static GameObject Character(GameObject parent, int i, MechPlayerController player, NavMeshAgent agent, Color color, List<Renderer> bodies)
    {
        // The children are named Mech0, Mech1 and Mech2 after their index in Mechs.
        GameObject go = Obj("Mech" + i, parent);
        Animator animator = go.AddComponent<Animator>();
        GameObject body = Obj("Body", go, 0f, 0.08f, 0f);
        // Every body renderer goes into bodies; the player hands the list to
        // ChangeMaterialMultiplayer, while the bot passes a new list that nothing reads
        // afterwards.
        bodies.Add(Mesh(body, color));
        List<GameObject> wheels = new List<GameObject>(), tracks = new List<GameObject>();
        // side takes -1 and then +1, so there are two passes that place a left and a right part at
        // x = ∓0.08. Mech 2 adds nothing here, which leaves its wheel and track arrays empty.
        for (int side = -1; side <= 1; side += 2)
        {
            if (i == 0)
            {
                GameObject wheel = Obj("Wheel", go, side * 0.08f, 0.03f, 0f);
                Mesh(wheel, Color.black);
                wheels.Add(wheel);
                // Only the bot's wheels get Rotate_Wheels, driven from the shared animator.
                if (player == null)
                {
                    Wiring.Add<Rotate_Wheels>(wheel, "animator", animator, "multiplier", 200f);
                }
            }
            else if (i == 1)
            {
                GameObject track = Obj("Track", go, side * 0.08f, 0.03f, 0f);
                Mesh(track, Color.black);
                tracks.Add(track);
                if (player == null)
                {
                    // The bot's tracks scroll with its agent's velocity; the player's scroll from
                    // its controller.
                    Wiring.Add<Scroll_Tracks_NavAgentVelocity>(track, "navMeshAgent", agent);
                }
                else
                {
                    Wiring.Add<Scroll_Tracks>(track, "mechPlayerController", player);
                }
            }
        }
        GameObject turret = Obj("Turret", go, 0f, 0.15f, 0f);
        Mesh(turret, color);
        GameObject gun = Obj("Gun", turret, 0f, 0f, 0.05f);
        Transform[] barrels = new Transform[2];
        MeshRenderer[] flashes = new MeshRenderer[2];
        for (int b = 0; b < 2; b++)
        {
            // Barrels sit 4 cm either side and 6 cm ahead of the gun. They are active from the
            // start only on the player's mech.
            GameObject barrel = Obj("Barrel" + b, gun, b == 0 ? 0.04f : -0.04f, 0f, 0.06f, player != null);
            GameObject muzzle = Obj("Muzzle", barrel);
            flashes[b] = Mesh(muzzle, Color.yellow);
            if (player != null)
            {
                // The player's flash renderer starts off, with the Muzzle script on the same
                // object.
                flashes[b].enabled = false;
                muzzle.AddComponent<Muzzle>();
            }
            else
            {
                // The bot's shot switches a barrel on; it goes off again after a moment.
                barrel.AddComponent<Disable_Delay>();
            }
            barrels[b] = barrel.transform;
        }
        // i must be below Mechs.Length; Characters keeps it there.
        var m = Mechs[i];
        // Walk speed is half the drive speed, for example 1.2 becomes 0.6 for Mech0. Cloak hides
        // the body and the turret. MechBullet must already be built, because its ParticleSystem
        // becomes the projectile particle.
        Wiring.Add<Character_Spec>(go, "driveSpeed", m.speed, "walkSpeed", m.speed / 2f, "weaponStrength", m.strength,
            "weaponAmount", m.ammo, "fireRate", m.rate, "weaponReload", 2f, "special", m.power, "cloakTime", 5f, "lockSpeed", 1f,
            "projectileParticle", MechBullet.GetComponent<ParticleSystem>(), "turretRotation", turret.transform,
            "gunRotation", gun.transform, "barrelPosition", barrels, "barrelMesh", flashes, "wheelObjects", wheels.ToArray(),
            "trackObjects", tracks.ToArray(), "cloakHiddenObjects", new[] { body, turret }, "animator", animator,
            "walkingSound", Wiring.Clip("walking", 1f), "drivingSound", Wiring.Clip("driving", 1f));
        return go;
    }

    static GameObject[] Characters(GameObject rotation, MechPlayerController player, NavMeshAgent agent, Color color, List<Renderer> bodies)
    {
        // Each character's array index equals its Mechs index; all of them share the rotation
        // parent.
        GameObject[] characters = new GameObject[Mechs.Length];
        for (int i = 0; i < characters.Length; i++)
        {
            characters[i] = Character(rotation, i, player, agent, color, bodies);
        }
        return characters;
    }

    static GameObject Dome(string name, GameObject parent, float size, bool active)
    {
        GameObject go = Obj(name, parent, 0f, 0.1f, 0f, active);
        // The dome's material is its own (Mesh makes a new one), so setting _TintColor here
        // changes only this dome.
        Mesh(go, Cyan).sharedMaterial.SetColor("_TintColor", Color.white);
        // FadeOutTime 0 keeps the tint.
        Wiring.Add<Energy_Dome>(go, "FadeOutTime", 0f, "ScaleTime", 3f, "ScaleSize", new Vector3(size, size, size));
        return go;
    }

    /// <summary>The player's mech (instantiated by name, so its root name is "Player"). Tagged Player on the Player
    /// layer; MechPlayerController makes a copy owned by another client an Enemy on layer 18.</summary>
    static GameObject BuildPlayer()
    {
        GameObject go = Wiring.Obj("Player");
        // Body sets layer 10 and the Player tag before the network components are added; enemy
        // shots test layer 10.
        Body(go, Layers.Player, "Player");
        go.AddComponent<PhotonView>();
        go.AddComponent<PhotonTransformView>();
        Capsule(go, 0.1f, 0.3f, 0.1f);
        NavMeshAgent agent = Agent(go, 1f, 0f);
        MechPlayerController controller = go.AddComponent<MechPlayerController>();
        MechCharacterStats stats = go.AddComponent<MechCharacterStats>();
        Player_SyncHealth health = go.AddComponent<Player_SyncHealth>();
        go.AddComponent<Health>();
        // All three lists are empty, so the script has no extra behaviours, colliders or lights to
        // handle.
        Wiring.Add<Hide_If_Alpha_Character>(go, "extraObject", new MonoBehaviour[0], "colliders", new Collider[0], "lights", new Light[0]);
        // The move source loops and has no clip; it goes to the controller as moveAudio below.
        AudioSource moveAudio = Audio(go, null, 1f, false, true);

        GameObject rotation = Obj("PlayerRotation", go);
        List<Renderer> bodies = new List<Renderer>();
        // Passing the controller builds the player versions of each character, and filling bodies
        // here is what ChangeMaterialMultiplayer reads further down.
        Wiring.Set(stats, "characters", Characters(rotation, controller, agent, Color.white, bodies));
        GameObject look = Obj("LookDirection", go, 0f, 0.15f, 0f);
        LockIcon lockIcon = Obj("LockIcon", go).AddComponent<LockIcon>();

        GameObject ui = Obj("UI", go, 0f, 0.4f, 0f);
        Image healthBar = Bar(ui, "Health", Color.green);
        // The red indicator starts inactive.
        GameObject red = Obj("RedIndicator", go, 0f, 0.3f, 0f, false);
        Mesh(red, Color.red);

        // The mech shield starts inactive. Its layer 12 is in atPlayer, so once raised it takes
        // enemy shots before the mech's body does.
        GameObject mechShield = Obj("MechShield", go, 0f, 0.1f, 0f, false);
        Body(mechShield, Layers.Shield, "Shield");
        mechShield.AddComponent<SphereCollider>().radius = 0.2f;
        mechShield.AddComponent<Health>();
        Audio(mechShield, "shield hit", 0.3f);
        GameObject dome = Obj("Dome", mechShield);
        Mesh(dome, Cyan);
        Wiring.Add<Shield>(mechShield, "shieldRenderer", dome);

        GameObject mapIndicator = Obj("MAP_INDICATOR", go, 0f, 0.5f, 0f);
        Mesh(mapIndicator, Blue);
        GameObject smoke = Obj("SmokeTrail", go, 0f, 0.2f, 0f, false);
        Particles(smoke, 1f, true, true);
        GameObject nameTag = Obj("NameTag", go, 0f, 0.45f, 0f);
        nameTag.AddComponent<TextMesh>();
        // The name tag gets the root's PhotonView, the same one the mech's network components use.
        Wiring.Add<FaceCameraOculusID>(nameTag, "photonView", go.GetComponent<PhotonView>());
        GameObject projection = Obj("Projection", go);
        Wiring.Add<Projection_Cylinder_Color>(projection, "normalColor", new Color(0.2f, 0.6f, 1f, 1f), "hitColor", Color.red,
            "cameraLeft", ProjectionCamera("CameraLeft", projection), "cameraRight", ProjectionCamera("CameraRight", projection));
        AudioSource effects = Audio(Obj("Effects", go), null);

        // The cloak material is white at alpha 0.2. The aim and missile masks are both Enemy and
        // RemotePlayer, 262656. The shield dome here is a separate, inactive object from
        // mechShield above.
        Wiring.Set(controller, "redMaterial", Mat("red", Color.red), "blueMaterial", Mat("blue", Blue),
            "normalMaterial", Mat("normal", Color.white), "cloakMaterial", Mat("cloak", new Color(1f, 1f, 1f, 0.2f)),
            "ChangeMaterialMultiplayer", bodies.ToArray(), "redIndicator", red, "UI", ui, "shield", Dome("Shield", go, 0.4f, false),
            "mechShield", mechShield, "missileLarge", MissileLarge, "moveAudio", moveAudio, "ammoValue", Bar(ui, "Ammo", Color.yellow),
            "ammoReload", Bar(ui, "Reload", Color.white, false), "uiMinSize", 0f, "uiMaxSize", 1f, "playerRotationPoint", rotation.transform,
            "lookDirectionTransform", look.transform, "shadowLayerMask", GroundMask,
            "aimLayerMask", Layers.Mask(Layers.Enemy, Layers.RemotePlayer), "aimIcon", Bar(ui, "Aim", Color.white),
            "aimOffColor", Color.white, "aimOnColor", Color.red, "lockIcon", lockIcon, "missileIcon", Bar(ui, "Missiles", Color.white),
            "missileMask", Layers.Mask(Layers.Enemy, Layers.RemotePlayer), "secondaryPower", Bar(ui, "Special", Cyan, false),
            "effectsAudio", effects, "audioFadeIn", Wiring.Clip("power up", 0.5f), "audioFadeOut", Wiring.Clip("power down", 0.5f),
            "mechCharacterStats", stats);
        // Player_SyncHealth shares the UI with the controller and gets its own controller, unlike
        // the bot and the mine, which borrow the Player prefab's.
        Wiring.Set(health, "healthDisplayImage", healthBar, "uiMinSize", 0f, "uiMaxSize", 1f,
            "faceCameraHit", HitNumber.GetComponent<FaceCameraHit>(), "mechPlayerController", controller, "smokeTrail", smoke,
            "MapIndicator", mapIndicator, "explosion", Explosion, "AmmoCrate", AmmoCrate, "RepairCrate", RepairCrate);
        return go;
    }

    static Camera ProjectionCamera(string name, GameObject parent)
    {
        Camera camera = Obj(name, parent).AddComponent<Camera>();
        camera.enabled = false;
        return camera;
    }

    /// <summary>The bot mech SpawnEnemy drops (InstantiateSceneObject by name "EnemyMech"): its trigger sphere is
    /// the range in which it takes a player as target. Its Player_SyncHealth's controller slot holds the player
    /// prefab's (never cloaked), as it has none of its own.</summary>
    static GameObject BuildEnemyMech()
    {
        GameObject go = Wiring.Obj("EnemyMech");
        Body(go, Layers.Enemy, "Enemy");
        // The root carries two colliders: the solid capsule on the Enemy layer and the trigger
        // sphere below, which blocks no rays.
        Capsule(go, 0.1f, 0.4f, 0.05f);
        SphereCollider range = go.AddComponent<SphereCollider>();
        range.radius = 1.5f;
        range.isTrigger = true;
        // The agent moves at 1 m/s with no stopping distance.
        NavMeshAgent agent = Agent(go, 1f, 0f);
        go.AddComponent<PhotonView>();
        MechCharacterStats stats = go.AddComponent<MechCharacterStats>();
        Player_SyncHealth health = go.AddComponent<Player_SyncHealth>();
        go.AddComponent<Health>();
        MechEnemyController controller = go.AddComponent<MechEnemyController>();
        AudioSource moveAudio = Audio(go, "bot engine", 1f, true, true);

        GameObject rotation = Obj("PlayerRotation", go);
        // A null controller builds the bot versions of each character, tinted red; the renderer
        // list is not kept.
        Wiring.Set(stats, "characters", Characters(rotation, null, agent, Color.red, new List<Renderer>()));
        GameObject look = Obj("LookDirection", go, 0f, 0.15f, 0f);
        GameObject ui = Obj("UI", go, 0f, 0.4f, 0f);
        ui.AddComponent<FaceCamera>();
        GameObject mapIndicator = Obj("MAP_INDICATOR", go, 0f, 0.5f, 0f);
        Mesh(mapIndicator, Color.red);
        GameObject smoke = Obj("SmokeTrail", go, 0f, 0.2f, 0f, false);
        Particles(smoke, 1f, true, true);

        // layerMask is Player alone (1 << 10 = 1024), so the bot's ray ignores raised mech shields
        // on layer 12. The ray starts 0.1 m above the look point, and the bot's shield dome is
        // active from the start.
        Wiring.Set(controller, "rotationSpeed", 3f, "shootAudio", Audio(Obj("Gun", go), "bot shot", 0.2f),
            "moveAudio", moveAudio, "playerSyncHealth", health, "shield", Dome("Shield", go, 0.4f, true),
            "layerMask", Layers.Mask(Layers.Player), "lookDirectionTransform", look.transform, "rayCastOffset", new Vector3(0f, 0.1f, 0f));
        // The bot starts at 500 of 500 health, and its bar turns toward the camera through the
        // FaceCamera on the UI object.
        Wiring.Set(health, "health", 500f, "maxHealth", 500f, "healthDisplayImage", Bar(ui, "Bar", Color.red), "uiMinSize", 0f,
            "uiMaxSize", 1f, "faceCameraHit", HitNumber.GetComponent<FaceCameraHit>(),
            "mechPlayerController", Player.GetComponent<MechPlayerController>(), "smokeTrail", smoke, "MapIndicator", mapIndicator,
            "explosion", Explosion, "AmmoCrate", AmmoCrate, "RepairCrate", RepairCrate);
        return go;
    }
}
