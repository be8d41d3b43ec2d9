// The level scenes (host code, not the game's): level_1..level_7 (campaign stages), level_8 (endless), level_9 and
// level_10 (online arenas) and level_20 (the tutorial), built in code from the game's own components with blank
// placeholders for art. One builder; the levels differ only in a few numbers and which pieces they hold.
// The player spawns at the origin facing +z; the campaign goal lies 12 m ahead.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class LevelScene
{
    /// <summary>Where the pieces stand, for the tests that drive to them.</summary>
    public static readonly Vector3 Goal = new Vector3(0, 0, 12), FirstObjective = new Vector3(0, 0, 4),
        Boss = new Vector3(-4, 0, 10), BossTrigger = new Vector3(-2, 0, 7), Reactor = new Vector3(-4, 0, 13), MineSpot = new Vector3(2, 0, 7),
        ExitPad = new Vector3(0, 0, -20);

    /// <summary>Campaign and tutorial spawners, in order; stage n uses the first 1 + (n + 1) / 2.</summary>
    public static readonly Vector3[] SpawnerSpots =
    {
        new Vector3(0, 0, 7), new Vector3(-3, 0, 9), new Vector3(3, 0, 9), new Vector3(-3, 0, 5), new Vector3(3, 0, 5)
    };

    /// <summary>Health, shield, cloak and missile pickups, in that order.</summary>
    public static readonly Vector3[] PickupSpots =
    {
        new Vector3(-1.5f, 0.3f, 2), new Vector3(1.5f, 0.3f, 2), new Vector3(-1.5f, 0.3f, -2), new Vector3(1.5f, 0.3f, -2)
    };

    public static void Build(int level)
    {
        bool tutorial = level == 20, endless = level == 8, arena = level == 9 || level == 10;
        bool campaign = !endless && !arena;
        int stage = level >= 1 && level <= 7 ? level : 0;

        // Stage_Clear first: spawners read its static in Start, DialogTriggers and health in their messages.
        Texture levelBG = new Texture();
        levelBG.name = "level_" + level + "_bg";
        Wiring.Add<Stage_Clear>(Wiring.Obj("Stage_Clear"),
            "currentStage", stage,
            "timetarget", tutorial ? 120f : 60f + 20f * stage,
            "levelBGImage", levelBG,
            "mechColor", Color.Lerp(Color.white, new Color(1f, 0.8f, 0.6f), level / 20f),
            "spawnableEnemies", stage == 1 || tutorial ? new[] { Prefabs.Infantry }
                : stage == 2 ? new[] { Prefabs.Infantry, Prefabs.Tank }
                : new[] { Prefabs.Infantry, Prefabs.Tank, Prefabs.Walker });

        // The map cameras and the objective marker before any DialogTrigger wakes (they read Map_Refresh.mapRefresh).
        Vector3 goal = campaign ? Goal : Vector3.zero;
        GameObject objective = Prop("Objective", null, goal, Vector3.one * 0.5f);
        objective.SetActive(campaign);
        GameObject objectiveCamera = Wiring.Obj("ObjectiveCamera");
        objectiveCamera.transform.position = new Vector3(0, 6, 0);
        objectiveCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        objectiveCamera.AddComponent<Camera>();
        GameObject mapCamera = Wiring.Obj("MapCamera");
        mapCamera.transform.position = new Vector3(0, 20, 6);
        mapCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        mapCamera.AddComponent<Camera>();
        Wiring.Add<Map_Refresh>(mapCamera,
            "BGLayerMask", Layers.Mask(Layers.Ground),
            "FGLayerMask", Layers.Mask(Layers.Enemy, Layers.Player, Layers.RemotePlayer),
            "ObjectiveCamera", objectiveCamera.GetComponent<Camera>(),
            "levelBG", levelBG,
            "objective", objective);

        // Campaign_Spawn at the origin: the green smoke marks the goal once the level-clear trigger targets it, and
        // the four match spawns (one per online player) face the middle, 3 m out on each diagonal (4 m in level 10).
        GameObject spawn = Wiring.Obj("Campaign_Spawn");
        GameObject smoke = Wiring.Obj("GreenSmoke", spawn);
        smoke.AddComponent<ParticleSystem>();
        smoke.AddComponent<Play_Particle_Pause>();
        Transform[] matchSpawns = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            matchSpawns[i] = Wiring.Obj("MatchSpawn_" + i, spawn).transform;
            float d = level == 10 ? 4 : 3;
            matchSpawns[i].localPosition = new Vector3(i % 2 == 0 ? -d : d, 0, i < 2 ? -d : d);
            matchSpawns[i].rotation = Quaternion.LookRotation(-matchSpawns[i].localPosition);
            if (arena)
            {
                // The arena's spawn points (beside Campaign_Spawn, which switches itself off online) list themselves.
                GameObject point = Wiring.Obj("Player_Spawn_" + i);
                point.transform.position = matchSpawns[i].position;
                point.AddComponent<Player_Spawn>();
            }
        }
        Wiring.Add<Campaign_Spawn>(spawn, "greenSmoke", smoke.transform, "matchSpawns", matchSpawns);
        // The level designer's marker of the spawn, removed as the level loads.
        Prop("Spawn_Marker", spawn, Vector3.zero, Vector3.one * 0.3f).AddComponent<DestroyOnWake>();

        BuildGround(level);

        // Enemy spawners: campaign stages ahead of the player (more in later stages), endless in a ring, none online.
        if (campaign)
        {
            int count = tutorial ? 1 : 1 + (stage + 1) / 2;
            for (int i = 0; i < count; i++)
            {
                Spawner(SpawnerSpots[i]);
            }
        }
        if (endless)
        {
            for (int i = 0; i < 6; i++)
            {
                float a = (30 + 60 * i) * Mathf.Deg2Rad;
                Spawner(new Vector3(6 * Mathf.Sin(a), 0, 6 * Mathf.Cos(a)));
            }
        }

        GameObject[] pickups = { Prefabs.HealthPickup, Prefabs.ShieldPickup, Prefabs.CloakPickup, Prefabs.MissilePickup };
        for (int i = 0; i < pickups.Length; i++)
        {
            Object.Instantiate(pickups[i], PickupSpots[i], Quaternion.identity);
        }

        if (stage >= 4 || arena)
        {
            GameObject mine = Object.Instantiate(Prefabs.Mine, MineSpot, Quaternion.identity);
            // Its trigger compares the entrant with its owner (set by whoever laid it); a scene mine owns itself.
            mine.GetComponent<Mine>().Networkowner = mine;
        }

        // The enemy mech drop ship: online arenas in the middle, endless behind the player.
        if (arena || endless)
        {
            DropShip(arena ? Vector3.zero : new Vector3(0, 0, -8));
        }
        if (level == 9)
        {
            // The networked level-load pad (a developer tool; it loads "Level_1" alone) lies far behind the arena.
            Wiring.Add<NetworkLoad_Level>(Trigger("NetworkLoad_Level", ExitPad, new Vector3(2, 1, 2)));
        }

        if (campaign)
        {
            BuildObjectives(tutorial);
        }
        if (stage == 3 || stage == 6)
        {
            BuildBoss();
        }
        BuildHud();
    }

    /// <summary>The ground (the layer the pickups, enemies and player ray down to) under blank props that the
    /// section sphere hides and shows.</summary>
    static void BuildGround(int level)
    {
        GameObject environment = Wiring.Obj("Environment");
        Wiring.Add<Hide_If_Alpha>(environment);
        GameObject ground = Prop("Ground", environment, new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60));
        ground.layer = Layers.Ground;
        ground.AddComponent<BoxCollider>();
        ground.AddComponent<ShadowTrigger>();
        for (int i = 0; i < 6; i++)
        {
            Prop("Rock_" + i, environment, new Vector3(i % 2 == 0 ? -6 : 6, 0.5f, 3 * i - 3), Vector3.one);
        }
        Wiring.Add<Rotate_Repeat>(Prop("Radar", environment, new Vector3(6, 1.5f, 14), Vector3.one * 0.5f),
            "rotationAxis", new Vector3(0, 90, 0));
        // Transparent water, drawn in the transparent queue.
        GameObject water = Prop("Water", environment, new Vector3(0, -0.05f, 25), new Vector3(20, 0.1f, 10));
        water.AddComponent<StylizedWater>();
        water.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        water.AddComponent<SetRenderQueue>();
        for (int i = 0; i < 60; i++)
        {
            Prop("Tree_" + i, environment, new Vector3(i % 2 == 0 ? -9 : 9, 1, i - 20), new Vector3(0.5f, 2, 0.5f));
        }

        GameObject flyerPath = Wiring.Obj("Flyer_Path");
        flyerPath.transform.position = new Vector3(3, 0, 10);
        Wiring.Add<RandomMove>(flyerPath);
        Wiring.Add<Flyer_Animation>(Prop("Flyer", flyerPath, new Vector3(3, 2, 10), Vector3.one * 0.3f),
            "speed", 1f, "value1", 0.5f, "value2", 2f);

        // A wreck whose fire stops beyond the section sphere, and a hut shown only near it.
        GameObject wreck = Prop("Wreck", null, new Vector3(4, 0, 11), Vector3.one * 0.5f);
        Wiring.Obj("Fire", wreck).AddComponent<ParticleSystem>().gameObject.AddComponent<randomExplosionStart>();
        wreck.AddComponent<Hide_Distance_Particle_System>();
        GameObject hut = Wiring.Obj("Hut_Group");
        hut.transform.position = new Vector3(-5, 0, 7);
        GameObject hutModel = Prop("Hut", hut, new Vector3(-5, 0.5f, 7), Vector3.one);
        Wiring.Add<Hide_Distance_GameObject>(hut, "gameObjects", new[] { hutModel });

        GameObject ambient = Wiring.Obj("Ambient");
        ambient.AddComponent<AudioSource>();
        Wiring.Add<Sound_Random>(ambient, "sounds", new[] { Wiring.Clip("wind_" + level, 4), Wiring.Clip("birds", 3) });
        Wiring.Obj("Shadow_Projector").AddComponent<Shadow_Projector_Refresh>();
        Wiring.Obj("SceneTracker").AddComponent<SceneTracker>();
    }

    static void Spawner(Vector3 position)
    {
        GameObject go = Wiring.Obj("Enemy_Spawner");
        go.transform.position = position;
        go.AddComponent<Enemy_Spawner>();
    }

    static void DropShip(Vector3 position)
    {
        GameObject pad = Trigger("SpawnEnemy", position, new Vector3(8, 2, 8));
        pad.AddComponent<PhotonView>();
        GameObject ship = Prop("DropShip", pad, position + new Vector3(0, 5, 0), Vector3.one);
        Wiring.Add<SpawnEnemy>(pad,
            "characterID", new[] { 0, 1, 2 },
            "dropShip", ship.transform,
            "characterPrefab", Prefabs.EnemyMech);
    }

    /// <summary>The campaign's DialogTriggers: a first objective 4 m ahead (turns the camera, wakes the goal's
    /// Active_Objective, which makes a checkpoint of where the player stands), and the level-clear trigger at the
    /// goal, which moves the map objective and the green smoke there.</summary>
    static void BuildObjectives(bool tutorial)
    {
        GameObject checkpoint = Wiring.Obj("Objective_Goal");
        checkpoint.transform.position = Goal;
        checkpoint.AddComponent<Active_Objective>();
        Dialog("DialogTrigger_Objective", FirstObjective,
            "text", new[] { tutorial ? "Drive forward, shoot the soldier, reach the smoke" : "Clear the road to the extraction point" },
            "rotateCamera", true,
            "enableOnTriggered", checkpoint);

        Dome("Extraction_Dome", Goal, 2f, 2f);
        Dialog("DialogTrigger_LevelClear", Goal,
            "text", new[] { "Extraction point reached" },
            tutorial ? "tutorialClear" : "levelClear", true,
            "targetMeOnEnable", true,
            "cleartargetOnTrigger", true);
    }

    /// <summary>Stages 3 and 6: a walker, woken by a trigger on the road, guards a shielded reactor
    /// (Stage_Clear_Destroy); the walker's turret, destroyed when it dies, takes the shield and the reactor with it
    /// (LinkDestroy), which clears the stage.</summary>
    static void BuildBoss()
    {
        GameObject reactor = Prop("Reactor", null, Reactor, Vector3.one * 0.8f);
        reactor.AddComponent<Stage_Clear_Destroy>();
        GameObject shield = Dome("Reactor_Shield", Reactor, 1.5f);
        GameObject walker = Object.Instantiate(Prefabs.Walker, Boss, Quaternion.identity);
        walker.name = "Boss_Walker";
        // Asleep until the trigger: an active walker reads the local player, which the level has none of at first.
        walker.SetActive(false);
        Transform turret = (Transform)typeof(EnemyWalker).GetField("turret", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(walker.GetComponent<EnemyWalker>());
        Wiring.Add<LinkDestroy>(turret.gameObject, "linkedObject", new[] { shield, reactor });
        Dialog("DialogTrigger_Boss", BossTrigger, "text", new[] { "A walker guards the reactor: destroy it" }, "enableOnTriggered", walker);
    }

    /// <summary>The level's map and objective displays, carried by the camera rig (ParentToCameraRig).</summary>
    static void BuildHud()
    {
        GameObject hud = Wiring.Obj("Level_HUD");
        hud.AddComponent<Canvas>();
        hud.AddComponent<ParentToCameraRig>();
        Wiring.Obj("Objective_Map", hud).AddComponent<RawImage>().gameObject.AddComponent<Objective_Map_Texture>();
        Wiring.Obj("BG_Map", hud).AddComponent<RawImage>().gameObject.AddComponent<BG_Map_Texture>();
        Wiring.Obj("FG_Map", hud).AddComponent<RawImage>().gameObject.AddComponent<FG_Map_Texture>();
        Wiring.Obj("BG_Status", hud).AddComponent<RawImage>().gameObject.AddComponent<BG_Status_Texture>();
        GameObject indicator = Wiring.Obj("Objective_Indicator", hud);
        indicator.AddComponent<RectTransform>();
        indicator.AddComponent<Image>();
        indicator.AddComponent<Objective_Indicator>();
        GameObject line = Wiring.Obj("Objective_Line", hud);
        line.AddComponent<LineRenderer>();
        line.AddComponent<Objective_Line>();
        Wiring.Obj("Secondary_Objective", hud).AddComponent<Image>().gameObject.AddComponent<Secondary_Objective>();
        Wiring.Obj("Help_Overlay", hud).AddComponent<Help_Overlay>();
        Wiring.Obj("Section_Indicator").AddComponent<Enemy_3D_Indicator>();
    }

    /// <summary>An energy dome: it grows to size and keeps its tint, or with a fade time pulses (fades out as it
    /// grows, then starts over).</summary>
    static GameObject Dome(string name, Vector3 position, float size, float fadeOutTime = 0f)
    {
        GameObject go = Prop(name, null, position, Vector3.one);
        Material tint = new Material((Shader)null);
        tint.SetColor("_TintColor", new Color(0.3f, 1f, 0.5f, 1f));
        go.GetComponent<MeshRenderer>().sharedMaterial = tint;
        return Wiring.Add<Energy_Dome>(go, "FadeOutTime", fadeOutTime, "ScaleTime", 1f, "ScaleSize", Vector3.one * size).gameObject;
    }

    static GameObject Dialog(string name, Vector3 position, params object[] fields)
    {
        GameObject go = Trigger(name, position, new Vector3(8, 1, 1));
        go.AddComponent<AudioSource>();
        Wiring.Add<DialogTrigger>(go, "audioClip", new[] { Wiring.Clip(name, 2) }, "target", new Transform[0]);
        return Wiring.Set(go.GetComponent<DialogTrigger>(), fields).gameObject;
    }

    /// <summary>A blank trigger box standing on the ground, out of the rays' way.</summary>
    static GameObject Trigger(string name, Vector3 position, Vector3 size)
    {
        GameObject go = Prop(name, null, position, Vector3.one);
        go.layer = Layers.IgnoreRaycast;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = new Vector3(0, size.y / 2, 0);
        box.isTrigger = true;
        go.GetComponent<MeshRenderer>().enabled = false;
        return go;
    }

    /// <summary>A blank mesh at a world position.</summary>
    static GameObject Prop(string name, GameObject parent, Vector3 position, Vector3 scale)
    {
        GameObject go = Wiring.Obj(name, parent);
        go.transform.position = position;
        go.transform.localScale = scale;
        go.AddComponent<MeshRenderer>();
        return go;
    }
}
