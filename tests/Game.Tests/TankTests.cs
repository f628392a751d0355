/*
 * Tests drive the tank-game scripts (shooting and ammo pickup, two kinds of monster patrol, the
 * follow camera, the boss bonuses and Tes collision output) through a scripted level. Each test
 * starts with Level.New(), builds plain objects, attaches the script under test, advances frames
 * or sends trigger and collision messages, then checks transforms, UI text or the static Global
 * counters.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 12-16: tank shooting, patrolling monsters, the follow camera, boss bonuses and the collision log.
public class TankTests
{
    [Fact]
    public void SpaceFiresABulletAndCountsAmmoDown()
    {
        Level.New();
        // Two rounds let the count be seen at 2, 1 and 0, and let a third press be refused.
        Global.BulletNum = 2;
        GameObject prefabs = Level.Object("Prefabs", new Vector3(0, 0, 0));
        prefabs.SetActive(false);
        GameObject bullet = Level.Object("Bullet", new Vector3(0, 0, 0), "Bullet");
        bullet.AddComponent<Rigidbody>();
        bullet.transform.SetParent(prefabs.transform);
        GameObject effect = Level.Object("Effect", new Vector3(0, 0, 0), "Effect");
        effect.transform.SetParent(prefabs.transform);
        GameObject barrel = Level.Object("Barrel", new Vector3(0, 1, 1));
        // A 90° turn about y points the barrel's forward at +x, so the velocity expected below
        // means speed 10 along the barrel.
        barrel.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        Text ammo = Level.Object("Ammo", new Vector3(0, 0, 0)).AddComponent<Text>();
        sendBullet gun = Level.Object("Tank", new Vector3(0, 0, 0)).AddComponent<sendBullet>();
        gun.bullet = bullet;
        gun.effect = effect;
        gun.trans = barrel.transform;
        gun.text = ammo;
        Level.Frames(1);
        Assert.Equal("2", ammo.text);

        Level.Tap(KeyCode.Space, 1);
        GameObject shot = GameObject.FindWithTag("Bullet");
        Assert.Equal("Bullet(Clone)", shot.name);
        Level.Near(new Vector3(0, 1, 1), shot.transform.position);
        Level.Near(new Vector3(10, 0, 0), shot.GetComponent<Rigidbody>().velocity);
        Assert.NotNull(GameObject.FindWithTag("Effect"));
        Assert.Equal("1", ammo.text);

        // This press comes too soon after the first, so the count staying at 1 shows a cooldown
        // between shots.
        Level.Tap(KeyCode.Space, 1);   // within fireTime
        Assert.Equal("1", ammo.text);
        // Twenty frames are enough for the cooldown to pass, so the next press counts.
        Level.Frames(20);
        Level.Tap(KeyCode.Space, 1);
        Assert.Equal("0", ammo.text);
        Level.Frames(20);
        Level.Tap(KeyCode.Space, 1);   // no ammo left
        // With no ammo the press leaves the count at 0 rather than going negative.
        Assert.Equal(0, Global.BulletNum);

        GameObject pickup = Level.Object("Ammo box", new Vector3(3, 0, 0));
        pickup.AddComponent<AddBullet>();
        // A Hero-tagged trigger takes the count from 0 to 10 and deactivates the pickup.
        pickup.SendMessage("OnTriggerEnter", Level.Collider("Hero", "Hero"));
        Assert.Equal(10, Global.BulletNum);
        Assert.False(pickup.activeSelf);
    }

    [Fact]
    public void MonstersPatrolBetweenTheirEnds()
    {
        Level.New();
        GameObject turning = Level.Object("Monster", new Vector3(5, 0, 5));
        turning.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        MonsterMove monster = turning.AddComponent<MonsterMove>();
        GameObject sliding = Level.Object("Monster", new Vector3(-5, 0, 5));
        MMovenoturn slider = sliding.AddComponent<MMovenoturn>();
        // Both start away from the origin, but the bounds below require them to stay on the
        // segment from the origin to finalPos at y = 0, z = 0.
        monster.finalPos = slider.finalPos = new Vector3(2, 0, 0);
        Level.Frames(1);

        float last = turning.transform.position.x, low = last, high = last;
        for (int i = 0; i < 600; i++)
        {
            Level.Frames(1);
            foreach (GameObject m in new[] { turning, sliding })
            {
                Vector3 p = m.transform.position;
                Assert.True(p.x > -0.02f && p.x < 2.02f && p.y == 0 && p.z == 0, $"monster at {p}");
            }
            float x = turning.transform.position.x;
            // Steps of 0.015 or less are skipped, so only real moves are checked: movement along x
            // must share the sign of forward.x.
            if (Mathf.Abs(x - last) > 0.015f) Assert.True((x - last) * turning.transform.forward.x > 0, "MonsterMove faces its way");
            low = Mathf.Abs(x) < Mathf.Abs(low) ? x : low;
            high = x > high ? x : high;
            last = x;
            // MMovenoturn keeps facing +z while it slides.
            Level.Near(new Vector3(0, 0, 1), sliding.transform.forward);
        }
        Assert.True(low < 0.02f && high > 1.98f);
    }

    [Fact]
    public void CameraFollowsAndOrbitsTheHeroWhileLeftAltIsHeld()
    {
        Level.New();
        GameObject hero = Level.Object("Hero", new Vector3(0, 1, 0), "Hero");
        GameObject camera = Level.Object("Camera", new Vector3(0, 9, -3));
        camera.transform.rotation = Quaternion.AngleAxis(70, new Vector3(1, 0, 0));
        // offset is the camera's start minus the hero's, (0,9,-3) - (0,1,0) = (0,8,-3), and look
        // is the camera's first forward.
        Vector3 offset = new Vector3(0, 8, -3), look = camera.transform.forward;
        camera.AddComponent<CameraFollowHero>();
        // Setting the mouse before the first frame gives a starting point for later mouse
        // movement.
        Input.mousePosition = new Vector3(100, 0, 0);
        Level.Frames(1);

        hero.transform.position = new Vector3(2, 1, 3);
        Level.Frames(1);
        // The hero moved to (2,1,3) without Alt, so the camera must sit at (2,9,0) with the same
        // offset.
        Level.Near(hero.transform.position + offset, camera.transform.position);

        Engine.Press(KeyCode.LeftAlt);
        for (int i = 0; i < 10; i++)
        {
            // Ten steps of 8 pixels, 80 in all, must give a -10° yaw around the hero for both
            // position and view.
            Input.mousePosition += new Vector3(8, 0, 0);
            Level.Frames(1);
        }
        Quaternion turn = Quaternion.AngleAxis(-10, Vector3.up);
        Level.Near(hero.transform.position + turn * offset, camera.transform.position);
        Level.Near(turn * look, camera.transform.forward);

        Engine.Release(KeyCode.LeftAlt);
        Level.Frames(1);
        // After release the camera returns to the unturned offset and view.
        Level.Near(hero.transform.position + offset, camera.transform.position);
        Level.Near(look, camera.transform.forward);
    }

    [Fact]
    public void BothBonusesSetTheBossLifeTo100()
    {
        Level.New();
        GameObject first = Level.Object("Bonus", new Vector3(0, 0, 0));
        first.AddComponent<Bonus>();
        GameObject second = Level.Object("Bonus", new Vector3(1, 0, 0));
        second.AddComponent<Bonu1>();
        Collider hero = Level.Collider("Hero", "Hero");

        // A collider not tagged Hero leaves the bonus active.
        second.SendMessage("OnTriggerEnter", Level.Collider("Bullet"));
        Assert.True(second.activeSelf);
        second.SendMessage("OnTriggerEnter", hero);
        Assert.False(second.activeSelf);
        // Bonu1 leaves the boss life at 200, and Bonus then leaves it at 100.
        Assert.Equal(200, Global.BossLife);
        first.SendMessage("OnTriggerEnter", hero);
        Assert.False(first.activeSelf);
        Assert.Equal(100, Global.BossLife);
    }

    [Fact]
    public void TesLogsStayForTheHeroOnly()
    {
        Level.New();
        GameObject cube = Level.Object("Cube", new Vector3(0, 0, 0));
        cube.AddComponent<Tes>();
        // The old writer is kept so the finally block can restore it and output after this test
        // leaves the StringWriter.
        TextWriter console = System.Console.Out;
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        try
        {
            // A collision with an object not tagged Hero writes nothing.
            cube.SendMessage("OnCollisionStay", new Collision(Level.Object("Box", new Vector3(1, 0, 0))));
            Assert.Equal("", log.ToString());
            cube.SendMessage("OnCollisionStay", new Collision(Level.Object("Hero", new Vector3(0, 1, 0), "Hero")));
            // Trim lets the check ignore a trailing line break.
            Assert.Equal("Stay", log.ToString().Trim());
        }
        finally
        {
            System.Console.SetOut(console);
        }
    }
}
