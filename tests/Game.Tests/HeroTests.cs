using System;
using UnityEngine;
using Xunit;

// Job 1: the hero walks the grid.
public class HeroTests
{
    public static TheoryData<Type> Controllers => new TheoryData<Type>
    {
        typeof(HeroMoveTemp), typeof(HeroMoveTemp2), typeof(G31HeroMove),
        typeof(G32HeroMoveTemp), typeof(G33HeroMove), typeof(G3NewHeroMoveTemp)
    };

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
        Level.Floor(-2, 1, 0, 2);
        Level.Cube(0, 0, -1, tag: "UnWalkableBox");
        Level.Cube(0, 1, 2);
        Transform hero = Walker(controller).transform;

        Level.Tap(KeyCode.W);
        Level.Near(new Vector3(-1, 1, 0), hero.position);
        Vector3 facingW = hero.forward;
        Level.Tap(KeyCode.S);
        Level.Near(new Vector3(0, 1, 0), hero.position);
        Level.Near(-facingW, hero.forward);
        Level.Tap(KeyCode.A);   // an UnWalkableBox underfoot
        Level.Near(new Vector3(0, 1, 0), hero.position);
        Level.Tap(KeyCode.D);
        Level.Near(new Vector3(0, 1, 1), hero.position);
        Level.Tap(KeyCode.D);   // a box in the way
        Level.Near(new Vector3(0, 1, 1), hero.position);
    }
}
