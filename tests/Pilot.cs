using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Flies the ship as a player would: from the title into a battle, steering with Turn and Thrust.
/// </summary>
public static class Pilot
{
    // Title, home base and the area's digit key, then Launch. The prefs given are seeded for slot
    // 1 first, as the lab and earlier battles would leave them.
    public static Session Sortie(int area, params (string Key, string Value)[] prefs)
    {
        return Sortie(area, 1, prefs);
    }

    public static Session Sortie(int area, int seed, params (string Key, string Value)[] prefs)
    {
        Session s = new Session();
        foreach (var (key, value) in prefs)
            PlayerPrefs.SetString("UserPrefs_1_" + key, value);
        s.Do("wait 2\npress Fire\nwait 4\npress Select" + area + "\nwait 0.1");
        return Launch(s, seed, 201);
    }

    // Fire from the home base until the HUD says "Ready". The battle starts from the seed given
    // on the date given (MMDD at 10:10, the calender's own debug date until the field has read
    // it), so the same seed flies the same battle whatever the earlier tests left in the game's
    // statics and whatever the clock says (from 2:00 to 2:30 the fields draw for a guest).
    public static Session Launch(Session s, int seed, int date)
    {
        CalenderManager calender = (CalenderManager)UnityEngine.Object.FindObjectsOfType(typeof(CalenderManager))[0];
        calender.itsDebugDate = date;
        calender.ApplyDebugDate();
        try
        {
            UnityEngine.Random.InitState(seed);
            s.Do("press Fire");
            Assert.True(Until(s, 20, () => s.Shows("Ready")));
        }
        finally
        {
            new GameObject("Calender").AddComponent<CalenderManager>().ApplyDebugDate();
        }
        Assert.Equal("BattleField", Host.ActiveScene);
        return s;
    }

    // Slot 1 as the lab leaves it: the Powerbeam and the ids given unlocked in that order, equipped
    // in slots 1.. alike, each at the level given; then into the Exercise Field.
    public static Session Equip(int level, params int[] ids)
    {
        string unlocked = string.Join(" ", new[] { 26 }.Concat(ids).Concat(Enumerable.Repeat(0, 99 - ids.Length)));
        var prefs = new List<(string, string)> { ("01A00", unlocked), ("01B00", string.Join(" ", Enumerable.Range(1, ids.Length))) };
        prefs.AddRange(ids.Select(id => ("04A" + id.ToString("D2"), level + " 0 " + level)));
        return Sortie(0, prefs.ToArray());
    }

    public static bool Until(Session s, float seconds, Func<bool> done)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f)
            s.Do("wait 0.1");
        return done();
    }

    public static Transform Ship
    {
        get { return GameObject.FindWithTag("Player")?.transform; }
    }

    public static GameObject Nearest(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag).OrderBy(g => (g.transform.position - Ship.position).magnitude).FirstOrDefault();
    }

    // Steers at the point with Turn and Thrust as a player would, holding off at the range, for
    // a tenth of a second.
    public static float Steer(Session s, Vector3 point, float range)
    {
        Vector3 d = Ship.InverseTransformPoint(point);
        float left = Mathf.Atan2(-d.x, d.y) * Mathf.Rad2Deg;
        float distance = new Vector2(d.x, d.y).magnitude;
        string turn = Mathf.Clamp(-left * 0.05f, -1, 1).ToString(CultureInfo.InvariantCulture);
        s.Do("axis Turn " + turn + "\naxis Thrust " + (distance > range ? "1" : distance < range - 10 ? "-0.5" : "0") + "\nwait 0.1");
        return distance;
    }
}
