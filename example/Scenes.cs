/*
 * Fills Engine.Scenes with one builder each for Menu, Level and MainGame. Engine.Load clears the
 * previous objects, runs the named builder, then calls Awake on the scripts in the order Add
 * attached them, so the order of the Add calls is the order of Awake. Add also gives each public
 * Texture2D field a 128 by 64 blank named after the field, so the GUI draws can report that name.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's three scenes, built as Unity's scene files would build them: the named objects with
/// their scripts, in order, and a blank placeholder for each texture the Inspector would assign.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Scenes["Menu"] = () =>
        {
            GameObject scripts = new GameObject("Scripts");
            Add<StartScript>(scripts);
            Add<DemoCube>(scripts);
            Add<CubeInitFile>(scripts);
            Add<MenuScript>(scripts);
            GameObject master = new GameObject("Master");
            GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            // The target is set right after AddComponent and before Load calls Awake, so
            // MenuAniProc has it from its first message on.
            Add<MenuAniProc>(camera).target = master.transform;
        };
        Engine.Scenes["Level"] = () => Add<LevelScript>(new GameObject("Scripts"));
        Engine.Scenes["MainGame"] = () =>
        {
            GameObject scripts = new GameObject("Scripts");
            // MakeCube comes before CubeInitFile, yet its Awake can still message CubeInitFile,
            // because that script is already attached when Awake runs.
            Add<MakeCube>(scripts);
            Add<CubeInitFile>(scripts);
            Add<MapsProc>(scripts);
            Add<FinalProc>(scripts);
            Add<SpecialEffectsScript>(scripts);
            GameObject master = new GameObject("Master") { tag = "MainCamera" };
            master.AddComponent<Camera>();
            // The Rigidbody makes Master a body in Engine's touch check, so Master gets
            // OnTriggerEnter and OnCollisionEnter.
            master.AddComponent<Rigidbody>();
            Add<PlayScript>(master);
            new GameObject("MapsCamera").AddComponent<Camera>().enabled = false;
        };
    }

    static T Add<T>(GameObject gameObject) where T : MonoBehaviour, new()
    {
        T script = gameObject.AddComponent<T>();
        // GetFields() returns only public fields, so private Texture2D fields stay null.
        foreach (FieldInfo field in typeof(T).GetFields())
            if (field.FieldType == typeof(Texture2D)) field.SetValue(script, new Texture2D(128, 64) { name = field.Name });
        return script;
    }
}
