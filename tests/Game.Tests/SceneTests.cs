/*
 * Each test adds an exit, return or menu script, then either sends it trigger messages from
 * throwaway colliders or calls its button method. It reads the active scene's name after a frame.
 * An object tagged Box must leave the scene unchanged, while the Hero loads the exit's scene. The
 * return tests also depend on the static weizhi flags, which carry across a scene load, so each
 * case clears them first.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 9-11: level exits, returning to an earlier level, and the menu buttons.
public class SceneTests
{
    static string Scene => SceneManager.GetActiveScene().name;

    static void Enter(GameObject trigger, string tag)
    {
        // The collider object is named and tagged alike, and one frame runs before the scene is
        // read.
        trigger.SendMessage("OnTriggerEnter", Level.Collider(tag, tag));
        Level.Frames(1);
    }

    [Theory]
    [InlineData(typeof(die), "12")]
    [InlineData(typeof(die1), "11")]
    [InlineData(typeof(die2), "13")]
    [InlineData(typeof(die3), "14")]
    [InlineData(typeof(die4), "10")]
    [InlineData(typeof(die5new), "15")]
    [InlineData(typeof(die6new), "16")]
    [InlineData(typeof(die7new), "17")]
    [InlineData(typeof(dienew1), "10new")]
    [InlineData(typeof(wingo), "02")]
    [InlineData(typeof(wingo1), "0303")]
    [InlineData(typeof(wingo100), "100")]
    [InlineData(typeof(wingo101), "0301")]
    [InlineData(typeof(wingo102), "0302")]
    [InlineData(typeof(wingo103), "03new")]
    [InlineData(typeof(wingofinall), "100")]
    [InlineData(typeof(wingo03new), "04new")]
    [InlineData(typeof(wingo04new), "05boss")]
    [InlineData(typeof(backToL1), "01")]
    [InlineData(typeof(BackTo0301), "0301")]
    [InlineData(typeof(Backto0302), "0302")]
    public void HeroEnteringAnExitLoadsItsScene(Type exit, string scene)
    {
        Level.New();
        GameObject trigger = Level.Object("Exit", new Vector3(0, 1, 0));
        Level.Add(trigger, exit);
        Level.Frames(1);

        // Each exit stays in the test scene for a Box and loads its own scene for the Hero;
        // wingo100 and wingofinall both lead to 100.
        Enter(trigger, "Box");
        Assert.Equal("test", Scene);
        Enter(trigger, "Hero");
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void Die4GoesWhenABulletHitsItAndDie1SetsItsFlag()
    {
        Level.New();
        GameObject trigger = Level.Object("Exit", new Vector3(0, 1, 0), "Finish");
        trigger.AddComponent<die4>();
        Level.Frames(1);
        // With die4 on an object tagged Finish, a Bullet removes that object, so no Finish is
        // found, and no scene is loaded.
        Enter(trigger, "Bullet");
        Assert.Null(GameObject.FindWithTag("Finish"));
        Assert.Equal("test", Scene);

        Level.New();
        // The flag is cleared first because Level.New does not reset it; the hero entering die1
        // must leave it at 2.
        flag_scense.flag_1 = 0;
        trigger = Level.Object("Exit", new Vector3(0, 1, 0));
        trigger.AddComponent<die1>();
        Enter(trigger, "Hero");
        Assert.Equal(2, flag_scense.flag_1);
    }

    // Leaving through a return exit sets its flag; the scene it loads moves the object back once.
    [Theory]
    [InlineData(typeof(return03011), "02", typeof(return02), -23, 1, 22, true)]
    [InlineData(typeof(return03011), "02", typeof(returnbox1), 0, -1, 8, false)]
    [InlineData(typeof(return03021), "0301", typeof(return0301), -12, 15, -3, true)]
    [InlineData(typeof(return0303), "0302", typeof(return0302), -3, 16, 0, false)]
    public void ReturningPutsTheObjectAtTheReturnSpot(Type exit, string scene, Type returning, float x, float y, float z, bool clears)
    {
        // Level.New leaves the weizhi flags alone, so they are cleared by hand.
        weizhi.flag0301 = weizhi.flag0302 = weizhi.flag0303 = 0;
        Level.New();
        GameObject trigger = Level.Object("Exit", new Vector3(0, 1, 0));
        Level.Add(trigger, exit);
        Enter(trigger, "Hero");
        Assert.Equal(scene, Scene);

        GameObject obj = Level.Object("Hero", new Vector3(1, 1, 1));
        Level.Add(obj, returning);
        Level.Frames(1);
        // In the loaded scene, the object with the return script is moved once by (x,y,z); for
        // example, return02 takes (1,1,1) to (-22,2,23). Reloading that scene with a fresh object
        // shows whether the flag was used up: clearing scripts leave it at (1,1,1), and the others
        // move it again.
        Level.Near(new Vector3(1 + x, 1 + y, 1 + z), obj.transform.position);

        Level.New(scene);
        obj = Level.Object("Hero", new Vector3(1, 1, 1));
        Level.Add(obj, returning);
        Level.Frames(1);
        Level.Near(clears ? new Vector3(1, 1, 1) : new Vector3(1 + x, 1 + y, 1 + z), obj.transform.position);
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndQuitQuits()
    {
        Level.New();
        Level.Object("Start", new Vector3(0, 0, 0)).AddComponent<beginChanger>().Click();
        Level.Frames(1);
        Assert.Equal("01", Scene);

        Level.Object("Menu", new Vector3(0, 0, 0)).AddComponent<GameManager>().OnStartGame("0301");
        Level.Frames(1);
        Assert.Equal("0301", Scene);

        Level.Object("Menu", new Vector3(0, 0, 0)).AddComponent<GameManager2>().OnStartGame("05boss");
        Level.Frames(1);
        Assert.Equal("05boss", Scene);

        bool quit = false;
        Action onQuit = () => quit = true;
        // GameManager1 must quit within one frame of being added, with no call made to it. The
        // handler comes off Application.quitting before the assertion so it does not outlive this
        // test.
        Application.quitting += onQuit;
        Level.Object("Quit", new Vector3(0, 0, 0)).AddComponent<GameManager1>();
        Level.Frames(1);
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}
