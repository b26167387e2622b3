using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Pilot;

/// <summary>The beam armaments (job B2, groups A to E) equipped by the lab's record and fired in
/// the Exercise Field at its T00 dummies.</summary>
public class BeamArmamentTests
{
    // Flies toward the nearest T00 above half life, brakes and holds it at the distance given.
    private static GameObject Closing(Session s, float distance)
    {
        GameObject t00 = GameObject.FindGameObjectsWithTag("EnemyBody").Where(e => Life(e) > 0.5f).OrderBy(e => Far(e)).First();
        for (int n = 0; n < 600 && Steer(s, t00.transform.position, distance + 40) > distance + 40; n++) ;
        for (int n = 0; n < 100 && Ship.GetComponent<Rigidbody>().velocity.magnitude > 3; n++)
            Steer(s, t00.transform.position, Far(t00) + 20);
        Hold(s, t00, distance);
        return t00;
    }

    // Keeps at the T00 until it lies dead ahead within the distance and 10 less with no other T00
    // in the way, then lets go of the controls.
    private static void Hold(Session s, GameObject t00, float distance)
    {
        for (int n = 0; n < 100 && !Ahead(t00, distance); n++)
            Keep(s, t00, distance);
        s.Do("axis Turn 0\naxis Thrust 0");
    }

    // Steers at the T00 for a tenth of a second, closing in beyond the range and backing off at
    // full reverse within 10 less, which outruns a T00 that chases the ship.
    private static void Keep(Session s, GameObject t00, float range)
    {
        Vector3 d = Ship.InverseTransformPoint(t00.transform.position);
        float distance = new Vector2(d.x, d.y).magnitude;
        string turn = Mathf.Clamp(Mathf.Atan2(d.x, d.y) * Mathf.Rad2Deg * 0.05f, -1, 1).ToString(CultureInfo.InvariantCulture);
        s.Do("axis Turn " + turn + "\naxis Thrust " + (distance > range ? "1" : distance < range - 10 ? "-1" : "0") + "\nwait 0.1");
    }

    private static bool Ahead(GameObject t00, float distance)
    {
        Vector3 d = Ship.InverseTransformPoint(t00.transform.position);
        return Mathf.Abs(d.x) < 1 && d.y > distance - 10 && d.y < distance && !GameObject.FindGameObjectsWithTag("EnemyBody").Any(e =>
        {
            Vector3 o = Ship.InverseTransformPoint(e.transform.position);
            return e != t00 && o.y > 0 && o.y < d.y + 2 && Mathf.Abs(o.x) < 5;
        });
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
            Keep(s, t00, 20);
        return before - Life(t00);
    }

    private static string Style(Session s, int slot)
    {
        return s.Screen.Single(e => e.Text.StartsWith(slot + " : ")).Style;
    }

    // The id alone in a sortie against a T00 come within 20, held, charged for half a second, or
    // switched on: the share of life it took from its first hit to half a second on.
    private static float Strength(int level, int id)
    {
        Session s = Equip(level, id);
        s.Do("press Select1");
        GameObject t00 = Closing(s, 20);
        float life = Life(t00);
        s.Do(id == 1 ? "hold Fire\nwait 0.5\nrelease Fire" : "hold Fire");
        for (int n = 0; n < 50 && Life(t00) >= life; n++)
            Keep(s, t00, id == 47 ? 0 : 20);
        Fight(s, t00, "", 0.5f);
        return life - Life(t00);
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
            t00 = Closing(s, 20);
            Assert.InRange(Fight(s, t00, "hold Fire", 0.5f), 0.05f, 1);
            Assert.Equal("Info1", Style(s, slot));
            // Beamed down, so that it does not stand in the next one's way.
            Fight(s, t00, "", 10);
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
        foreach (int id in new[] { 66, 32, 22, 72, 38, 1, 74, 47, 35 })
        {
            float low = Strength(0, id), high = Strength(3, id);
            Assert.True(low > 0 && high > 2 * low, id + ": " + low + " / " + high);
        }
    }
}
