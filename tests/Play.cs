/*
 * Drives scenes as a player would: Load resets keys, screen, mouse, time scale, the quit flag and
 * the seed, then loads the scene and runs one frame. Wait, Hold and Press step 1/60 s frames with
 * keys held, and lookups see only active objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes and plays them through the engine stand-in, as the example does.</summary>
static class Play
{
    static Play() => Scenes.Register();

    public static void Load(string scene = "level")
    {
        foreach (var key in Enum.GetValues<KeyCode>()) Input.SetKey(key, false);
        Screen.SetResolution(1280, 720, false);
        Input.mousePosition = new Vector3(640, 360, 0);
        (Time.timeScale, Engine.quit) = (1, false);
        UnityEngine.Random.InitState(1);
        Engine.Load(scene);
        Wait(0);
    }

    /// <summary>At least one frame.</summary>
    public static void Wait(float seconds)
    {
        // Rounds seconds to whole frames with a minimum of one: 0 gives 1 frame, 0.1 gives 6 and
        // 1.1 gives 66.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 60)); i++) Engine.Frame(1 / 60f);
    }

    public static void Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Wait(seconds);
        Input.SetKey(key, false);
    }

    public static void Press(KeyCode key) => Hold(key, 0);
    public static T Get<T>(string name) where T : class => GameObject.Find(name)?.GetComponent<T>();
    public static bool Shown(string name) => GameObject.Find(name) != null;
    public static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
    public static Player Ship => Object.FindObjectOfType<Player>();
    public static Spawner Waves => Object.FindObjectOfType<Spawner>();

    public static void Click(string name)
    {
        Wait(0);
        // Runs a frame first, then calls onChange directly; a name that is missing or inactive
        // makes Get return null, and this line throws.
        Get<Selectable>(name).onChange();
    }

    public static Enemy Spawn(Func<Spawner, GameObject> kind, float x, float y) =>
        Object.Instantiate(kind(Waves), new Vector3(x, y, 0), Quaternion.identity).GetComponent<Enemy>();

    /// <summary>An enemy bullet where the target stands.</summary>
    public static GameObject Shoot(Component target, float damage)
    {
        // Uses the scout's bullet prefab, so the shot is an enemy bullet.
        var shot = Object.Instantiate(Waves.scout.GetComponent<Enemy>().bullet, target.transform.position, Quaternion.identity);
        shot.GetComponent<Bullet>().damage = damage;
        return shot;
    }

    public static Vector3 At(float x, float y) => new Vector3(x, y, 0);
}
