using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Pilot;

/// <summary>The single-body enemies of the ten fields (job B3) against the player's ship, a test
/// for each behaviour group of scenes-battle.md §4.4, and every field deploying its enemies.
/// The ship jumps to the enemy it meets: a jump stands for the flight there, which would wake
/// every enemy on the way.</summary>
public class EnemyTests
{
    // Title, home base, the area at short level 10 and long level 10 + 10 x clears, launched on
    // the date given (MMDD). Other prefs given are seeded too.
    private static Session Enter(int area, int date, int clears = 0, params (string Key, string Value)[] prefs)
    {
        Session s = new Session();
        PlayerPrefs.SetString("UserPrefs_1_00A00", "10 " + area + " 0 " + clears);
        foreach (var (key, value) in prefs)
            PlayerPrefs.SetString("UserPrefs_1_" + key, value);
        s.Do("wait 2\npress Fire\nwait 4\npress Select" + area + "\nwait 0.1");
        return Launch(s, 1, date);
    }

    // The long exercise, in its later stage.
    private static Session EnterExercise()
    {
        Session s = Enter(0, 201, 1);
        ClearExercise(s);
        return s;
    }

    // The dummies, the targets and the monument, then the spectre, lose their lives as the ship's
    // beam would take them, with the ship away from the origin, until the last wave is deployed.
    private static void ClearExercise(Session s)
    {
        s.Do("wait 30");
        Jump(new Vector3(0, -60, 0));
        foreach (string tag in new[] { "EnemyBody", "ObstacleBody" })
            foreach (GameObject craft in GameObject.FindGameObjectsWithTag(tag))
                craft.GetComponent<LifeManager>().SelfDestroy();
        s.Do("wait 1");
        Assert.True(Until(s, 10, () => GameObject.FindWithTag("ObstacleBody")));
        GameObject.FindWithTag("ObstacleBody").GetComponent<LifeManager>().SelfDestroy();
        Assert.True(Until(s, 10, () => Starter(21)));
    }

    private static void Jump(Vector3 point)
    {
        Ship.position = point;
        Ship.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    // The ship turned on the spot to the point.
    private static void Face(Vector3 point)
    {
        Vector3 d = point - Ship.position;
        Ship.eulerAngles = new Vector3(0, 0, Mathf.Atan2(-d.x, d.y) * Mathf.Rad2Deg);
        Ship.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }

    private static float Distance(GameObject other)
    {
        return other ? (other.transform.position - Ship.position).magnitude : float.PositiveInfinity;
    }

    private static float Life(GameObject craft)
    {
        return craft ? craft.GetComponent<LifeManager>().GetLifeRate() : 0;
    }

    private static GameObject Starter(int id)
    {
        return Host.Objects().Where(o => o.name == "Enemy" + id.ToString("D2") + "Starter").OrderBy(Distance).FirstOrDefault();
    }

    private static GameObject Nearest(int id)
    {
        return Object.FindObjectsOfType(typeof(EnemyMainController)).Cast<EnemyMainController>().Where(e => e.GetEnemyId() == id)
            .Select(e => e.gameObject).OrderBy(Distance).FirstOrDefault();
    }

    // The nearest enemy with the id, the ship put the distance given ahead of it (behind it if
    // negative), still. An enemy not on the field yet is woken at its starter first.
    private static GameObject Meet(Session s, int id, float distance)
    {
        if (!Nearest(id))
        {
            Transform starter = Starter(id).transform;
            Vector3 away = Ship.position - starter.position;
            Jump(starter.position + (away.magnitude > 1 ? away.normalized : Vector3.down) * 100);
            Assert.True(Until(s, 12, () => Distance(Nearest(id)) < 200));
            s.Do("wait 0.5");
        }
        GameObject enemy = Nearest(id);
        Jump(enemy.transform.position + enemy.transform.up * distance);
        s.Do("axis Thrust 0\naxis Turn 0");
        return enemy;
    }

    private static ArmamentAction Armament(GameObject enemy)
    {
        return enemy.GetComponentsInChildren<ArmamentAction>()[0];
    }

    // Turns the ship to the enemy and rams it at full thrust, for up to four seconds.
    private static void Ram(Session s, GameObject enemy)
    {
        Face(enemy.transform.position);
        s.Do("axis Thrust 1");
        for (int n = 0; n < 40 && enemy && Distance(enemy) > 5; n++)
            s.Do("wait 0.1");
        s.Do("wait 0.2\naxis Thrust 0");
    }

    //----1. 追撃・射撃--------

    // Watches with the ship still, for up to ten seconds, until the enemy's armament has fired
    // and, for one that does damage, the ship has lost life: how near it came, whether it fired,
    // the ship's lowest life.
    private static float[] Watch(Session s, GameObject enemy, bool hurts)
    {
        float nearest = Distance(enemy), life = 1, fired = 0;
        ArmamentAction armament = Armament(enemy);
        for (int n = 0; n < 100 && enemy && (fired == 0 || hurts && life == 1); n++)
        {
            s.Do("wait 0.1");
            nearest = Mathf.Min(nearest, Distance(enemy));
            life = Mathf.Min(life, Life(Ship.gameObject));
            fired = armament.GetStatus() ? 1 : fired;
        }
        return new[] { nearest, fired, life };
    }

    [Fact]
    public void ChasersAndGunnersCloseInFireAndHurtTheShip()
    {
        // area, date, id, how far ahead the ship meets it (the chasers come in from 60), whether
        // its armament does damage. X87 comes only between 2:00 and 2:30, an hour the calender's
        // debug date (always 10:10) does not give.
        var members = new (int Area, int Date, int Id, float Distance, bool Hurts)[] {
            (4, 201, 1, 60, true), (9, 201, 17, 60, true), (8, 201, 22, 40, true), (1, 201, 26, 60, true),
            (9, 201, 30, 20, true), (2, 201, 31, 60, true), (5, 201, 32, 60, true), (1, 201, 33, 60, true),
            (4, 201, 40, 60, true), (2, 201, 43, 60, true), (1, 1031, 48, 60, true), (9, 201, 52, 60, true),
            (4, 201, 58, 60, true), (8, 201, 59, 60, true), (8, 201, 61, 20, true), (9, 201, 65, 20, false),
            (6, 201, 72, 60, true), (2, 103, 73, 60, true), (9, 201, 80, 60, true), (6, 201, 84, 20, true),
            (6, 201, 98, 20, false), (0, 201, 86, 40, false),
        };
        foreach (var member in members)
        {
            Session s = member.Area == 0 ? EnterExercise() : Enter(member.Area, member.Date);
            float[] seen = Watch(s, Meet(s, member.Id, member.Distance), member.Hurts);
            Assert.True(seen[1] == 1, member.Id + " fired");
            Assert.True(!member.Hurts || seen[2] < 1, member.Id + " hurt the ship");
            Assert.True(member.Distance < 60 || seen[0] < 40, member.Id + " closed in");
            Assert.DoesNotContain("Exception", s.Log);
        }
    }

    //----2. すれ違い・段階攻撃--------

    // The enemy's distance every tenth of a second for the seconds given, the ship still.
    private static List<float> Track(Session s, GameObject enemy, float seconds)
    {
        List<float> distances = new List<float>();
        for (float t = 0; t < seconds && enemy; t += 0.1f)
        {
            s.Do("wait 0.1");
            distances.Add(Distance(enemy));
        }
        return distances;
    }

    // Whether it came within the first distance and afterwards went beyond the second.
    private static bool InThenOut(List<float> distances, float inside, float outside)
    {
        int first = distances.FindIndex(d => d < inside);
        return 0 <= first && distances.Skip(first).Any(d => d > outside);
    }

    [Fact]
    public void FlyByAndPhaseAttackersPassBackOffAndComeAgain()
    {
        // X07 closes in to its mark, stays 8 s and escapes.
        Session s = Enter(3, 707);
        Assert.True(InThenOut(Track(s, Meet(s, 7, 60), 16), 6, 10));
        Assert.DoesNotContain("Exception", s.Log);

        // X81 flies through within 50 and runs on.
        s = EnterExercise();
        Assert.True(InThenOut(Track(s, Meet(s, 81, 100), 12), 20, 80));
        Assert.DoesNotContain("Exception", s.Log);

        // B77 passes within 20 and lays its mine as it leaves.
        s = Enter(8, 201);
        Assert.InRange(Track(s, Meet(s, 77, 60), 8).Min(), 0, 20);
        Assert.True(Until(s, 5, () => GameObject.Find("MaelstromMine(Clone)")));
        Assert.DoesNotContain("Exception", s.Log);

        // D60 waits until the ship is within 100 and then comes.
        s = Enter(1, 201);
        GameObject d60 = Meet(s, 60, 130);
        Vector3 post = d60.transform.position;
        s.Do("wait 2");
        Assert.InRange((d60.transform.position - post).magnitude, 0, 5);
        Assert.InRange(Track(s, Meet(s, 60, 60), 4).Min(), 0, 40);
        Assert.DoesNotContain("Exception", s.Log);

        // D89 backs off when it is rammed.
        s = Enter(7, 201);
        GameObject d89 = Meet(s, 89, 30);
        Ram(s, d89);
        Assert.InRange(Track(s, d89, 2).Max(), 8, 100);
        Assert.DoesNotContain("Exception", s.Log);

        // A22 only turns to the ship until it has once come within 50.
        s = Enter(8, 201);
        GameObject a22 = Meet(s, 22, 70);
        Assert.InRange(Track(s, a22, 2).Min(), 60, 80);
        Assert.False(Armament(a22).GetStatus());
        Assert.Equal(1, Watch(s, Meet(s, 22, 40), true)[1]);
        Assert.DoesNotContain("Exception", s.Log);

        // A58 backs off from 15 to 50; F40 breaks away for a second after its attack.
        s = Enter(4, 201);
        Assert.True(InThenOut(Track(s, Meet(s, 58, 60), 12), 15, 40));
        s = Enter(4, 201);
        Assert.True(InThenOut(Track(s, Meet(s, 40, 60), 9), 8, 13));
        Assert.DoesNotContain("Exception", s.Log);
    }

    //----3. 距離で切り替わるオーラ--------

    // Whether the enemy's armament is on a moment after the ship jumps the distance given ahead
    // of it: its sentry looks again within the far distance / 300 seconds.
    private static bool OnAt(Session s, GameObject enemy, float distance, float far)
    {
        Jump(enemy.transform.position + enemy.transform.up * distance);
        s.Do("wait " + (0.2f + far / 300).ToString(System.Globalization.CultureInfo.InvariantCulture));
        return Armament(enemy).GetStatus();
    }

    [Fact]
    public void AuraCarriersSwitchTheirArmamentOnNearTheShipAndOffAwayFromItAndM10GoesOffWhenRammed()
    {
        // area, date, the seconds after the start its starter waits, id, the distance it switches
        // at
        var members = new (int Area, int Date, float Wait, int Id, float Reach)[] {
            (1, 401, 0, 3, 100), (1, 201, 0, 60, 30), (8, 201, 0, 88, 15), (3, 201, 0, 95, 10), (6, 201, 0, 93, 50),
            (1, 201, 30, 99, 30), (9, 201, 45, 9, 45), (9, 201, 0, 41, 25), (9, 201, 0, 10, 75),
        };
        Session s = null;
        int area = -1;
        foreach (var member in members)
        {
            // The Central Fort's three share one sortie: its centre wakes a crowd.
            if (member.Area != area || member.Area != 9)
            {
                s = Enter(member.Area, member.Date);
                s.Do("wait " + member.Wait);
                area = member.Area;
            }
            float far = member.Reach * 2 + 10;
            GameObject enemy = Meet(s, member.Id, far);
            s.Do("wait 1");
            Assert.False(OnAt(s, enemy, far, far), member.Id + " off far");
            Assert.True(OnAt(s, enemy, member.Reach / 2, far), member.Id + " on near");
            Assert.False(OnAt(s, enemy, far, far), member.Id + " off far again");
            Assert.DoesNotContain("Exception", s.Log);
            if (member.Id != 10)
                continue;

            // Its fuse was unlocked within 50: the ram sets the warhead off, and the blast goes
            // on without the carrier.
            OnAt(s, enemy, 45, 45);
            float life = Life(Ship.gameObject);
            Ram(s, enemy);
            Assert.True(Until(s, 0.5f, () => !enemy));
            Assert.NotNull(GameObject.Find("FireEmitter1"));
            s.Do("wait 0.5");
            Assert.InRange(life - Life(Ship.gameObject), 0.1f, 0.5f);
            Assert.DoesNotContain("Exception", s.Log);
        }
    }

    //----4. 旋回砲台--------

    // How far the enemy turned in a fifth of a second, the ship still.
    private static float Turned(Session s, GameObject enemy)
    {
        float before = enemy.transform.eulerAngles.z;
        s.Do("wait 0.2");
        return Mathf.Abs(Mathf.DeltaAngle(before, enemy.transform.eulerAngles.z));
    }

    [Fact]
    public void TurnersTurnWhileTheShipIsNearWithTheirArmamentOnAndE63ReArmsAndLeavesItsWreck()
    {
        // area, id, how far behind it the ship no longer makes it turn
        var members = new (int Area, int Id, float Far)[] {
            (0, 15, 100), (0, 21, 100), (0, 54, 100), (5, 16, 100), (1, 35, 100), (2, 55, 100), (9, 85, 100),
            (5, 14, 350), (1, 63, 100),
        };
        foreach (var member in members)
        {
            Session s = member.Area == 0 ? EnterExercise() : Enter(member.Area, 201);
            GameObject enemy = Meet(s, member.Id, -20);
            s.Do("wait 1");
            Assert.True(Armament(enemy).GetStatus(), member.Id + " on");
            Assert.True(Turned(s, enemy) > 5, member.Id + " turns");
            Meet(s, member.Id, -member.Far);
            s.Do("wait 1");
            Assert.True(Turned(s, enemy) < 1, member.Id + " still");
            Assert.DoesNotContain("Exception", s.Log);
        }

        // The movers among them: T00 comes, D46 repairs itself on the way, D53 has its stabilizer
        // on and opens its wings within 30.
        Session t = Enter(0, 201);
        Assert.InRange(Track(t, Meet(t, 0, 60), 5).Min(), 0, 40);
        t = Enter(3, 201);
        GameObject d46 = Meet(t, 46, 60);
        Assert.InRange(Track(t, d46, 5).Min(), 0, 40);
        Assert.True(Armament(d46).GetStatus());
        GameObject d53 = Meet(t, 53, 60);
        Animation wings = d53.transform.Find("D53").GetComponent<Animation>();
        Assert.True(Until(t, 2, () => Armament(d53).GetStatus() && !wings.isPlaying));
        Meet(t, 53, 15);
        Assert.True(Until(t, 1, () => wings.isPlaying));
        Assert.DoesNotContain("Exception", t.Log);

        // E94 takes the wreck the ship drops.
        t = Enter(6, 201);
        GameObject e94 = Meet(t, 94, 40);
        Ship.GetComponent<WreckCatcherP>().PickupWreck(26);
        t.Do("wait 0.1\nclick 0\nwait 0.5");
        GameObject wreck = GameObject.FindWithTag("WreckBody");
        Vector3 last = wreck.transform.position;
        Assert.True(Until(t, 15, () => { last = wreck ? wreck.transform.position : last; return !wreck; }));
        Assert.InRange((e94.transform.position - last).magnitude, 0, 8);
        Assert.Equal(0, Ship.GetComponent<WreckCatcherP>().GetWreckCount());
        Assert.DoesNotContain("Exception", t.Log);

        // E63 puts its orb up again 5 s after the ship's beam took it down, and leaves wreck 63
        // (the beam at level 5, so that it is over before the F33s come).
        t = Enter(1, 201, 0, ("04A26", "5 0 5"));
        GameObject e63 = Meet(t, 63, 15);
        Face(e63.transform.position);
        t.Do("hold Fire");
        Assert.True(Until(t, 5, () => !Armament(e63).GetStatus()));
        t.Do("release Fire");
        Assert.True(Until(t, 7, () => Armament(e63).GetStatus()));
        t.Do("hold Fire");
        Assert.True(Until(t, 10, () => GameObject.FindWithTag("WreckBody")));
        t.Do("release Fire");
        GameObject remains = GameObject.FindWithTag("WreckBody");
        for (int n = 0; n < 100 && remains; n++)
            Steer(t, remains.transform.position, 0);
        Assert.Equal(63, Ship.GetComponent<WreckCatcherP>().GetWreckId(0));
        Assert.DoesNotContain("Exception", t.Log);
    }

    //----配置--------

    // The ids on the field: those of the starters still waiting and of the enemies they started.
    private static int[] Deployed()
    {
        return Host.Objects().Where(o => o.name.StartsWith("Enemy") && o.name.EndsWith("Starter")).Select(o => int.Parse(o.name.Substring(5, 2)))
            .Concat(Object.FindObjectsOfType(typeof(EnemyMainController)).Cast<EnemyMainController>().Select(e => e.GetEnemyId()))
            .Distinct().OrderBy(id => id).ToArray();
    }

    [Fact]
    public void EveryFieldDeploysAllItsEnemiesAtTheLevelsAndOnTheDatesThatOpenItsStages()
    {
        // area, date, the ids deployed at short level 10 and long level 20 (X66 comes above 10)
        var fields = new (int Area, int Date, int[] Ids)[] {
            (1, 1031, new[] { 26, 33, 35, 48, 60, 63, 66, 99 }),
            (1, 401, new[] { 3, 26, 33, 35, 60, 63, 66, 99 }),
            (2, 101, new[] { 26, 31, 35, 43, 55, 63, 66, 73, 99 }),
            (2, 401, new[] { 3, 26, 31, 35, 43, 55, 63, 66, 99 }),
            (3, 707, new[] { 7, 29, 33, 35, 46, 53, 60, 63, 66, 95, 99 }),
            (3, 401, new[] { 3, 29, 33, 35, 46, 53, 60, 63, 66, 95, 99 }),
            (4, 401, new[] { 1, 3, 14, 35, 40, 58, 63, 66, 99 }),
            (5, 401, new[] { 3, 14, 16, 32, 35, 60, 63, 66, 99 }),
            (6, 401, new[] { 3, 16, 22, 35, 63, 66, 72, 84, 93, 94, 98, 99 }),
            (7, 401, new[] { 3, 19, 32, 35, 47, 63, 66, 67, 89, 93, 94, 98, 99 }),
            (8, 401, new[] { 3, 19, 22, 35, 59, 61, 63, 66, 77, 88, 93, 94, 98, 99 }),
            (9, 401, new[] { 3, 9, 10, 12, 17, 19, 22, 30, 41, 52, 63, 65, 66, 67, 77, 80, 85, 93, 94, 98, 99 }),
        };
        foreach (var field in fields)
        {
            Session s = Enter(field.Area, field.Date, 1);
            s.Do("wait 1");
            Assert.Equal(field.Ids, Deployed());
            Assert.DoesNotContain("not exist", s.Log);
            if (field.Area == 5)
            {
                // The belt's rocks, and the stones a rock breaks into.
                GameObject starter = Host.Objects().Where(o => o.name == "Obstacle01Starter").OrderBy(Distance).First();
                Jump(starter.transform.position + Vector3.down * 30);
                Assert.True(Until(s, 3, () => GameObject.Find("ObstacleRock(Clone)")));
                GameObject.Find("ObstacleRock(Clone)").GetComponent<LifeManager>().SelfDestroy();
                Assert.True(Until(s, 2, () => GameObject.Find("ObstacleStone(Clone)")));
            }
            Assert.DoesNotContain("Exception", s.Log);
        }

        // The exercise: the dummies, the targets and the monument, and once they are down the
        // spectre and then its last wave.
        Session t = Enter(0, 201, 1);
        Assert.Equal(new[] { 0 }, Deployed());
        Assert.Equal(17, Host.Objects().Count(o => o.name == "Obstacle00Starter" || o.name == "Obstacle03Starter" || o.tag == "ObstacleBody"));
        ClearExercise(t);
        t.Do("wait 0.5");
        Assert.Equal(new[] { 15, 21, 38, 54, 70, 74, 81, 86 }, Deployed());
        Assert.DoesNotContain("not exist", t.Log);
        Assert.DoesNotContain("Exception", t.Log);
    }
}
