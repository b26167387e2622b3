/*
 * Flies the battle field through a Session, giving it text commands with Do and then checking the
 * GUI elements in Screen, the scene objects found by tag, the saved prefs and the log. Sortie(1)
 * starts in the Boundary Area and Sortie(0) in the field where a T00 stands. TakeAWreck is needed
 * before any test that checks a held wreck, and Home before any test that reads Saved. The helpers
 * share nothing except the session and the global Random seed, which TakeAWreck sets.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Pilot;

/// <summary>The battle field (scene "BattleField"), reached from the title through the home base:
/// jobs B1, B2 (the default armament), B4, B5, B6, B7 and G1.</summary>
public class BattleTests
{
    // Beams A26s down as they come at the ship until one leaves a wreck, then flies over the
    // wreck. It keeps away from the rest of the Boundary Area's cast: by the south, out of reach
    // of the F33s about the start, to a post that wakes the A26 at 400, 200 alone (its F33
    // neighbour starts out of reach and prowls off), then, if that one left no wreck, round by
    // the west to one that wakes the A26 at 200, 350. From this seed the first leaves its wreck.
    private static void TakeAWreck(Session s)
    {
        // The seed is set before any flight, so the A26s' course and the wreck drop are the same
        // on every run.
        UnityEngine.Random.InitState(1);
        // way picks the route and leg picks the waypoint on it; the code moves to the second route
        // only when a tracked A26 died without leaving a wreck.
        Vector3[][] ways =
        {
            new[] { new Vector3(0, -300, 0), new Vector3(550, -300, 0), new Vector3(530, -80, 0) },
            new[] { new Vector3(600, -300, 0), new Vector3(-400, -300, 0), new Vector3(-400, 400, 0), new Vector3(-100, 400, 0) },
        };
        int way = 0, leg = 0;
        GameObject a26 = null, wreck = null;
        Vector3 fall = Vector3.zero;
        // Stops when a wreck is found, when both routes are used up, or after 2000 steps.
        for (int n = 0; n < 2000 && !wreck && way < ways.Length; n++)
        {
            // Only A26 clones within 150 of the ship are chased, nearest first; any other enemy is
            // ignored.
            GameObject enemy = GameObject.FindGameObjectsWithTag("EnemyBody").Where(e => e.name == "EnemyA26(Clone)" && Far(e) < 150).OrderBy(Far).FirstOrDefault();
            // Steer gets 20 when aimed at an A26 and 5 when aimed at a waypoint; the distance it
            // returns decides firing and the change of leg.
            float distance = Steer(s, enemy ? enemy.transform.position : ways[way][leg], enemy ? 20 : 5);
            s.Do(enemy && distance < 30 ? "hold Fire" : "release Fire");
            // The last leg of a route is never passed; the ship keeps steering at it.
            if (!enemy && distance < 20 && leg < ways[way].Length - 1)
                leg++;
            // A destroyed a26 tests false while the reference itself is not null, so the else
            // branch runs once, on the first step after the tracked A26 is killed; fall holds its
            // last known position.
            if (a26)
                fall = a26.transform.position;
            else if (!ReferenceEquals(a26, null))
            {
                // The short wait gives the wreck time to appear; it must lie within 10 of where
                // the A26 was last seen.
                s.Do("wait 0.3");
                wreck = GameObject.FindGameObjectsWithTag("WreckBody").FirstOrDefault(w => (w.transform.position - fall).magnitude < 10);
                a26 = null;
                // With no wreck the next route starts again from its first leg; once way passes
                // the last route, the loop ends and the NotNull check fails.
                way += wreck ? 0 : 1;
                leg = 0;
            }
            // a26 is set after the check, so a kill is only seen on the step after it happens.
            if (enemy)
                a26 = enemy;
        }
        s.Do("release Fire");
        Assert.NotNull(wreck);
        // The ship flies over the wreck until it is gone, at most 300 steps.
        for (int n = 0; n < 300 && wreck; n++)
            Steer(s, wreck.transform.position, 5);
        s.Do("axis Turn 0\naxis Thrust 0");
        Assert.False(wreck);
        // The Break test later expects this same 26 first in the saved booty.
        Assert.Equal(26, Ship.GetComponent<WreckCatcherP>().GetWreckId(0));
    }

    private static float Far(GameObject craft)
    {
        return (craft.transform.position - Ship.position).magnitude;
    }

    // Until the home base has loaded and saved.
    private static void Home(Session s)
    {
        // The test fails if the scene has not switched within 15 seconds; the half second
        // afterwards gives the home base time to save before Saved is read.
        Assert.True(Until(s, 15, () => Host.ActiveScene == "HomeBase"));
        s.Do("wait 0.5");
    }

    private static string PositionLabel(Session s)
    {
        // Single throws unless exactly one element sits at 610, 276.
        return s.Screen.Single(e => e.GuiRect.x == 610 && e.GuiRect.y == 276).Text;
    }

    // The line that `screen` prints for the element with that text.
    private static string Row(Session s, string text)
    {
        // Matches on ") " plus the text, and throws on zero matching lines or several.
        return s.Do("screen").Split('\n').Single(l => l.EndsWith(") " + text));
    }

    [Fact]
    public void ThrustAndTurnFlyTheShipUnderAConsoleWithItsFieldLifeRadarAndTitle()
    {
        Session s = Sortie(1);
        Assert.NotNull(s.Screen.Single(e => e.Text == "Boundary Area" && e.GuiRect.x == 610));
        Assert.NotNull(s.Find("LifeGreen"));
        Assert.NotNull(s.Find("LifeBlue"));
        // The label reads "x , y（n）" with full-width brackets; at the start it is all zeros.
        Assert.Equal("0 , 0（0）", PositionLabel(s));
        Assert.True(Until(s, 2, () => s.Screen.Any(e => e.Text == "Boundary Area" && e.GuiRect.y == 200)));

        s.Do("axis Thrust 1\nwait 1\naxis Thrust 0\nwait 0.2");
        Assert.True(Ship.position.y > 5);
        // Takes the part between " , " and "（" and divides it by 10: a label "0 , 52（0）" gives
        // 5.2, which passes if the ship's y is between 5.2 and 9.2.
        float shown = float.Parse(PositionLabel(s).Split(" , ")[1].Split("（")[0], CultureInfo.InvariantCulture) / 10;
        Assert.InRange(shown, Ship.position.y - 4, Ship.position.y);
        s.Do("axis Turn 1\nwait 0.3\naxis Turn 0\nwait 0.1");
        // Turn 1 lowers the z angle, so after wrapping it reads between 200 and 340.
        Assert.InRange(Ship.eulerAngles.z, 200, 340);
        // DeltaAngle compares across the wrap, so 359 against 1 counts as 2 degrees.
        Assert.InRange(Mathf.DeltaAngle(GameObject.Find("Rader").transform.localEulerAngles.z, Ship.eulerAngles.z), -1, 1);

        Assert.True(Until(s, 6, () => !s.Screen.Any(e => e.GuiRect.y == 200)));
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void ThePowerbeamInSlotZeroIsMarkedWhileItFiresAndDestroysAT00()
    {
        Session s = Sortie(0);
        GuiElement slot = s.Find("0 : Powerbeam_1");
        // The ">" marker at x 615 must share slot 0's row before and after Select1.
        Assert.Equal(">", s.Screen.Single(e => e.GuiRect.x == 615).Text);
        Assert.Equal(slot.GuiRect.y, s.Screen.Single(e => e.GuiRect.x == 615).GuiRect.y);
        s.Do("press Select1\nwait 0.1");
        Assert.Equal(slot.GuiRect.y, s.Screen.Single(e => e.GuiRect.x == 615).GuiRect.y);

        GameObject t00 = Nearest("EnemyBody");
        bool marked = true;
        int fired = 0;
        for (int n = 0; n < 600 && t00; n++)
        {
            bool fire = Steer(s, t00.transform.position, 15) < 30;
            s.Do(fire ? "hold Fire" : "release Fire");
            fired += fire ? 1 : 0;
            // marked stays true only if, on every step, the row's Info1 style matches whether fire
            // was held on that step.
            marked &= Row(s, "0 : Powerbeam_1").StartsWith("label:Info1 ") == fire;
        }
        s.Do("release Fire\nwait 0.1");
        Assert.False(t00);
        Assert.True(marked);
        // The T00 must die after 1 to 60 firing steps.
        Assert.InRange(fired, 1, 60);
        Assert.StartsWith("label:Info0 ", Row(s, "0 : Powerbeam_1"));
        s.Do("wait 1");
        // A T00 leaves no wreck, unlike the A26 in TakeAWreck.
        Assert.Null(GameObject.FindWithTag("WreckBody"));
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void AResizedWindowScalesAndLetterboxesTheConsoleTheHudAndTheArmamentList()
    {
        Session s = Sortie(0);
        s.Do("resize 1600 900\nwait 0.3");
        Assert.Equal(new Rect(1100, 0, 300, 900), s.Find("BattleConsole").ScreenRect);
        Assert.Equal(new Rect(500, 495, 300, 30), s.Find("Ready").ScreenRect);
        Assert.Equal(new Rect(1145, 465, 240, 27), s.Find("0 : Powerbeam_1").ScreenRect);
        // The marker can sit on a half pixel after scaling.
        Assert.Equal(1122.5f, s.Find(">").ScreenRect.x);
    }

    [Fact]
    public void AWreckIsPickedUpByFlyingOverItAndDroppedByClickingItsSlot()
    {
        Session s = Sortie(1);
        TakeAWreck(s);
        s.Do("wait 0.2");
        Assert.NotNull(s.Screen.Single(e => e.Kind == "button" && e.Tooltip == "0"));

        s.Do("click 0\nwait 1.5");
        Assert.Equal(0, Ship.GetComponent<WreckCatcherP>().GetWreckCount());
        Assert.Null(s.Screen.FirstOrDefault(e => e.Kind == "button" && e.Tooltip == "0"));
        // Ten vacant slots, the same count as the ten entries in the saved booty record.
        Assert.Equal(10, s.Screen.Count(e => e.Texture == "WreckVacant"));
        GameObject dropped = GameObject.FindWithTag("WreckBody");
        // A negative local y puts the dropped wreck more than 5 behind the ship.
        Assert.True(Ship.InverseTransformPoint(dropped.transform.position).y < -5);
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void BreakOpensTheReturnPortalAndTheHomeBaseGetsTheBootyAndCountsTheWin()
    {
        Session s = Sortie(1);
        TakeAWreck(s);
        s.Do("press Break\nwait 1.1");
        Assert.Equal(100, Ship.position.z);
        Home(s);
        // The held wreck's id comes first and the nine empty slots save as 0.
        Assert.Equal("26 0 0 0 0 0 0 0 0 0", s.Saved("UserPrefs_1_01C00"));
        Assert.Equal("1 1", s.Saved("UserPrefs_1_00A01"));
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void BreakFromTheExerciseFieldWithAnEmptyHoldSavesNoBootyAndCountsNoWin()
    {
        Session s = Sortie(0);
        s.Do("press Break");
        Home(s);
        Assert.Null(s.Saved("UserPrefs_1_01C00"));
        Assert.Equal("0 0", s.Saved("UserPrefs_1_00A01"));
    }

    [Fact]
    public void AShipWhoseLifeRunsOutGoesHomeAndTheLossIsCounted()
    {
        Session s = Sortie(1);
        // The ship flies at the enemies without firing until it is destroyed; with no enemy in
        // sight it heads for 200, 350.
        for (int n = 0; n < 1200 && Ship; n++)
        {
            GameObject enemy = Nearest("EnemyBody");
            Steer(s, enemy ? enemy.transform.position : new Vector3(200, 350, 0), 15);
        }
        Assert.False(Ship);
        Home(s);
        Assert.Equal("1 -1", s.Saved("UserPrefs_1_00A01"));
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void HelpShowsThePictureWhileHeldAndHelpModeShowsTheTextForTenSeconds()
    {
        Session s = Sortie(1);
        Assert.True(s.Shows("[esc]キーで基地に戻ります。"));
        s.Do("hold Help\nwait 0.1");
        Assert.NotNull(s.Find("ConsoleHelp"));
        // Holding Void as well hides the picture, and releasing both keeps it hidden.
        s.Do("hold Void\nwait 0.1");
        Assert.Null(s.Find("ConsoleHelp"));
        s.Do("release Void\nrelease Help\nwait 0.1");
        Assert.Null(s.Find("ConsoleHelp"));
        // The text is still up after 5.3 seconds of waits and must be gone within 3 more.
        s.Do("wait 5");
        Assert.True(s.Shows("[esc]キーで基地に戻ります。"));
        Assert.True(Until(s, 3, () => !s.Shows("[esc]キーで基地に戻ります。")));
    }
}
