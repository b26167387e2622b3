using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Pilot;

/// <summary>The composite enemies in battle (job B3): a host with its docked parts, the warhead
/// carriers M29a and M29b, and the X02 minions of the X66.</summary>
public class CompositeEnemyTests
{
    private static T[] All<T>() where T : Component
    {
        return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    private static T Nearest<T>() where T : Component
    {
        return All<T>().OrderBy(c => Distance(c.transform)).FirstOrDefault();
    }

    private static float Distance(Transform theObject)
    {
        return (theObject.position - Ship.position).magnitude;
    }

    private static float Life
    {
        get { return Ship.GetComponent<LifeManager>().GetLifeRate(); }
    }

    // Steers at the point but only drifts there: it brakes above 4 a second, and inside the range
    // it brakes to a stop.
    private static void Creep(Session s, Vector3 point, float range)
    {
        float speed = Ship.InverseTransformDirection(Ship.GetComponent<Rigidbody>().velocity).y;
        float distance = (point - Ship.position).magnitude;
        Steer(s, point, speed > 4 || distance < range && speed > 0 ? distance + 20 : distance > range ? 0 : distance + 5);
    }

    // The blast emitters warheads set free when they go off.
    private static IEnumerable<GameObject> Blasts
    {
        get { return Host.Objects().Where(g => g.name == "FireEmitter1" && g.transform.parent == null); }
    }

    // The A67s of the Obstinate Troop close in with a side body docked on each hand; beaming the
    // left one down destroys the core, and the right one, set free, fires on and follows the ship
    // as it backs off.
    [Fact]
    public void AnA67LosingASideBodySelfDestructsAndSetsTheOtherFreeToAttack()
    {
        Session s = Sortie(7, ("00A00", "7 7 0 0"));
        EnemyA67aController host = null;
        for (int n = 0; n < 600 && !(host && Distance(host.transform) < 40); n++)
        {
            host = Nearest<EnemyA67aController>();
            Steer(s, host ? host.transform.position : new Vector3(300, 200, 0), 25);
        }
        Transform left = host.transform.Find("EnemyA67bL"), right = host.transform.Find("EnemyA67bR");
        Assert.True((host.transform.position - new Vector3(300, 215, 0)).magnitude > 50);
        Assert.Equal(host.transform, left.parent);
        Assert.InRange((host.transform.InverseTransformPoint(right.position) - new Vector3(2.6f, 0, 0)).magnitude, 0, 0.1f);

        for (int n = 0; n < 300 && left; n++)
            s.Do(Steer(s, left.position, 18) < 30 ? "hold Fire" : "release Fire");
        s.Do("release Fire\naxis Thrust 0\naxis Turn 0");
        Assert.False(left);
        Assert.True(Until(s, 1, () => !host));
        Assert.Null(right.parent);
        ArmamentAction fireburst = right.GetComponentsInChildren<ArmamentAction>()[0];
        Assert.True(Until(s, 3, () => fireburst.GetStatus()));
        s.Do("axis Thrust -1");
        Rigidbody body = right.GetComponent<Rigidbody>();
        Assert.True(Until(s, 2, () => Vector3.Dot(body.velocity, (Ship.position - right.position).normalized) > 3));
        Assert.DoesNotContain("Exception", s.Log);
    }

    // An M29 of the Frenzy Swarm launches its head in a flash when the ship is inside 28 and
    // before its nose; the head's warhead goes off as it meets the ship, and the carrier, its own
    // fuse now unlocked, goes off when rammed.
    [Fact]
    public void AnM29LaunchesItsHeadWhoseWarheadGoesOffOnTheShipAndTheCarrierGoesOffWhenRammed()
    {
        Session s = Sortie(3, ("00A00", "3 3 0 0"));
        EnemyM29aController host = null;
        for (int n = 0; n < 600 && !(host && Distance(host.transform) < 150); n++)
        {
            host = Nearest<EnemyM29aController>();
            Steer(s, new Vector3(843, 761, 0), 0);
        }
        Transform head = host.transform.Find("EnemyM29b");
        Vector3 carrier = host.transform.position;
        for (int n = 0; n < 600 && head.parent; n++)
            Creep(s, carrier, 25);
        Assert.InRange(Distance(host.transform), 0, 28);
        Assert.NotNull(Host.Objects().FirstOrDefault(g => g.name == "M29ReleaseEffect(Clone)"));

        float life = Life;
        HashSet<GameObject> blasts = new HashSet<GameObject>();
        for (int n = 0; n < 100 && head; n++)
        {
            Creep(s, carrier, 25);
            blasts.UnionWith(Blasts);
        }
        Assert.False(head);
        Assert.True(Until(s, 0.5f, () => Life < life));
        Assert.True(host);
        for (int n = 0; n < 100 && host; n++)
        {
            Steer(s, carrier, 0);
            blasts.UnionWith(Blasts);
        }
        Assert.False(host);
        Assert.Equal(2, blasts.Count);
        Assert.DoesNotContain("Exception", s.Log);
    }

    // Far out in the Blast Zone at a long level the X66 waits with its guns at rest, pointing out,
    // and five X02 minions round it. A minion the ship waits before opens, sneezes fire and
    // closes; once it is shot down the others withdraw in their flashes and the X66 goes in its
    // own.
    [Fact]
    public void AnX02OpensFiresAndWithdrawsWithTheOthersWhenOneIsLost()
    {
        Session s = Sortie(2, 3, ("00A00", "2 2 0 1"));
        Vector3 start = GameObject.Find("Enemy66Starter").transform.position;
        for (int n = 0; n < 3000 && All<EnemyX02Controller>().Length < 5; n++)
            Steer(s, start, 0);
        EnemyX66aController host = Nearest<EnemyX66aController>();
        EnemyX02Controller minion = Nearest<EnemyX02Controller>();
        Vector3 post = minion.transform.position + (minion.transform.position - host.transform.position).normalized * 18;
        for (int n = 0; n < 600 && (Ship.position - post).magnitude > 3; n++)
            Steer(s, post, 0);
        foreach (EnemyX66bController gun in All<EnemyX66bController>())
            Assert.InRange(Vector3.Angle(gun.transform.up, gun.transform.position - host.transform.position), 0, 5);

        Animation flaps = minion.transform.Find("X02").GetComponent<Animation>();
        ArmamentAction firesneeze = minion.GetComponentsInChildren<ArmamentAction>()[0];
        bool opened = false;
        for (int n = 0; n < 200 && !(opened && firesneeze.GetStatus()); n++)
        {
            Steer(s, minion.transform.position, 20);
            opened |= flaps.isPlaying;
            Assert.False(firesneeze.GetStatus() && !opened);
        }
        Assert.True(firesneeze.GetStatus());
        Assert.True(Until(s, 2, () => flaps.isPlaying));

        for (int n = 0; n < 300 && minion; n++)
            s.Do(Steer(s, minion.transform.position, 15) < 30 ? "hold Fire" : "release Fire");
        s.Do("release Fire\naxis Thrust 0\naxis Turn 0");
        Assert.False(minion);
        Assert.True(Until(s, 2, () => Host.Objects().Count(g => g.name == "X02GoawayEffect(Clone)") == 4));
        Assert.True(Until(s, 2, () => All<EnemyX02Controller>().Length == 0));
        Assert.True(host);
        Assert.True(Until(s, 3, () => !host));
        Assert.NotNull(Host.Objects().FirstOrDefault(g => g.name == "X66GoawayEffect(Clone)"));
        Assert.DoesNotContain("Exception", s.Log);
    }
}
