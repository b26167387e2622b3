using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Pilot;

/// <summary>The particle armaments in battle (job B2): streams, bursts and repeaters, each unlocked,
/// equipped and levelled as the lab leaves them, selected with its key and worked with Fire at the
/// T00s of the Exercise Field.</summary>
public class ShotArmamentTests
{
    private enum Kind { Hold, Shot, Toggle }

    private static string Style(Session s, int slot)
    {
        return s.Screen.Single(e => e.Text.StartsWith(slot + " : ")).Style;
    }

    // Flies at the nearest T00 and, once within the range, keeps it at the bearing (degrees to the
    // left of the nose): backing off when it is ahead closer than 8, or when it is behind, flying
    // on while it is 5 within the range. Meanwhile it works the slot's armament: a held trigger, a
    // press whenever the shot is ready, or a toggle pressed on and at the end off; the slot must be
    // marked active while it works. Ends when it is done with the T00 (by default when the T00 has
    // lost a tenth of its life or is gone) or the time is up, and gives whether it was done; then
    // waits for the last particles to go.
    private static bool Attack(Session s, int slot, Kind kind, float bearing = 0, float range = 15, Func<GameObject, bool> done = null)
    {
        s.Do("press Select" + slot + "\nwait 0.1");
        GameObject t00 = Nearest("EnemyBody");
        LifeManager life = t00.GetComponent<LifeManager>();
        float start = life.GetLifeRate();
        done = done ?? (t => life.GetLifeRate() < start - 0.1f);
        bool close = false;
        for (int n = 0; n < 150 && t00 && !done(t00); n++)
        {
            Vector3 d = Ship.InverseTransformPoint(t00.transform.position);
            float distance = new Vector2(d.x, d.y).magnitude;
            close |= distance < range;
            float left = Mathf.Atan2(-d.x, d.y) * Mathf.Rad2Deg - (close ? bearing : 0);
            string fire = !close ? "" : kind == Kind.Hold ? "hold Fire\n" : kind == Kind.Shot || Style(s, slot) == "Info0" ? "press Fire\n" : "";
            float thrust = !close ? 1 : bearing == 180 ? (distance < range - 5 ? 0.5f : 0) : distance < 8 ? -0.5f : 0;
            s.Do(fire + "axis Turn " + Mathf.Clamp(-Mathf.DeltaAngle(0, left) * 0.05f, -1, 1).ToString(CultureInfo.InvariantCulture) + "\naxis Thrust " + thrust.ToString(CultureInfo.InvariantCulture) + "\nwait 0.1");
            Assert.True(!close || kind == Kind.Shot || Style(s, slot) == "Info1");
        }
        bool did = !t00 || done(t00);
        s.Do((kind == Kind.Hold ? "release Fire" : kind == Kind.Toggle ? "press Fire" : "") + "\naxis Turn 0\naxis Thrust 0\nwait 0.1");
        Assert.True(kind == Kind.Shot || Style(s, slot) == "Info0");
        s.Do("wait 3");
        return did;
    }

    [Fact]
    public void EachStreamDamagesAT00AndIsMarkedWhileItRuns()
    {
        Session s = Equip(1, 30, 81, 3, 93, 99, 29, 10);
        Assert.True(Attack(s, 1, Kind.Hold));
        // Firewing streams out to the sides, Itchycoma trails behind a ship flying on, and the
        // Hotflail's head swings round at about 30.
        Assert.True(Attack(s, 2, Kind.Hold, 90));
        Assert.True(Attack(s, 3, Kind.Toggle));
        Assert.True(Attack(s, 4, Kind.Toggle));
        Assert.True(Attack(s, 5, Kind.Toggle));
        Assert.True(Attack(s, 6, Kind.Toggle, 180, 20));
        Assert.True(Attack(s, 7, Kind.Toggle, 180, 32));
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void TheArmedBalsamshotBurstsWhenTheShipRamsAT00AndEachBurstDamagesOne()
    {
        Session s = Equip(1, 2, 58, 52, 43, 33, 67, 12, 73, 61, 89);
        Assert.True(s.Shows("Start Balsamshot_1"));
        // The T00 straight ahead, the way to which runs clear of the targets; the ship brakes
        // once within 40 of it and rams it from there, short and straight.
        GameObject t00 = GameObject.FindGameObjectsWithTag("EnemyBody").OrderBy(e => (e.transform.position - new Vector3(0, 320, 0)).magnitude).First();
        LifeManager life = t00.GetComponent<LifeManager>();
        ParticleEmitter[] bursts = Ship.GetComponentsInChildren<BalsamshotDamage>().Select(d => d.GetComponent<ParticleEmitter>()).ToArray();
        Rigidbody ship = Ship.GetComponent<Rigidbody>();
        for (int n = 0; n < 300 && Steer(s, t00.transform.position, 40) > 40; n++) ;
        for (int n = 0; n < 100 && ship.velocity.magnitude > 3; n++)
            Steer(s, t00.transform.position, (t00.transform.position - Ship.position).magnitude + 20);
        for (int n = 0; n < 150 && !bursts.Any(e => e.particleCount > 0); n++)
            Steer(s, t00.transform.position, 0);
        s.Do("wait 0.3");
        // More than the ram alone takes.
        Assert.InRange(life.GetLifeRate(), 0, 0.7f);

        for (int slot = 1; slot <= 9; slot++)
            Assert.True(Attack(s, slot, Kind.Shot));
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void EachRepeaterDamagesAT00OrKicksItAway()
    {
        Session s = Equip(1, 80, 98, 48, 40);
        Assert.True(Attack(s, 1, Kind.Hold));
        Assert.True(Attack(s, 2, Kind.Hold, done: t => Vector3.Dot(t.GetComponent<Rigidbody>().velocity, (t.transform.position - Ship.position).normalized) > 10));
        Assert.True(Attack(s, 3, Kind.Hold));
        Assert.True(Attack(s, 4, Kind.Hold));
        Assert.DoesNotContain("Exception", s.Log);
    }

    // What one press (a tenth of a second's hold) of each takes from a T00 12 ahead.
    private static float[] Losses(int level, int[] ids)
    {
        Session s = Equip(level, ids);
        float[] losses = new float[ids.Length];
        for (int slot = 1; slot <= ids.Length; slot++)
        {
            s.Do("press Select" + slot + "\nwait 3");
            GameObject t00 = Nearest("EnemyBody");
            LifeManager life = t00.GetComponent<LifeManager>();
            for (int n = 0; n < 300 && (Steer(s, t00.transform.position, 12) > 12 || Mathf.Abs(Ship.InverseTransformPoint(t00.transform.position).x) > 1); n++)
                ;
            float start = life.GetLifeRate();
            s.Do("axis Turn 0\naxis Thrust 0\nhold Fire\nwait 0.1\nrelease Fire\nwait 0.6");
            losses[slot - 1] = t00 ? start - life.GetLifeRate() : 1;
        }
        return losses;
    }

    [Fact]
    public void AHigherLevelMakesAStreamABurstAndARepeaterStronger()
    {
        int[] ids = { 30, 52, 12, 48 };
        float[] weak = Losses(1, ids), strong = Losses(3, ids);
        for (int n = 0; n < ids.Length; n++)
            Assert.True(strong[n] > weak[n] * 1.5f, ids[n] + ": " + weak[n] + " -> " + strong[n]);
    }
}
