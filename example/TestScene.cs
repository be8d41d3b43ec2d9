// The start's Test scene (host code, not the game's): the developer's test scene, opened additively by name (the start
// command `scene Test`, as a developer opens it beside the game). It holds the game's developer scripts, which would
// change play in a game scene, around the player's spawn point (the origin, facing +z).
using UnityEngine;
using static Wiring;

public static class TestScene
{
    public static void Build()
    {
        // The shader tester drives the section sphere from its point (the horizontal and vertical axes move it).
        GameObject tester = Obj("Shader_Tester");
        Add<Shader_Tester>(tester, "sectionPoint", Obj("Section_Point", tester).transform, "normalColor", Color.white);
        GameObject queued = Obj("Render_Queue_Debug");
        queued.transform.position = new Vector3(-2f, 0.5f, 2f);
        queued.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        queued.AddComponent<SetRenderQueueDebug>();

        // Damage tools aimed at a mech standing at the spawn: the gun's sphere cast from behind it, a projectile flying
        // back at it from ahead, a tracer running up to it.
        GameObject gun = Obj("FireTest");
        gun.transform.position = new Vector3(0f, 0.15f, -0.5f);
        Add<FireTest>(gun, "hitAmount", 60f, "sphereCastSize", 0.05f);
        Object.Instantiate(Prefabs.Projectile, new Vector3(0f, 0.1f, 0.6f), Quaternion.Euler(0f, 180f, 0f)).name = "Projectile";
        GameObject tracer = Obj("Tracer");
        tracer.transform.position = new Vector3(0f, 0.15f, -3f);
        Add<Transform_Despawn>(tracer, "moveTarget", new Vector3(0f, 0.15f, 0f));

        // A body whose animator follows the input turned into its own space, and the text benchmarks.
        GameObject body = Obj("Move_Test");
        body.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        body.AddComponent<Animator>();
        body.AddComponent<MoveTest>();
        Obj("Benchmark").AddComponent<TMPro.Examples.Benchmark03>();
        Add<TMPro.Examples.Benchmark03>(Obj("Benchmark_Legacy"), "SpawnType", 1, "NumberOfNPC", 3,
            "TheFont", new Font { material = new Material((Shader)null) });
    }
}
