using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Pilot;

/// <summary>The beam armaments (job B2, groups A to E) equipped by the lab's record and fired in
/// the Exercise Field at its T00 dummies.</summary>
public class BeamArmamentTests
{
    // Slot 1 as the lab leaves it: the Powerbeam and the ids given unlocked in that order, equipped
    // in slots 1.. alike, each at the level given.
    private static Session Equip(int level, params int[] ids)
    {
        string unlocked = string.Join(" ", new[] { 26 }.Concat(ids).Concat(Enumerable.Repeat(0, 99 - ids.Length)));
        var prefs = new List<(string, string)> { ("01A00", unlocked), ("01B00", string.Join(" ", Enumerable.Range(1, ids.Length))) };
        prefs.AddRange(ids.Select(id => ("04A" + id.ToString("D2"), level + " 0 " + level)));
        return Sortie(0, prefs.ToArray());
    }

    // Flies toward the nearest T00 above half life, brakes and waits facing it until it has come
    // within the distance given.
    private static GameObject Closing(Session s, float distance)
    {
        GameObject t00 = GameObject.FindGameObjectsWithTag("EnemyBody").Where(e => Life(e) > 0.5f).OrderBy(e => Far(e)).First();
        for (int n = 0; n < 600 && Steer(s, t00.transform.position, distance + 40) > distance + 40; n++) ;
        for (int n = 0; n < 100 && Ship.GetComponent<Rigidbody>().velocity.magnitude > 3; n++)
            Steer(s, t00.transform.position, Far(t00) + 20);
        for (int n = 0; n < 100 && Steer(s, t00.transform.position, Far(t00) + 5) > distance; n++) ;
        return t00;
    }

    private static float Far(GameObject t00)
    {
        return (t00.transform.position - Ship.position).magnitude;
    }

    private static float Life(GameObject t00)
    {
        return t00 ? t00.GetComponent<LifeManager>().GetLifeRate() : 0;
    }

    // Gives the command, then keeps at the T00 for the seconds given; the share of life it lost.
    private static float Fight(Session s, GameObject t00, string command, float seconds)
    {
        float before = Life(t00);
        s.Do(command);
        for (float t = 0; t < seconds && t00; t += 0.1f)
            Steer(s, t00.transform.position, 20);
        return before - Life(t00);
    }

    private static string Style(Session s, int slot)
    {
        return s.Screen.Single(e => e.Text.StartsWith(slot + " : ")).Style;
    }

    // Each id in its slot against a T00 come within 20, held, charged for half a second, or
    // switched on and off again: the share of life it took from its first hit to half a second on.
    private static float[] Strengths(int level, int[] ids)
    {
        Session s = Equip(level, ids);
        float[] taken = new float[ids.Length];
        for (int n = 0; n < ids.Length; n++)
        {
            s.Do("press Select" + (n + 1));
            GameObject t00 = Closing(s, 20);
            float life = Life(t00);
            s.Do(ids[n] == 1 ? "hold Fire\nwait 0.5\nrelease Fire" : "hold Fire");
            for (int k = 0; k < 50 && Life(t00) >= life; k++)
                Steer(s, t00.transform.position, ids[n] == 47 ? 0 : 20);
            Fight(s, t00, "", 0.5f);
            taken[n] = life - Life(t00);
            s.Do(ids[n] == 47 || ids[n] == 35 ? "release Fire\npress Fire" : "release Fire");
        }
        return taken;
    }

    [Fact]
    public void TheMeasurebeamGaugesHowFarAT00IsAndHeldBeamsWearOneDownWhileMarked()
    {
        Session s = Equip(1, 65, 66, 32, 22, 72);
        s.Do("press Select1");
        GameObject t00 = Closing(s, 20);
        Assert.True(Fight(s, t00, "hold Fire", 0.5f) <= 0);
        Transform gauge = Ship.GetComponentsInChildren<ArmMeasurebeamAction>()[0].transform;
        float surface = (t00.transform.position - gauge.position).magnitude - 2;
        Assert.InRange(gauge.GetComponent<LineRenderer>().GetPosition(1).y, surface - 1, surface + 0.2f);
        Assert.Equal("Info1", Style(s, 1));
        s.Do("release Fire");

        for (int slot = 2; slot <= 5; slot++)
        {
            s.Do("press Select" + slot);
            Assert.InRange(Fight(s, Closing(s, 20), "hold Fire", 0.5f), 0.05f, 1);
            Assert.Equal("Info1", Style(s, slot));
            s.Do("release Fire\nwait 0.1");
            Assert.Equal("Info0", Style(s, slot));
        }
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void TheCatchbeamDragsAndWearsTheT00ItHoldsAndTheTractorbeamPullsOneInFasterThanItFlies()
    {
        Session s = Equip(1, 38, 86);
        s.Do("press Select1");
        GameObject t00 = Closing(s, 20);
        Assert.InRange(Fight(s, t00, "hold Fire", 0.5f), 0.05f, 1);
        Assert.Equal(2.5f, t00.GetComponent<Rigidbody>().drag);
        s.Do("release Fire\nwait 0.1");
        Assert.Equal(0.5f, t00.GetComponent<Rigidbody>().drag);

        s.Do("press Select2");
        t00 = Closing(s, 40);
        float speed = 0;
        s.Do("hold Fire");
        for (int n = 0; n < 20; n++)
        {
            Steer(s, t00.transform.position, 15);
            speed = Mathf.Max(speed, Vector3.Dot(t00.GetComponent<Rigidbody>().velocity, (Ship.position - t00.transform.position).normalized));
        }
        Assert.Equal("Info1", Style(s, 2));
        Assert.InRange(speed, 12, 40);
    }

    [Fact]
    public void TheChargedbeamFiresOnReleaseWithThePowerOfItsChargeAndStaysMarkedWhileItCools()
    {
        Session s = Equip(1, 1);
        s.Do("press Select1");
        GameObject t00 = Closing(s, 20);
        float tap = Fight(s, t00, "hold Fire\nwait 0.2\nrelease Fire", 0.3f);
        s.Do("wait 0.1");
        Assert.Equal("Info0", Style(s, 1));
        Assert.True(Fight(s, t00, "hold Fire", 1) <= 0);
        Assert.Equal("Info1", Style(s, 1));
        float full = Fight(s, t00, "release Fire", 0.3f);
        Assert.Equal("Info1", Style(s, 1));
        s.Do("wait 1");
        Assert.Equal("Info0", Style(s, 1));
        Assert.InRange(tap, 0.1f, 0.3f);
        Assert.InRange(full, tap * 3, 1);
    }

    [Fact]
    public void TheHorriblebeamEndsItsPulseWithItsSoundAndTheWhiskerbeamSwitchedOnBurnsAT00AtTheNose()
    {
        Session s = Equip(1, 74, 47);
        s.Do("press Select1");
        Assert.InRange(Fight(s, Closing(s, 20), "hold Fire", 0.5f), 0.05f, 1);
        s.Do("release Fire\nwait 0.1");
        Assert.Equal("Info0", Style(s, 1));
        LineRenderer[] beams = Ship.GetComponentsInChildren<ArmHorriblebeamAction>()[0].GetComponentsInChildren<LineRenderer>();
        Assert.Equal(3, beams.Count(b => b.enabled));
        s.Do("wait 1");
        Assert.Equal(0, beams.Count(b => b.enabled));

        s.Do("press Select2\npress Fire\nwait 0.1");
        Assert.Equal("Info1", Style(s, 2));
        GameObject t00 = Closing(s, 20);
        for (int n = 0; n < 100 && Life(t00) > 0.8f; n++)
            Steer(s, t00.transform.position, 0);
        Assert.True(Life(t00) < 0.8f);
        s.Do("press Fire\nwait 0.1");
        Assert.Equal("Info0", Style(s, 2));
    }

    [Fact]
    public void TheThunderboltSwitchedOnStrikesAT00InRangeAndKnocksItAway()
    {
        Session s = Equip(1, 35);
        s.Do("press Select1");
        GameObject t00 = Closing(s, 15);
        Rigidbody body = t00.GetComponent<Rigidbody>();
        Vector3 before = body.velocity;
        float life = Life(t00);
        s.Do("press Fire\nwait 0.1");
        Assert.Equal("Info1", Style(s, 1));
        Assert.InRange(life - Life(t00), 0.3f, 0.4f);
        Assert.True(Vector3.Dot(body.velocity - before, (t00.transform.position - Ship.position).normalized) > 5);
        s.Do("press Fire\nwait 0.1");
        Assert.Equal("Info0", Style(s, 1));
    }

    [Fact]
    public void AHigherLevelInTheLabsRecordMakesEachBeamThatScalesStronger()
    {
        int[] ids = { 66, 32, 22, 72, 38, 1, 74, 47, 35 };
        float[] low = Strengths(0, ids), high = Strengths(3, ids);
        for (int n = 0; n < ids.Length; n++)
            Assert.True(low[n] > 0 && high[n] > 2 * low[n], ids[n] + ": " + low[n] + " / " + high[n]);
    }
}
