using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds small scenes through the stand-in and drives them frame by frame.
static class Level
{
    // Every group tag the controllers, pushers and pieces look up.
    static readonly string[] GroupTags = { "UnWalkableBox", "Box", "Box1", "Box2", "Box3", "Box4", "Box5", "PushBoxs",
        "0301Box1", "0301Box2", "0301Box3", "0302Box1", "0302Box2", "0303Box1", "0303Box2" };

    /// <summary>
    /// Resets the statics every test reads. They outlive a single test, which is why test
    /// parallelization is turned off for the whole assembly.
    /// </summary>
    public static void New(string scene = "test")
    {
        Engine.NewScene(scene);
        Global.hero_state = 7;
        Global.BulletNum = 25;
        Global.Bonus1 = Global.Bonus2 = false;
        Global.BossLife = 200;
        G3PushGlobal.all_boxs = null;
    }

    // The empty box groups, far below the play area.
    public static void Groups()
    {
        // Each tag is made exactly once so that FindWithTag in Cube finds its group; y -100 keeps
        // the groups clear of levels built near y 0 to 5.
        foreach (string tag in GroupTags)
            Object(tag, new Vector3(0, -100, 0)).tag = tag;
    }

    public static GameObject Object(string name, Vector3 position, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.position = position;
        return obj;
    }

    // A cube in the named group, with its own tag where given.
    public static GameObject Cube(float x, float y, float z, string group = "Box", string tag = null)
    {
        GameObject cube = Object("Cube", new Vector3(x, y, z), tag ?? "Untagged");
        // With no object carrying the group tag, FindWithTag gives null and this line throws, so
        // Groups must run before any Cube.
        cube.transform.SetParent(GameObject.FindWithTag(group).transform);
        return cube;
    }

    public static void Floor(int x0, int x1, int z0, int z1)
    {
        // Both bounds are inclusive: Floor(-4, 1, 0, 0) lays six cubes at x -4..1, y 0.
        for (int x = x0; x <= x1; x++)
            for (int z = z0; z <= z1; z++)
                Cube(x, 0, z);
    }

    // The Hero, with its collider, body and the "HeroModel" Animation holding every clip.
    public static GameObject Hero(Vector3 position)
    {
        GameObject hero = Object("Hero", position, "Hero");
        hero.AddComponent<Collider>();
        hero.AddComponent<Rigidbody>();
        GameObject model = Object("HeroModel", position, "HeroModel");
        model.transform.SetParent(hero.transform);
        Animation animation = model.AddComponent<Animation>();
        // Every name in Global.MyAnimotions gets an empty clip, so a lookup by any of those names
        // finds one.
        foreach (string clip in Global.MyAnimotions) animation.AddClip(new AnimationClip(), clip);
        return hero;
    }

    /// <summary>
    /// Calls AddComponent&lt;T&gt; through reflection because the script type arrives as test data
    /// at run time.
    /// </summary>
    public static Component Add(GameObject obj, Type script) =>
        (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(script).Invoke(obj, null);

    /// <summary>
    /// Placed at (50, 50, 50), away from every piece the tests lay out.
    /// </summary>
    public static Collider Collider(string tag, string name = "Other") => Object(name, new Vector3(50, 50, 50), tag).AddComponent<Collider>();

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    // A key tapped: pressed for one frame, then the given frames run.
    public static void Tap(KeyCode key, int frames = 80)
    {
        // The press frame counts toward frames, so Tap(key, 2) runs the press frame and one more;
        // frames must be at least 1.
        Engine.Press(key);
        Engine.Frame();
        Engine.Release(key);
        Frames(frames - 1);
    }

    /// <summary>
    /// The distance must be strictly below the tolerance.
    /// </summary>
    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, was {actual}");
}
