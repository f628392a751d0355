// The start: one small level built through the Unity stand-in, the hero driven by keys typed one a line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    /// <summary>
    /// Each typed key runs 80 frames in all, the pressed frame plus 79 more; at the fixed step of
    /// 1/60 s that is about 1.33 s of game time.
    /// </summary>
    const int FramesPerKey = 80;

    static void Main()
    {
        // NewScene empties the object list, so it has to come before any GameObject is made,
        // because each constructor adds its object to that list.
        Engine.NewScene("01");
        GameObject floor = Group("Box");
        // Only the group tagged Box gets cubes; the groups with the other tags stay empty.
        foreach (string tag in new[] { "UnWalkableBox", "Box1", "Box2", "Box3", "Box4" }) Group(tag);
        // Six values of x (-4 to 1) by three of z (-1 to 1) give 18 floor cubes at height 0, one
        // of them under the hero's start at (0, 1, 0).
        for (int x = -4; x <= 1; x++)
            for (int z = -1; z <= 1; z++)
                Cube(floor, x, 0, z);
        Cube(floor, -2, 1, 0);   // the box to climb
        Cube(floor, -3, 1, 0);   // and the one beyond it, under the exit

        GameObject exit = new GameObject("Exit");
        // One unit above the cube at (-3, 1, 0).
        exit.transform.position = new Vector3(-3, 2, 0);
        exit.AddComponent<wingo1>();

        GameObject hero = new GameObject("Hero") { tag = "Hero" };
        hero.transform.position = new Vector3(0, 1, 0);
        Collider heroCollider = hero.AddComponent<Collider>();
        hero.AddComponent<Rigidbody>();
        hero.AddComponent<HeroMoveTemp>();
        GameObject model = new GameObject("HeroModel") { tag = "HeroModel" };
        // As a child of the hero, the model follows the hero's active state, and
        // GetComponentsInChildren on the hero reaches its Animation.
        model.transform.SetParent(hero.transform);
        Animation animation = model.AddComponent<Animation>();
        // Play returns false for a name that was never added, so each name in Global.MyAnimotions
        // gets an empty clip.
        foreach (string clip in Global.MyAnimotions) animation.AddClip(new AnimationClip(), clip);

        // This frame runs Start on the new scripts before the first position is printed.
        Engine.Frame();
        Console.WriteLine("Hero at " + hero.transform.position + ". Type w, a, s or d, one a line.");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            KeyCode key;
            switch (line.Trim().ToLowerInvariant())
            {
                case "w": key = KeyCode.W; break;
                case "a": key = KeyCode.A; break;
                case "s": key = KeyCode.S; break;
                case "d": key = KeyCode.D; break;
                default: Console.WriteLine("Unknown key \"" + line.Trim() + "\": type w, a, s or d."); continue;
            }
            // NextFrame at the start of the next frame turns the press into GetKeyDown, and GetKey
            // is also true for that frame; releasing before the following frame makes that frame
            // see GetKeyUp.
            Engine.Press(key);
            Engine.Frame();
            Engine.Release(key);
            for (int i = 1; i < FramesPerKey; i++) Engine.Frame();
            // The first name in Global.MyAnimotions that is the current clip, or null if none has
            // been played.
            string playing = Global.MyAnimotions.FirstOrDefault(animation.IsPlaying);
            Console.WriteLine("Hero at " + hero.transform.position + ", playing " + playing);

            // A distance under 0.1 units counts as reached, so a small float drift does not miss
            // the exit.
            if (Vector3.Distance(hero.transform.position, exit.transform.position) < 0.1f)
            {
                // With no physics the trigger is sent by hand; the collider is passed only to an
                // OnTriggerEnter that takes a parameter.
                exit.SendMessage("OnTriggerEnter", heroCollider);
                // LoadScene only records the request, and the load happens at the end of this
                // frame, so the name printed is a new scene only if a script requested one.
                Engine.Frame();
                Console.WriteLine("Reached the exit: scene " + SceneManager.GetActiveScene().name + " loads.");
                return;
            }
        }
    }

    // A group object, far below the play area so that it is not read as a cube.
    static GameObject Group(string tag)
    {
        GameObject group = new GameObject(tag) { tag = tag };
        group.transform.position = new Vector3(0, -100, 0);
        return group;
    }

    static void Cube(GameObject group, int x, int y, int z)
    {
        GameObject cube = new GameObject("Cube");
        cube.transform.position = new Vector3(x, y, z);
        cube.transform.SetParent(group.transform);
    }
}
