/*
 * Each test puts a platform script on a bare object and drives it by sending collision or trigger
 * messages straight to that object instead of running physics. It then lets frames pass and checks
 * where the moved cubes have gone. Touch and Leave reuse the hero made by the latest Switch call,
 * so Switch must run before either one. Waits of 600 or more frames give a slow move time to
 * finish; 10-frame checks catch a move still under way.
 */
using System;
using UnityEngine;
using Xunit;

// Jobs 6-8: switch platforms, rotating platforms and pressure plates.
public class PlatformTests
{
    /// <summary>
    /// Set by Switch and read by Touch and Leave; being static, it holds the last hero made, even
    /// across tests.
    /// </summary>
    static GameObject hero;

    /// <summary>
    /// The hero stands one unit above the switch at the origin; the switch script is added by
    /// reflection.
    /// </summary>
    static Component Switch(Type script)
    {
        hero = Level.Object("Hero", new Vector3(0, 1, 0), "Hero");
        return Level.Add(Level.Object("Switch", new Vector3(0, 0, 0)), script);
    }

    static void Touch(Component sw) => sw.gameObject.SendMessage("OnCollisionEnter", new Collision(hero));

    static void Leave(Component sw) => sw.gameObject.SendMessage("OnCollisionExit", new Collision(hero));

    // A toggling switch takes its cube to the target and back on the next touch;
    // the others take it there once, and snap it there when the hero leaves.
    [Theory]
    [InlineData(typeof(FirTrans), "FirstMoveFloors", 0, 2, 0, true)]
    [InlineData(typeof(SecTrans), "SecTransCube", 0, 0, 2, true)]
    [InlineData(typeof(ThirdTrans), "ThirdMoveCube", 0, 0, 1, true)]
    [InlineData(typeof(LastTrans), "LastMoveCube", 0, 0, 1, true)]
    [InlineData(typeof(Trans1), "FirstMoveFloors", 0, 3, 0, true)]
    [InlineData(typeof(Trans5), "FourthMoveCube", 0, 2, 0, true)]
    [InlineData(typeof(Trans6), "LastMoveCube", 2, 0, 0, true)]
    [InlineData(typeof(G32Trans1Up), "G32Trans1Cube", 0, 5, 0, false)]
    [InlineData(typeof(G32Trans1Up2), "G32Trans1Cube", 0, 5, 0, false)]
    [InlineData(typeof(G32Trans1Up3), "G32Trans1Cube", 0, 3, 0, false)]
    [InlineData(typeof(G32Trans2Up), "0302Box2", 0, 3, 0, false)]
    [InlineData(typeof(Trans3Up), "0301Box3", 0, 5, 0, false)]
    public void SwitchMovesItsTaggedCube(Type script, string cubeTag, float x, float y, float z, bool toggles)
    {
        Level.New();
        GameObject cube = Level.Object("Cube", new Vector3(1, 2, 3), cubeTag);
        cube.transform.Rotate(new Vector3(0, 1, 0), 90);   // turned in the scene: it still moves along the world axes
        Component sw = Switch(script);
        // MoveY is set only where the script has a public field of that name; otherwise GetField
        // gives null and the ?. skips the call. For example, FirTrans with y 2 targets (1,4,3)
        // from (1,2,3).
        script.GetField("MoveY")?.SetValue(sw, y);
        Vector3 begin = cube.transform.position, target = begin + new Vector3(x, y, z);
        Level.Frames(1);

        Touch(sw);
        Level.Frames(10);
        Assert.True(Vector3.Distance(cube.transform.position, begin) > 0.1f);
        // Toggling switches must reach the target within 600 frames and go back after a second
        // touch. The other switches are checked still short of the target after 10 frames, then
        // must sit on it within 1e-5 right after Leave, with no frame in between.
        if (toggles)
        {
            Level.Frames(600);
            Level.Near(target, cube.transform.position);
            Touch(sw);
            Level.Frames(600);
            Level.Near(begin, cube.transform.position);
        }
        else
        {
            Assert.True(Vector3.Distance(cube.transform.position, target) > 0.1f);
            Leave(sw);
            Level.Near(target, cube.transform.position, 1e-5f);
        }
    }

    [Fact]
    public void SwitchesWithTheirOwnPaths()
    {
        Level.New();
        GameObject cube = Level.Object("Cube", new Vector3(0, 0, 0));
        Trans trans = Switch(typeof(Trans)) as Trans;
        trans.MoveCube = cube.transform;
        Level.Frames(1);
        Touch(trans);
        Level.Frames(300);
        // Trans takes its cube from a public field rather than a tag; after 300 frames the cube is
        // within 0.05 of five units along -z.
        Level.Near(new Vector3(0, 0, -5), cube.transform.position, 0.05f);

        // Trans2 slides its cube 2 forward, then down 4
        Level.New();
        cube = Level.Object("Cube", new Vector3(0, 0, 0), "SecTransCube");
        Component sw = Switch(typeof(Trans2));
        Level.Frames(1);
        Touch(sw);
        Level.Frames(900);
        Level.Near(new Vector3(0, -4, 2), cube.transform.position);

        // DropCube drops its cube 10 once the hero leaves
        Level.New();
        cube = Level.Object("Cube", new Vector3(0, 0, 0), "DropCub");
        sw = Switch(typeof(DropCube));
        Level.Frames(1);
        Touch(sw);
        Level.Frames(10);
        Level.Near(new Vector3(0, 0, 0), cube.transform.position);
        Leave(sw);
        Level.Frames(600);
        Level.Near(new Vector3(0, -10, 0), cube.transform.position);

        // G32Trans1Down brings back the cube that G32Trans1Up lifted, snapping it home on exit
        Level.New();
        cube = Level.Object("Cube", new Vector3(0, 0, 0), "G32Trans1Cube");
        sw = Switch(typeof(G32Trans1Up));
        Component down = Level.Add(Level.Object("Down", new Vector3(3, 0, 0)), typeof(G32Trans1Down));
        Level.Frames(1);
        // G32Trans1Up is touched and left at once, so its cube snaps up. Ten frames on Down leave
        // the cube part way back, and leaving Down snaps it to the origin.
        Touch(sw);
        Leave(sw);
        Touch(down);
        Level.Frames(10);
        Assert.True(cube.transform.position.y > 0.1f && cube.transform.position.y < 4.9f);
        Leave(down);
        Level.Near(new Vector3(0, 0, 0), cube.transform.position, 1e-5f);
    }

    [Fact]
    public void Trans4SetsTrans3sFlagAndItsCubeGoesOn()
    {
        Level.New();
        GameObject cube = Level.Object("Cube", new Vector3(0, 0, 0), "ThirdMoveCube");
        Component trans3 = Switch(typeof(Trans3));
        Trans4 trans4 = Level.Object("Switch4", new Vector3(5, 0, 0)).AddComponent<Trans4>();
        // Trans4 is given Trans3's switch object, not the cube. Trans3 first slides the cube to
        // (0,0,-3). Touching Trans4 then sets Trans3's flag to 1, and within 1200 more frames the
        // cube goes on to (-5,0,0).
        trans4.moveCube = trans3.gameObject;
        Level.Frames(1);

        Touch(trans3);
        Level.Frames(600);
        Level.Near(new Vector3(0, 0, -3), cube.transform.position);
        Touch(trans4);
        Assert.Equal(1, ((Trans3)trans3).flag);
        Level.Frames(1200);
        Level.Near(new Vector3(-5, 0, 0), cube.transform.position);
    }

    // The G30 pairs: one moves both cubes off, the other brings them back; the Up switch waits while W/A/S/D is held.
    [Theory]
    [InlineData(typeof(Trans1Up), typeof(Trans1Down), "Trans1Cube", 3)]
    [InlineData(typeof(Trans2Down), typeof(Trans2Up), "Trans2Cube", -2)]
    public void G30SwitchPairMovesBothCubesAndBack(Type first, Type second, string tagPrefix, float dy)
    {
        Level.New();
        GameObject high = Level.Object("High", new Vector3(0, 5, 0), tagPrefix + "High");
        GameObject low = Level.Object("Low", new Vector3(1, 1, 0), tagPrefix + "Low");
        Component away = Switch(first);
        Component back = Level.Add(Level.Object("Back", new Vector3(3, 0, 0)), second);
        // The switch whose type name contains Up is the one that waits while a key is held: the
        // first switch for Trans1, the second for Trans2.
        Component up = first.Name.Contains("Up") ? away : back;
        Level.Frames(1);

        Engine.Press(KeyCode.W);
        // W is held while each switch is touched. When the Up switch comes first, the high cube
        // must still be at y 5 after 60 frames. Only after W is released do both cubes move by dy;
        // for example, Trans1's +3 takes them to (0,8,0) and (1,4,0).
        Touch(away);
        if (up == away)
        {
            Level.Frames(60);
            Level.Near(new Vector3(0, 5, 0), high.transform.position);
        }
        Engine.Release(KeyCode.W);
        Level.Frames(600);
        Level.Near(new Vector3(0, 5 + dy, 0), high.transform.position);
        Level.Near(new Vector3(1, 1 + dy, 0), low.transform.position);

        Engine.Press(KeyCode.W);
        Touch(back);
        Level.Frames(60);
        if (up == back) Level.Near(new Vector3(0, 5 + dy, 0), high.transform.position);
        Engine.Release(KeyCode.W);
        Level.Frames(600);
        // The second switch brings both cubes back to where they started, again waiting on W when
        // it is the Up switch.
        Level.Near(new Vector3(0, 5, 0), high.transform.position);
        Level.Near(new Vector3(1, 1, 0), low.transform.position);
    }

    [Fact]
    public void Trans2Up2LiftsBothCubesAndSnapsOnExit()
    {
        Level.New();
        GameObject high = Level.Object("High", new Vector3(0, 5, 0), "Trans2CubeHigh");
        GameObject low = Level.Object("Low", new Vector3(1, 1, 0), "Trans2CubeLow");
        Component sw = Switch(typeof(Trans2Up2));
        Level.Frames(1);
        Touch(sw);
        Level.Frames(10);
        // Trans2Up2 lifts both cubes by 4. After 10 frames the high cube is part way up, and
        // leaving snaps it to y 9 and the low cube to y 5.
        Assert.True(high.transform.position.y > 5.1f && high.transform.position.y < 8.9f);
        Leave(sw);
        Level.Near(new Vector3(0, 9, 0), high.transform.position, 1e-5f);
        Level.Near(new Vector3(1, 5, 0), low.transform.position, 1e-5f);
    }

    [Theory]
    [InlineData(typeof(G33Trans2high), "0303floor2pivothigh")]
    [InlineData(typeof(G33Trans2middle), "0303floor2pivotmiddle")]
    [InlineData(typeof(G33Trans2low), "0303floor2pivotlow")]
    public void PlatformOrbitsItsPivotAt30DegreesASecond(Type script, string pivotTag)
    {
        Level.New();
        Level.Object("Pivot", new Vector3(1, 0, 1), pivotTag);
        GameObject platform = Level.Object("Platform", new Vector3(3, 0, 1));
        Level.Add(platform, script);

        Level.Frames(60);
        // The platform starts 2 units along +x from the pivot at (1,0,1). Sixty frames must make
        // one second, so the platform turns 30 degrees about +y. Through System.Numerics that
        // takes (2,0,0) to about (1.73,0,-1), placing the platform at about (2.73,0,0), and takes
        // its forward to about (0.5,0,0.87).
        Level.Near(new Vector3(1, 0, 1) + Quaternion.AngleAxis(30, Vector3.up) * new Vector3(2, 0, 0), platform.transform.position);
        Level.Near(Quaternion.AngleAxis(30, Vector3.up) * new Vector3(0, 0, 1), platform.transform.forward);
    }

    [Theory]
    [InlineData(typeof(G33Trans2), 30)]
    [InlineData(typeof(SelfRotate), 120)]
    public void PlatformSpinsInPlace(Type script, float degreesPerSecond)
    {
        Level.New();
        GameObject platform = Level.Object("Platform", new Vector3(3, 0, 1));
        Level.Add(platform, script);

        Level.Frames(60);
        Level.Near(new Vector3(3, 0, 1), platform.transform.position);
        // The position stays put and only the facing turns; for SelfRotate, 120 degrees in one
        // second takes forward to about (0.87,0,-0.5).
        Level.Near(Quaternion.AngleAxis(degreesPerSecond, Vector3.up) * new Vector3(0, 0, 1), platform.transform.forward);
    }

    [Theory]
    [InlineData(typeof(jiguanxiaan), 0, -0.2f, 0)]
    [InlineData(typeof(jiguancean1), 0, 0, -0.2f)]
    public void PlateSinksWhileTheHeroStaysOnIt(Type script, float x, float y, float z)
    {
        Level.New();
        GameObject plate = Level.Object("Plate", new Vector3(2, 0, 2));
        Level.Add(plate, script);
        Level.Frames(1);

        plate.SendMessage("OnTriggerStay", Level.Collider("Box"));
        Level.Near(new Vector3(2, 0, 2), plate.transform.position);
        Collider hero = Level.Collider("Hero", "Hero");
        // A Box collider leaves the plate where it is. Two stays of the hero move it by the offset
        // once, not twice, so jiguanxiaan ends at (2,-0.2,2). The hero's exit puts the plate back
        // at (2,0,2).
        plate.SendMessage("OnTriggerStay", hero);
        plate.SendMessage("OnTriggerStay", hero);
        Level.Near(new Vector3(2 + x, y, 2 + z), plate.transform.position);
        plate.SendMessage("OnTriggerExit", hero);
        Level.Near(new Vector3(2, 0, 2), plate.transform.position);
    }

    [Fact]
    public void MusicPlatePlaysForTheHero()
    {
        Level.New();
        GameObject plate = Level.Object("Plate", new Vector3(2, 0, 2));
        AudioSource music = plate.AddComponent<AudioSource>();
        plate.AddComponent<jiguanmusic1>();
        Level.Frames(1);

        // A Box entering must not start the music, while an object tagged Hero does.
        plate.SendMessage("OnTriggerEnter", Level.Collider("Box"));
        Assert.False(music.isPlaying);
        plate.SendMessage("OnTriggerEnter", Level.Collider("Hero", "Hero"));
        Assert.True(music.isPlaying);
    }
}
