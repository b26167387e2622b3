using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Pilot;

/// <summary>The device armaments (job B2, groups I to L) equipped by the lab's record and used in
/// the Exercise Field: what they launch, the orbs, the auras, each against the T00 dummies, and
/// the passives on the ship itself. Each group is flown again at level 2 where its classes scale
/// by level.</summary>
public class DeviceArmamentTests
{
    private static float Life(GameObject craft)
    {
        return craft ? craft.GetComponent<LifeManager>().GetLifeRate() : 0;
    }

    private static string Style(Session s, int slot)
    {
        return s.Screen.Single(e => e.Text.StartsWith(slot + " : ")).Style;
    }

    private static float Distance(GameObject t00)
    {
        return (t00.transform.position - Ship.position).magnitude;
    }

    // The nearest T00 not taken yet, which it takes.
    private static GameObject Take(List<GameObject> taken)
    {
        GameObject t00 = GameObject.FindGameObjectsWithTag("EnemyBody").Except(taken).OrderBy(Distance).First();
        taken.Add(t00);
        return t00;
    }

    // Turns the ship until the point lies at the bearing given (0 ahead, 180 behind) and brakes,
    // for a tenth of a second; the distance to the point once it lies there.
    private static float Face(Session s, Vector3 point, float bearing)
    {
        Vector3 d = Ship.InverseTransformPoint(point);
        float off = Mathf.DeltaAngle(bearing, Mathf.Atan2(d.x, d.y) * Mathf.Rad2Deg);
        float forward = Ship.InverseTransformDirection(Ship.GetComponent<Rigidbody>().velocity).y;
        s.Do("axis Turn " + Mathf.Clamp(off * 0.05f, -1, 1).ToString(CultureInfo.InvariantCulture)
            + "\naxis Thrust " + Mathf.Clamp(-forward * 0.2f, -1, 1).ToString(CultureInfo.InvariantCulture) + "\nwait 0.1");
        return Mathf.Abs(off) < 2 ? new Vector2(d.x, d.y).magnitude : float.PositiveInfinity;
    }

    // Closes on the T00 and waits with it at the bearing given until it comes within the
    // distance, then lets go of the controls.
    private static void Meet(Session s, GameObject t00, float distance, float bearing)
    {
        for (int n = 0; n < 300 && Steer(s, t00.transform.position, 0) > 80; n++) ;
        for (int n = 0; n < 100 && Face(s, t00.transform.position, bearing) > distance; n++) ;
        s.Do("axis Turn 0\naxis Thrust 0");
    }

    // Meets the T00 and fires the slot once; the share of its life the T00 lost in the seconds
    // given. The slot is marked while it reloads.
    private static float Shoot(Session s, GameObject t00, int slot, float distance, float bearing, float seconds)
    {
        s.Do("press Select" + slot);
        Meet(s, t00, distance, bearing);
        float before = Life(t00);
        s.Do("press Fire\nwait 0.1");
        Assert.Equal("Info1", Style(s, slot));
        s.Do("wait " + (seconds - 0.1f).ToString(CultureInfo.InvariantCulture));
        return before - Life(t00);
    }

    // Two bombs and the shock at one T00, the seed and the mine (dropped behind) at the next, a
    // dart at each of two more; the shares of life they took.
    private static float[] Strike(int level)
    {
        Session s = Equip(level, 84, 17, 31, 77, 87, 59);
        List<GameObject> taken = new List<GameObject>();
        GameObject t00 = Take(taken);
        float bombs = Shoot(s, t00, 1, 34, 0, 1);
        float shock = Shoot(s, t00, 2, 12, 0, 0.3f);
        t00 = Take(taken);
        float seed = Shoot(s, t00, 3, 52, 0, 1.4f);
        float mine = Shoot(s, t00, 4, 25, 180, 2);
        float flare = Shoot(s, Take(taken), 5, 30, 0, 1);
        float dart = Shoot(s, Take(taken), 6, 30, 0, 1.5f);
        Assert.DoesNotContain("Exception", s.Log);
        return new[] { bombs, shock, seed, mine, flare, dart };
    }

    [Fact]
    public void BombsAMineDartsAndTheSpherebusterWoundT00sAndWoundMoreAtAHigherLevel()
    {
        float[] one = Strike(1), two = Strike(2);
        for (int n = 0; n < one.Length; n++)
        {
            Assert.InRange(one[n], 0.02f, 0.5f);
            Assert.True(two[n] > one[n] * 1.5f);
        }
    }

    // Switches the orb of the slot on, rams the T00 with it and switches it off; the shares of life
    // the orb and the T00 lost, the ship losing none.
    private static float[] Ram(Session s, int slot, GameObject t00)
    {
        s.Do("press Select" + slot + "\npress Fire\nwait 0.1");
        Assert.Equal("Info1", Style(s, slot));
        GameObject orb = Object.FindObjectsOfType(typeof(LifeManager)).Select(l => ((Component)l).gameObject).Single(o => o.layer == 12);
        float before = Life(t00);
        for (int n = 0; n < 300 && Life(orb) == 1; n++)
            Steer(s, t00.transform.position, 0);
        s.Do("wait 0.3");
        float[] lost = { 1 - Life(orb), before - Life(t00) };
        Assert.Equal(1, Life(Ship.gameObject));
        s.Do("press Fire\nwait 0.1");
        Assert.Equal("Info0", Style(s, slot));
        Assert.False(orb);
        return lost;
    }

    private static float[] Shield(int level)
    {
        Session s = Equip(level, 21, 63);
        List<GameObject> taken = new List<GameObject>();
        float[] lost = Ram(s, 1, Take(taken)).Concat(Ram(s, 2, Take(taken))).ToArray();
        Assert.DoesNotContain("Exception", s.Log);
        return lost;
    }

    [Fact]
    public void OrbsTakeTheRamsOfT00sForTheShipTheArmourorbStingsThemAndBothHoldMoreAtAHigherLevel()
    {
        float[] one = Shield(1), two = Shield(2);
        Assert.InRange(one[0], 0.05f, 0.9f);
        Assert.True(two[0] < one[0] * 0.7f);
        Assert.InRange(one[1], 0.05f, 0.5f);
        Assert.True(two[1] > one[1] * 1.2f);
        Assert.InRange(one[2], 0.05f, 0.9f);
        Assert.True(two[2] < one[2] * 0.7f);
    }

    // Switches the aura of the slot on for the seconds given and off again; the most the measure
    // gave the while. The slot is marked while it is on.
    private static float Aura(Session s, int slot, float seconds, System.Func<float> measure)
    {
        s.Do("press Select" + slot + "\npress Fire\nwait 0.02");
        Assert.Equal("Info1", Style(s, slot));
        float most = measure();
        for (float t = 0; t < seconds; t += 0.02f)
        {
            s.Do("wait 0.02");
            most = Mathf.Max(most, measure());
        }
        s.Do("press Fire\nwait 0.02");
        Assert.Equal("Info0", Style(s, slot));
        return most;
    }

    // Meets a T00 and burns it with Pitfall and Darkfield in turn; the shares of its life each
    // took.
    private static float[] Burn(Session s, GameObject t00, int pitfall, int darkfield)
    {
        Meet(s, t00, 5, 0);
        float life = Life(t00);
        float pit = Aura(s, pitfall, 0.5f, () => life - Life(t00));
        life = Life(t00);
        return new[] { pit, Aura(s, darkfield, 0.5f, () => life - Life(t00)) };
    }

    [Fact]
    public void AurasDragSpinPushPullAndBurnAT00AndTheNetStartedFromSlotTenBringsADroppedWreckBack()
    {
        Session s = Equip(1, 60, 9, 85, 16, 41, 54, 70, 88, 95, 94);
        Assert.True(s.Shows("Start Wreckagenet"));
        WreckCatcherP hold = Ship.GetComponent<WreckCatcherP>();
        hold.PickupWreck(26);
        s.Do("wait 0.1\nclick 0\nwait 1");
        GameObject wreck = GameObject.FindWithTag("WreckBody");
        Assert.Equal(0, hold.GetWreckCount());
        Assert.True(Until(s, 5, () => !wreck));
        Assert.Equal(26, hold.GetWreckId(0));

        // The T00 presses on the ship, which it could only turn at 1 a second.
        GameObject t00 = Take(new List<GameObject>());
        Rigidbody body = t00.GetComponent<Rigidbody>();
        Meet(s, t00, 5, 0);
        Assert.Equal(5.5f, Aura(s, 9, 0.1f, () => body.drag));
        Assert.Equal(0.5f, body.drag);
        Assert.InRange(Aura(s, 5, 0.5f, () => Mathf.Abs(body.angularVelocity.z)), 2, 7);
        Assert.InRange(Aura(s, 3, 0.5f, () => Distance(t00)), 5, 15);
        Vector3 drift = body.velocity;
        Assert.InRange(Aura(s, 1, 0.3f, () => Vector3.Dot(body.velocity - drift, (Ship.position - t00.transform.position).normalized)), 4, 20);
        Meet(s, t00, 5, 0);
        Assert.InRange(Aura(s, 2, 0.5f, () => Vector3.Cross(body.velocity, (t00.transform.position - Ship.position).normalized).magnitude), 5, 40);
        Meet(s, t00, 5, 0);
        Assert.InRange(Aura(s, 8, 2, () => Distance(t00)), 8, 30);
        Assert.InRange(Aura(s, 4, 1.5f, () => Distance(t00)), 20, 60);
        float[] one = Burn(s, t00, 6, 7);
        Assert.DoesNotContain("Exception", s.Log);

        float[] two = Burn(Equip(2, 54, 70), Take(new List<GameObject>()), 1, 2);
        for (int n = 0; n < 2; n++)
        {
            Assert.InRange(one[n], 0.03f, 0.3f);
            Assert.True(two[n] > one[n] * 1.5f);
        }
    }

    // A hit of 20 on the ship's hull, as an armed enemy's shot would land it (the T00s carry
    // none); the share of life it took.
    private static float Hit()
    {
        float before = Life(Ship.gameObject);
        Ship.GetComponentsInChildren<DamageDetector>()[0].HitRadius(new Vector3(20, 0, 0), 0, false);
        return before - Life(Ship.gameObject);
    }

    private static float Repaired(Session s)
    {
        float before = Life(Ship.gameObject);
        s.Do("wait 1");
        return Life(Ship.gameObject) - before;
    }

    // Switches on the passives that grow with the level: the share of a hit the absorber lets
    // through, the life a second of quick repair adds to the ship's own, and the luck the shift
    // adds once the ship next counts its luck.
    private static float[] Grown(Session s, int absorb, int repair, int shift)
    {
        float hit = Hit();
        s.Do("press Select" + absorb + "\npress Fire\nwait 0.1");
        Assert.Equal("Info1", Style(s, absorb));
        float let = Hit() / hit;
        float own = Repaired(s);
        s.Do("press Select" + repair + "\npress Fire");
        float quick = Repaired(s) - own;
        LuckManager luck = Ship.GetComponent<LuckManager>();
        s.Do("wait 1");
        int before = luck.RefLuckLevel();
        s.Do("press Select" + shift + "\npress Fire");
        Until(s, 31, () => luck.RefLuckLevel() != before);
        Assert.DoesNotContain("Exception", s.Log);
        return new[] { let, quick, luck.RefLuckLevel() - before };
    }

    [Fact]
    public void PassivesDragAndHoldTheShipHideItFromT00sAbsorbHitsRepairItAndAddLuckByLevel()
    {
        Session s = Equip(1, 55, 53, 19, 15, 14, 46, 7);
        Rigidbody ship = Ship.GetComponent<Rigidbody>();
        Assert.Equal(5, Aura(s, 1, 0.1f, () => ship.drag));
        Assert.Equal(0.5f, ship.drag);

        s.Do("press Select2\npress Fire\naxis Thrust 1\nwait 0.2");
        Assert.Equal(0.5f, ship.drag);
        s.Do("axis Thrust 0\nwait 0.1");
        Assert.Equal(5, ship.drag);
        s.Do("press Fire\nwait 0.1");
        Assert.Equal("Info0", Style(s, 2));

        Vector3 spot = Ship.position;
        s.Do("press Select3\npress Fire\naxis Thrust 1\nwait 1");
        Assert.InRange((Ship.position - spot).magnitude, 0.5f, 5);
        s.Do("axis Thrust 0\npress Fire\nwait 0.1");
        Assert.Equal("Info0", Style(s, 3));

        // The radar of a T00 200 away loses the ship while it is coated.
        GameObject t00 = Take(new List<GameObject>());
        EnemySentry sentry = t00.GetComponent<EnemySentry>();
        for (int n = 0; n < 300 && Steer(s, t00.transform.position, 0) > 200; n++) ;
        s.Do("axis Thrust 0\nwait 1");
        Assert.InRange(sentry.GetDistance(), 150, 250);
        s.Do("press Select4\npress Fire");
        Assert.True(Until(s, 1.5f, () => float.IsInfinity(sentry.GetDistance())));
        s.Do("press Fire");
        Assert.True(Until(s, 1.5f, () => sentry.GetDistance() < 250));

        float[] one = Grown(s, 5, 6, 7), two = Grown(Equip(2, 14, 46, 7), 1, 2, 3);
        Assert.Equal(new[] { 1 / 2f, 0.01f, 1 }, one, new Near());
        Assert.Equal(new[] { 1 / 3f, 0.02f, 2 }, two, new Near());
    }

    private class Near : IEqualityComparer<float>
    {
        public bool Equals(float x, float y) => Mathf.Abs(x - y) < 0.001f;
        public int GetHashCode(float f) => 0;
    }
}
