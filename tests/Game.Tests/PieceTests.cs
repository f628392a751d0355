/*
 * Each test builds a row of cubes with Level, adds a pusher or piece script by type, runs a few
 * frames, and checks where the cubes stand and which were switched off. Pushers are driven by
 * tapping W for two frames next to a bare hero that has no controller, and the hero is moved by
 * hand between pushes. Piece tests use no key: the pieces act on their own over 40 frames.
 */
using System;
using UnityEngine;
using Xunit;

// Jobs 4-5: boxes pushed by the hero, and chess pieces that capture soldiers.
public class PieceTests
{
    /// <summary>
    /// A cube in the Box group, tagged PushBox, with the given pusher added by reflection.
    /// </summary>
    static GameObject Pushable(Type pusher, float x, float y, float z)
    {
        GameObject box = Level.Cube(x, y, z, tag: "PushBox");
        Level.Add(box, pusher);
        return box;
    }

    [Theory]
    [InlineData(typeof(Push))]
    [InlineData(typeof(G3NewPush))]
    [InlineData(typeof(G3NewPush2))]
    public void BoxMovesOneUnitAheadButNotIntoAnOccupiedCell(Type pusher)
    {
        Level.New();
        Level.Groups();
        // The row covers x -4..1 at z 0, with a blocker at (-3,1,0). The first push moves the box
        // from -1 to -2. With the hero then placed at -1, a second push would drive the box onto
        // the blocker, so it stays, and Global.hero_state must read Global.Push.
        Level.Floor(-4, 1, 0, 0);
        Level.Cube(-3, 1, 0);
        GameObject hero = Level.Hero(new Vector3(0, 1, 0));
        GameObject box = Pushable(pusher, -1, 1, 0);

        Level.Tap(KeyCode.W, 2);
        Level.Near(new Vector3(-2, 1, 0), box.transform.position);
        hero.transform.position = new Vector3(-1, 1, 0);
        Level.Tap(KeyCode.W, 2);
        Level.Near(new Vector3(-2, 1, 0), box.transform.position);
        Assert.Equal(Global.Push, Global.hero_state);
    }

    [Theory]
    [InlineData(typeof(Push))]
    [InlineData(typeof(G3NewPush))]
    public void BoxPushedOverAHoleDropsIntoIt(Type pusher)
    {
        Level.New();
        Level.Groups();
        // The floor ends at x -1, so the box pushed to x -2 has nothing under it and ends one unit
        // lower, at (-2,0,0).
        Level.Floor(-1, 1, 0, 0);
        Level.Hero(new Vector3(0, 1, 0));
        GameObject box = Pushable(pusher, -1, 1, 0);

        Level.Tap(KeyCode.W, 2);
        Level.Near(new Vector3(-2, 0, 0), box.transform.position);
    }

    [Fact]
    public void StackOfTwoMovesTogether()
    {
        Level.New();
        Level.Groups();
        Level.Floor(-3, 1, 0, 0);
        Level.Hero(new Vector3(0, 1, 0));
        GameObject box = Pushable(typeof(G3PushTwoBox), -1, 1, 0);
        // The top cube has no script of its own and must ride along as the box under it is pushed.
        GameObject top = Level.Cube(-1, 2, 0);

        Level.Tap(KeyCode.W, 2);
        Level.Near(new Vector3(-2, 1, 0), box.transform.position);
        Level.Near(new Vector3(-2, 2, 0), top.transform.position);
    }

    [Fact]
    public void SoldierPushersKnockTheEnemyPieceOut()
    {
        Level.New();
        Level.Groups();
        Level.Floor(-3, 1, 0, 0);
        GameObject hero = Level.Hero(new Vector3(0, 1, 0));
        // The soldier is at -1, a piece tagged Cannon in the PushBoxs group is at -2, and a plain
        // cube is at -3. The push switches the cannon off and puts the soldier in its cell. Pushed
        // again from -1, the soldier faces the plain cube and stays.
        GameObject soldier = Pushable(typeof(G3NewPushSoldiers2), -1, 1, 0);
        GameObject cannon = Level.Cube(-2, 1, 0, "PushBoxs", "Cannon");
        Level.Cube(-3, 1, 0);
        Level.Tap(KeyCode.W, 2);
        Assert.False(cannon.activeSelf);
        Level.Near(new Vector3(-2, 1, 0), soldier.transform.position);
        hero.transform.position = new Vector3(-1, 1, 0);
        Level.Tap(KeyCode.W, 2);   // a box that is no enemy stays, and so does the soldier
        Level.Near(new Vector3(-2, 1, 0), soldier.transform.position);

        // on a wall: the hero below the soldier pushes it up
        Level.New();
        Level.Groups();
        // The wall is a column at x -1, y 1..4. Pushed up from (0,1,0), the soldier at y 2 knocks
        // out the EnemySoldiers piece at y 3 and takes its place. The plain cube at y 4 then stops
        // a second push.
        for (int y = 1; y <= 4; y++) Level.Cube(-1, y, 0);
        hero = Level.Hero(new Vector3(0, 1, 0));
        soldier = Pushable(typeof(G3NewPushSoliders), 0, 2, 0);
        GameObject enemy = Level.Cube(0, 3, 0, "PushBoxs", "EnemySoldiers");
        Level.Cube(0, 4, 0);
        Level.Tap(KeyCode.W, 2);
        Assert.False(enemy.activeSelf);
        Level.Near(new Vector3(0, 3, 0), soldier.transform.position);
        hero.transform.position = new Vector3(0, 2, 0);
        Level.Tap(KeyCode.W, 2);
        Level.Near(new Vector3(0, 3, 0), soldier.transform.position);
    }

    // A horse's leg: the piece at the forbidden offset stops the jump until it goes.
    [Theory]
    [InlineData(typeof(ChessMove))]
    [InlineData(typeof(HorseMove))]
    public void PieceCapturesASoldierAtAnAllowedOffset(Type pieceType)
    {
        Level.New();
        Level.Groups();
        GameObject piece = Level.Object("Piece", new Vector3(0, 1, 0));
        GameObject soldier = Level.Cube(-2, 1, -1, "PushBoxs", "Soldiers");
        GameObject leg = Level.Cube(-1, 1, 0, "PushBoxs", "Enemy");
        Component move = Level.Add(piece, pieceType);
        // The offsets are written by reflection before any frame runs. The allowed jump (-2,0,-1)
        // leads to the soldier, while the leg cell (-1,0,0) holds an Enemy, so after 40 frames the
        // piece must not have moved.
        pieceType.GetField("allow_offset").SetValue(move, new[] { new Vector3(-2, 0, -1) });
        pieceType.GetField("forbid_offset").SetValue(move, new[] { new Vector3(-1, 0, 0) });

        Level.Frames(40);
        Level.Near(new Vector3(0, 1, 0), piece.transform.position);
        leg.SetActive(false);
        Level.Frames(40);
        Level.Near(new Vector3(-2, 1, -1), piece.transform.position);
        Assert.False(soldier.activeSelf);
    }

    [Fact]
    public void CannonCapturesOverExactlyOneScreenPiece()
    {
        Level.New();
        Level.Groups();
        GameObject soldier = Level.Cube(0, 1, -4, "PushBoxs", "Soldiers");
        // Both Enemy pieces start far off, so at first nothing lies between the cannon and the
        // soldier four cells along -z, and there is no capture. With pieces at z -2 and -3 there
        // are two in between. Moving one away leaves exactly one, and the cannon lands on
        // (0,1,-4).
        GameObject screen = Level.Cube(9, 1, 9, "PushBoxs", "Enemy");
        GameObject second = Level.Cube(9, 1, 8, "PushBoxs", "Enemy");
        GameObject cannon = Level.Object("Cannon", new Vector3(0, 1, 0), "Cannon");
        cannon.AddComponent<CannonMove>();

        Level.Frames(40);
        Level.Near(new Vector3(0, 1, 0), cannon.transform.position);
        screen.transform.position = new Vector3(0, 1, -2);
        second.transform.position = new Vector3(0, 1, -3);   // two pieces between: no jump
        Level.Frames(40);
        Level.Near(new Vector3(0, 1, 0), cannon.transform.position);
        second.transform.position = new Vector3(9, 1, 8);
        Level.Frames(40);
        Level.Near(new Vector3(0, 1, -4), cannon.transform.position);
        Assert.False(soldier.activeSelf);
    }

    [Fact]
    public void ChangeTagUntagsAPieceMovedFiveLeft()
    {
        Level.New();
        GameObject piece = Level.Object("Piece", new Vector3(3, 1, 0), "Soldiers");
        piece.AddComponent<ChangeTag>();
        // After a first frame at x 3, a move to -1 (four left) keeps the Soldiers tag, and a move
        // to -2 (five left) turns it to Untagged. No Groups are needed here.
        Level.Frames(1);
        piece.transform.position = new Vector3(-1, 1, 0);
        Level.Frames(1);
        Assert.Equal("Soldiers", piece.tag);
        piece.transform.position = new Vector3(-2, 1, 0);
        Level.Frames(1);
        Assert.Equal("Untagged", piece.tag);
    }
}
