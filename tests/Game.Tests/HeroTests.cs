/*
 * Each test builds a tiny grid through Level, puts a controller type on a hero at (0,1,0), taps
 * keys, and checks the hero's position, which way its up axis points, its gravity and the clip the
 * model plays. Most tests are theories run once per controller, so every listed controller must
 * pass the same moves. Level.Groups must come before any Level.Cube, because Cube parents each
 * cube under a group object it finds by tag.
 */
using System;
using UnityEngine;
using Xunit;

// Jobs 1-3: the hero walks the grid, climbs walls and goes round edges, and its animation follows its state.
public class HeroTests
{
    /// <summary>
    /// Fed to each MemberData theory; the UnWalkableBox test lists five of these by hand and leaves
    /// out HeroMoveTemp2.
    /// </summary>
    public static TheoryData<Type> Controllers => new TheoryData<Type>
    {
        typeof(HeroMoveTemp), typeof(HeroMoveTemp2), typeof(G31HeroMove),
        typeof(G32HeroMoveTemp), typeof(G33HeroMove), typeof(G3NewHeroMoveTemp)
    };

    /// <summary>
    /// The hero rests on the floor cube at the origin; the controller is added after Level.Hero has
    /// already built the collider, body and model.
    /// </summary>
    static GameObject Walker(Type controller)
    {
        GameObject hero = Level.Hero(new Vector3(0, 1, 0));
        Level.Add(hero, controller);
        return hero;
    }

    [Theory]
    [MemberData(nameof(Controllers))]
    public void KeysStepOneUnitWhereWalkable(Type controller)
    {
        Level.New();
        Level.Groups();
        // The floor covers x -2..1 and z 0..2. W goes to x -1 and S comes back, reversing the
        // facing. A would land over the UnWalkableBox cube at (0,0,-1), so the hero stays. D
        // reaches z 1, and the cube at (0,1,2) stops the next D.
        Level.Floor(-2, 1, 0, 2);
        Level.Cube(0, 0, -1, tag: "UnWalkableBox");
        Level.Cube(0, 1, 2);
        Transform hero = Walker(controller).transform;

        Level.Tap(KeyCode.W);
        Level.Near(new Vector3(-1, 1, 0), hero.position);
        Vector3 facingW = hero.forward;
        Level.Tap(KeyCode.S);
        Level.Near(new Vector3(0, 1, 0), hero.position);
        Level.Near(facingW * -1, hero.forward);
        Level.Tap(KeyCode.A);   // an UnWalkableBox underfoot
        Level.Near(new Vector3(0, 1, 0), hero.position);
        Level.Tap(KeyCode.D);
        Level.Near(new Vector3(0, 1, 1), hero.position);
        Level.Tap(KeyCode.D);   // a box in the way
        Level.Near(new Vector3(0, 1, 1), hero.position);
    }

    [Theory]
    [MemberData(nameof(Controllers))]
    public void ClimbsAWallAndGoesRoundItsEdges(Type controller)
    {
        Level.New();
        Level.Groups();
        // The wall is the cube at (-2,1,0). The second W cannot step into it, so the hero keeps
        // (-1,1,0) but stands on the wall's +x face with gravity off. The later moves wrap round
        // the side edge to the +z face, then over the top onto (-2,2,0), upright with gravity back
        // on.
        Level.Floor(-3, 0, -1, 2);
        Level.Cube(-2, 1, 0);
        GameObject hero = Walker(controller);
        Rigidbody body = hero.GetComponent<Rigidbody>();

        Level.Tap(KeyCode.W);
        Level.Tap(KeyCode.W);   // onto the wall
        Level.Near(new Vector3(-1, 1, 0), hero.transform.position);
        Level.Near(new Vector3(1, 0, 0), hero.transform.rotation * Vector3.up);
        Assert.False(body.useGravity);
        Level.Tap(KeyCode.D);   // round the wall's side edge
        Level.Near(new Vector3(-2, 1, 1), hero.transform.position);
        Level.Near(new Vector3(0, 0, 1), hero.transform.rotation * Vector3.up);
        Level.Tap(KeyCode.S);   // and back round it
        Level.Near(new Vector3(-1, 1, 0), hero.transform.position);
        Level.Near(new Vector3(1, 0, 0), hero.transform.rotation * Vector3.up);
        Level.Tap(KeyCode.D);
        Level.Tap(KeyCode.A);   // over the top edge, back on a floor
        Level.Near(new Vector3(-2, 2, 0), hero.transform.position);
        Level.Near(Vector3.up, hero.transform.rotation * Vector3.up);
        Assert.True(body.useGravity);
    }

    [Theory]
    [MemberData(nameof(Controllers))]
    public void GoesOverAFloorEdgeAndClimbsFromWallToWall(Type controller)
    {
        Level.New();
        Level.Groups();
        // The floor ends at z 0, so D wraps the hero round onto the +z face of cube (0,0,0). The
        // cube at (-1,0,1) then blocks W, and the hero turns onto that cube's +x face while its
        // position stays (0,0,1).
        Level.Floor(-1, 0, -1, 0);
        Level.Cube(-1, 0, 1);
        GameObject hero = Walker(controller);

        Level.Tap(KeyCode.D);   // no floor beyond: round the edge, onto the floor's +z side
        Level.Near(new Vector3(0, 0, 1), hero.transform.position);
        Level.Near(new Vector3(0, 0, 1), hero.transform.rotation * Vector3.up);
        Assert.False(hero.GetComponent<Rigidbody>().useGravity);
        Level.Tap(KeyCode.W);   // a box ahead: onto its +x side
        Level.Near(new Vector3(0, 0, 1), hero.transform.position);
        Level.Near(new Vector3(1, 0, 0), hero.transform.rotation * Vector3.up);
    }

    // Start spreads the UnWalkableBox group's tag to its cubes; every cube still blocks, whichever one the tag finds first.
    [Theory]
    [InlineData(typeof(HeroMoveTemp))]
    [InlineData(typeof(G31HeroMove))]
    [InlineData(typeof(G32HeroMoveTemp))]
    [InlineData(typeof(G33HeroMove))]
    [InlineData(typeof(G3NewHeroMoveTemp))]
    public void EveryCubeOfTheUnWalkableGroupBlocks(Type controller)
    {
        Level.New();
        // The walls are plain cubes made before Groups and then moved under the UnWalkableBox
        // group, with no tag of their own. The one at (-1,1,0) lies in W's path across the floor
        // at x -1..1.
        GameObject[] walls = { Level.Object("Cube", new Vector3(1, 1, 0)), Level.Object("Cube", new Vector3(-1, 1, 0)) };
        Level.Groups();
        foreach (GameObject wall in walls) wall.transform.SetParent(GameObject.FindWithTag("UnWalkableBox").transform);
        Level.Floor(-1, 1, 0, 0);
        Transform hero = Walker(controller).transform;

        Level.Tap(KeyCode.W);
        Level.Near(new Vector3(0, 1, 0), hero.position);
    }

    /// <summary>
    /// The child tagged HeroModel that Level.Hero builds.
    /// </summary>
    static Animation Model() => GameObject.FindWithTag("HeroModel").GetComponent<Animation>();

    // The controllers that set the clips' speeds slow Idle2 to 0.5 and speed Walking up to 1.5.
    [Theory]
    [InlineData(typeof(HeroMoveTemp), 1.5f, 0.5f)]
    [InlineData(typeof(HeroMoveTemp2), 1.5f, 0.5f)]
    [InlineData(typeof(G31HeroMove), 1.5f, 0.5f)]
    [InlineData(typeof(G32HeroMoveTemp), 1f, 1f)]
    [InlineData(typeof(G33HeroMove), 1f, 1f)]
    [InlineData(typeof(G3NewHeroMoveTemp), 1.5f, 0.5f)]
    public void AnimationPlaysWalkingWhileAStepRunsAndIdle2After(Type controller, float walkSpeed, float idleSpeed)
    {
        Level.New();
        Level.Groups();
        Level.Floor(-2, 1, 0, 0);
        Walker(controller);

        // Ten frames in, the step is still running, so Walking plays; 30 frames later it has ended
        // and Idle2 plays.
        Level.Tap(KeyCode.W, 10);
        Assert.True(Model().IsPlaying("Walking"));
        Assert.Equal(walkSpeed, Model()["Walking"].speed);
        Level.Frames(30);
        Assert.True(Model().IsPlaying("Idle2"));
        Assert.Equal(idleSpeed, Model()["Idle2"].speed);
    }

    [Fact]
    public void AnimationPlaysPushAfterAPushAndPausesTheHero()
    {
        Level.New();
        Level.Groups();
        Level.Floor(-3, 1, 0, 0);
        GameObject hero = Walker(typeof(HeroMoveTemp2));
        GameObject box = Level.Cube(-1, 1, 0, tag: "PushBox");
        box.AddComponent<Push>();

        // Two frames of W push the box from x -1 to -2 and start Push. Push lasts through ten more
        // frames and gives way to Idle2 on the next one, while the hero never leaves (0,1,0).
        Level.Tap(KeyCode.W, 2);
        Level.Near(new Vector3(-2, 1, 0), box.transform.position);
        Assert.True(Model().IsPlaying("Push"));
        Level.Frames(10);
        Assert.True(Model().IsPlaying("Push"));
        Level.Frames(1);
        Assert.True(Model().IsPlaying("Idle2"));
        Level.Near(new Vector3(0, 1, 0), hero.transform.position);
    }
}
