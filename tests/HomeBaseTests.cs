/*
 * Drives the home base through a Session with scripted commands ("press", "hold", "axis", "wait")
 * and checks the player's cell, the on-screen GUI rects, the saved prefs and the scene that loads
 * next. Each test starts with Enter(). The speed dial test quits and then starts a new Session on
 * the first one's prefs path, so the saved value must survive the restart. The guide test instead
 * goes back to the title and re-enters the same session after writing prefs directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Walker;

/// <summary>The home base (scene "HomeBase"): jobs H1 to H5, H16, H17 and G2.</summary>
public class HomeBaseTests
{
    [Fact]
    public void WalkingTurnsAndStepsCellByCellWallsAndVoidStopItDoorsOpenAndThePlacardShows()
    {
        Session s = Enter();
        // Thrusting for 1.5 s while Void is held must leave the player at the origin.
        s.Do("hold Void\naxis Thrust 1\nwait 1.5");
        Assert.Equal(Vector3.zero, Where("Player"));

        // Facing north from the start, a step at a time onto the door cell and into the chamber;
        // its back wall holds.
        s.Do("release Void");
        MeshFilter leaf = GameObject.Find("FieldDoorR").GetComponent<MeshFilter>();
        // The first UV's x on the closed leaf is the reference: any other value seen during the
        // walk counts as open, and the same value afterwards means the door has shut again.
        float closed = leaf.mesh.uv[0].x;
        bool opened = false;
        for (int z = 1; z <= 3; z++)
            WalkTo(s, "Thrust", 1, 0, z, () => opened |= leaf.mesh.uv[0].x != closed);
        Assert.True(opened);
        Assert.Equal(closed, leaf.mesh.uv[0].x);
        // Pushing on from (0,0,3) for 1.5 s must not move the player; this is the chamber's back
        // wall.
        s.Do("axis Thrust 1\nwait 1.5\naxis Thrust 0\nwait 0.5");
        Assert.Equal(new Vector3(0, 0, 3), Where("Player"));

        // A new direction only turns.
        PlayerCharacterMotor motor = GameObject.Find("Player").GetComponent<PlayerCharacterMotor>();
        s.Do("axis Thrust -1");
        // Polls for up to 50 × 0.02 s until the motor reports direction 2; the position check
        // below shows that the turn took no step.
        for (int n = 0; n < 50 && motor.RefDirection() != 2; n++)
            s.Do("wait 0.02");
        Assert.Equal(new Vector3(0, 0, 3), Where("Player"));

        for (int z = 2; z >= 0; z--)
            WalkTo(s, "Thrust", -1, 0, z);
        WalkTo(s, "Turn", 1, 4, 0);
        Assert.Null(s.Find("Placard"));
        // Thrusting against (4,0,0) keeps the player on that cell and brings up the placard;
        // turning away afterwards hides it.
        s.Do("axis Thrust 1\nwait 1.5");
        Assert.Equal(new Vector3(4, 0, 0), Where("Player"));
        Assert.NotNull(s.Find("Placard"));
        s.Do("axis Thrust 0\naxis Turn -1\nwait 1");
        Assert.Null(s.Find("Placard"));

        // Through the side door into the warehouse; its locked door holds, and the way back
        // east through the start cell and door D leads to the lab.
        WalkTo(s, "Turn", -1, -5, 0);
        WalkTo(s, "Thrust", -1, -5, -3);
        // The player stays at (-5,0,-3): the locked door does not let the step through.
        s.Do("axis Thrust -1\nwait 1.5\naxis Thrust 0\nwait 0.5");
        Assert.Equal(new Vector3(-5, 0, -3), Where("Player"));
        WalkTo(s, "Thrust", 1, -5, 0);
        WalkTo(s, "Turn", 1, 0, 0);
        WalkTo(s, "Thrust", 1, 0, 2);
        Talk(s, "Turn", -1);
    }

    [Fact]
    public void UpAndDownTurnTheSpeedDialAndSaveKeepsItAcrossARestart()
    {
        Session first = Enter();
        first.Do("press Up\nwait 0.1");
        Assert.NotNull(first.Find("SpeedPointer"));
        // The dial face shows the saved speed: index 4 is column 0, row 1 of its 3 by 3 grid.
        Assert.Equal(new Rect(-64, -192, 384, 384), first.Find("SpeedScale").GuiRect);
        first.Do("press Save\nwait 0.1");
        // The rect changes once Save is pressed, and the dial disappears 1.5 s later.
        Assert.Equal(new Rect(-192, -192, 384, 384), first.Find("SpeedScale").GuiRect);
        first.Do("wait 1.5");
        Assert.Null(first.Find("SpeedScale"));
        first.Do("quit");

        Session second = Enter(new Session(first.PrefsPath));
        // Reads the value written to the shared prefs file by the first session's Save.
        Assert.Equal("5 0", second.Saved("UserPrefs_1_99B01"));
        second.Do("press Down\nwait 0.1");
        Assert.Equal(new Rect(-192, -192, 384, 384), second.Find("SpeedScale").GuiRect);
    }

    [Fact]
    public void SelectKeysMoveTheAreaMarkerWithinTheUnlockedAreas()
    {
        Session s = Enter();
        Assert.NotNull(s.Find("1 : Boundary Area"));
        Assert.Null(s.Find("2 : Blast Zone"));
        // Area 1's marker sits at y 328. Select0 moves it to 310 and writes area 0 into 00A00;
        // Select2 leaves it at 310 because area 2 is not listed.
        Assert.Equal(328, s.Find(">").GuiRect.y);

        s.Do("press Select0\nwait 0.1");
        Assert.Equal(310, s.Find(">").GuiRect.y);
        Assert.Equal("1 0 0 0", UserPrefsManager.GetStringEntry("00A00", ""));
        s.Do("press Select2\nwait 0.1");
        Assert.Equal(310, s.Find(">").GuiRect.y);
        s.Do("press Select1\nwait 0.1");
        Assert.Equal(328, s.Find(">").GuiRect.y);
    }

    [Fact]
    public void FireSortiesToTheBattleFieldAfterTheWarpWhenInTheChamber()
    {
        Session s = Enter();
        bool loading = false;
        s.Do("press Fire");
        // The callback runs on every wait, so loading stays true if the loading line was shown at
        // any moment before the scene changed.
        WaitForScene(s, "BattleField", () => loading |= s.Shows("> Loading Scene."));
        Assert.True(loading);
        // A sortie straight from the start writes "2" to 00C00; the one from the chamber below
        // writes "1".
        Assert.Equal("2", UserPrefsManager.GetStringEntry("00C00", ""));

        s = Enter();
        s.Do("press Select0");
        WalkTo(s, "Thrust", 1, 0, 2);
        Transform model = GameObject.Find("A26Model").transform;
        Transform lamp = GameObject.Find("LampR").transform;
        float rise = 0;
        bool turned = false;
        s.Do("press Fire");
        WaitForScene(s, "BattleField", () =>
        {
            if (model)
            {
                // Records the highest y the model reaches and whether the lamp was ever turned
                // over (up.y below -0.9); the expected peak is 0.2, compared to 3 decimals.
                rise = Mathf.Max(rise, model.position.y);
                turned |= lamp.up.y < -0.9f;
            }
        });
        Assert.Equal(0.2f, rise, 3);
        Assert.True(turned);
        Assert.Equal("1", UserPrefsManager.GetStringEntry("00C00", ""));
    }

    [Fact]
    public void BreakGoesBackToTheTitleWhichSkipsTheOpeningSound()
    {
        Session s = Enter();
        Assert.Equal("1", s.Saved("UserPrefs_1_Scene"));
        s.Do("press Break");
        WaitForScene(s, "EntranceHall");
        s.Do("wait 1");
        // A scene above 0 is what the title takes to skip the opening sound; it resets it at once.
        Assert.Equal("0", s.Saved("UserPrefs_1_Scene"));
        Assert.NotNull(s.Find("名前変更"));
    }

    [Fact]
    public void CirclingTheShrineAboutFiveLapsRingsItAndSavesTheLuck()
    {
        Session s = Enter();
        // Five Up presses change the speed before the laps.
        s.Do("press Up\npress Up\npress Up\npress Up\npress Up");
        WalkTo(s, "Thrust", -1, 0, -2);
        s.Do("wait 2");
        // Each lap walks the rectangle (0,-2) → (2,-2) → (2,-4) → (0,-4) → back to (0,-2). 06A02
        // must stay "0 0 0" at the start of every lap, including the fifth, and must read "1 0 0"
        // once the fifth lap ends.
        for (int lap = 1; lap <= 5; lap++)
        {
            Assert.Equal("0 0 0", UserPrefsManager.GetStringEntry("06A02", ""));
            WalkTo(s, "Turn", 1, 2, -2);
            WalkTo(s, "Thrust", -1, 2, -4);
            WalkTo(s, "Turn", -1, 0, -4);
            WalkTo(s, "Thrust", 1, 0, -2);
        }
        Assert.Equal("1 0 0", UserPrefsManager.GetStringEntry("06A02", ""));
        s.Do("wait 1");
        Assert.Equal(new Color(1, 0.6f, 0), GameObject.Find("Object5").GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void TheGuidePromotesOneStepAVisitAndSendsItsMail()
    {
        Session s = Enter();
        Assert.Equal("0 0", UserPrefsManager.GetStringEntry("06A00", ""));
        // Back from a won battle: the first battle makes level 1 and sends guide mail 222.
        s.Do("press Break\nwait 3");
        PlayerPrefs.SetString("UserPrefs_1_00C00", "3");
        Enter(s);
        Assert.Equal("1 1", UserPrefsManager.GetStringEntry("06A00", ""));
        int[] mails = UserPrefsManager.GetIntTable("02A00");
        // Only entries 10 to 13 of the mail table are compared.
        Assert.Equal(new[] { 200, 26, 222, 0 }, mails.Skip(10).Take(4));

        // Five battles make level 2 and mail 223, one step on the next visit.
        s.Do("press Break\nwait 3");
        // Seeds 00A01 with "4 1" before the next return. The visit then lifts 06A00 only from "1
        // 1" to "2 2", one step, and puts 223 at entry 13.
        PlayerPrefs.SetString("UserPrefs_1_00A01", "4 1");
        PlayerPrefs.SetString("UserPrefs_1_00C00", "3");
        Enter(s);
        Assert.Equal("2 2", UserPrefsManager.GetStringEntry("06A00", ""));
        Assert.Equal(223, UserPrefsManager.GetIntTable("02A00")[13]);
    }
}
