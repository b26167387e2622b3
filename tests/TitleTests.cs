/*
 * Drives the title scene through a Session with scripted key, click, type and wait commands, then
 * checks the screen elements it reports and the player prefs it stores. Those prefs are keyed as
 * UserPrefs_<slot>_<key>, and slot 0 holds the current slot number. Most tests wait two seconds
 * before any input. One test opens a second session on the first one's prefs path to check what
 * persists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The title screen (scene "EntranceHall"): jobs T1 to T6 and G2.</summary>
public class TitleTests
{
    // The keys a slot holds in play; an erase must take every one of them.
    private static readonly string[] theSlotKeys =
    {
        "Scene", "EntryName", "00A00", "00A01", "00C00", "01A00", "01B00", "01C00", "02A00", "03A00",
        "04A26", "04A99", "05A99", "06A00", "06A01", "06A02", "99B00", "99B01",
    };

    /// <summary>
    /// Gives the y of the first element with exactly this text in the column at x 180. Rows are 30
    /// apart: slot 3 shows at 250 and slot 4 at 280.
    /// </summary>
    private static float RowOf(Session s, string marker)
    {
        return s.Screen.First(e => e.Text == marker && e.GuiRect.x == 180).GuiRect.y;
    }

    [Fact]
    public void PickingASlotHighlightsItsRowAndStoresItAtOnce()
    {
        Session s = new Session();
        s.Do("wait 2\npress Select3\nwait 0.1");
        Assert.Equal(250, RowOf(s, ">"));
        Assert.Equal("3", s.Saved("UserPrefs_0_CurrentEntry"));
        s.Do("press Select0\nwait 0.1");
        // Select0 leaves the highlight on slot 3's row, so slot 0 cannot be picked with the keys.
        Assert.Equal(250, RowOf(s, ">"));
    }

    [Fact]
    public void RenamingStoresTheNameAndAnEmptyNameBecomesNameless()
    {
        Session s = new Session();
        s.Do("wait 2\nclick 名前変更\ntype Taro\nclick 変更終了\nwait 0.1");
        // A fresh session works on slot 1, so the name lands under the UserPrefs_1_ prefix.
        Assert.Equal("Taro", s.Saved("UserPrefs_1_EntryName"));
        Assert.NotNull(s.Find("Taro"));

        s.Do("click 名前変更\ntype 123456789012345678901234\nclick 変更終了");
        // A 24-character entry is stored cut to its first 20 characters.
        Assert.Equal("12345678901234567890", s.Saved("UserPrefs_1_EntryName"));

        s.Do("click 名前変更\ntype\nclick 変更終了");
        Assert.Equal("nameless", s.Saved("UserPrefs_1_EntryName"));
    }

    [Fact]
    public void ErasingTakesTheNameLetterByLetterAndEveryKeyOfTheSlot()
    {
        Session s = new Session();
        s.Do("wait 2\nclick 名前変更\ntype Taro\nclick 変更終了");
        // Fills every slot key in slots 1 and 2. Slot 1's EntryName is left as the rename stored
        // it, so the erase has a name to take.
        foreach (string key in theSlotKeys)
        {
            if (key != "EntryName")
                PlayerPrefs.SetString("UserPrefs_1_" + key, "1");
            PlayerPrefs.SetString("UserPrefs_2_" + key, "1");
        }

        s.Do("click 名前消去\nwait 0.1");
        Assert.True(s.Shows("本当に消去しますか？"));
        s.Do("click 消去しません\nwait 0.1");
        Assert.NotNull(s.Find("名前変更"));
        Assert.NotNull(s.Find("Taro"));

        s.Do("click 名前消去\nclick 消去します\nwait 0.6");
        // After 0.6 s only one letter is gone, so the name shrinks gradually before the slot
        // resets to nameless.
        Assert.NotNull(s.Find("Tar"));
        s.Do("wait 2");
        Assert.NotNull(s.Find("nameless"));
        foreach (string key in theSlotKeys)
        {
            Assert.False(PlayerPrefs.HasKey("UserPrefs_1_" + key), key);
            // Slot 2's keys must stay, so the erase touches only the current slot.
            Assert.True(PlayerPrefs.HasKey("UserPrefs_2_" + key), key);
        }
        Assert.Null(s.Saved("UserPrefs_1_EntryName"));
    }

    [Fact]
    public void HelpPagesTurnWithinTheirBounds()
    {
        Session s = new Session();
        s.Do("wait 2\nclick 説明\nwait 0.1");
        Assert.True(s.Shows("1 / 2"));
        Assert.Null(s.Find("先頭"));
        Assert.Null(s.Find("前"));
        // The first page is expected to show two BlankButton textures.
        Assert.Equal(2, s.Screen.Count(e => e.Texture == "BlankButton"));

        s.Do("click 次\nwait 0.1");
        Assert.True(s.Shows("2 / 2"));
        Assert.Null(s.Find("次"));
        Assert.Null(s.Find("最後"));

        s.Do("click 先頭\nwait 0.1");
        Assert.True(s.Shows("1 / 2"));
        // Clicking Last and then Previous must land back on page 1 of 2.
        s.Do("click 最後\nclick 前\nwait 0.1");
        Assert.True(s.Shows("1 / 2"));
        s.Do("click 戻る\nwait 0.1");
        Assert.NotNull(s.Find("名前変更"));
    }

    [Fact]
    public void FireFadesOutAndLoadsTheHomeBase()
    {
        Session s = new Session();
        s.Do("wait 2\npress Fire");
        bool loading = false;
        // Polls up to 30 times at 0.05 s, about 1.5 s, for the loading text and for HomeBase in
        // the log.
        for (int n = 0; n < 30 && !s.Log.Contains("HomeBase"); n++)
        {
            s.Do("wait 0.05");
            loading |= s.Shows("> Loading Scene.");
        }
        Assert.True(loading);
        Assert.Contains("HomeBase", s.Log);
    }

    [Fact]
    public void BreakShowsTheGoodbyePictureAndEndsTheProgram()
    {
        Session s = new Session();
        s.Do("wait 2\npress Break");
        bool goodbye = false;
        // Polls up to 40 times at 0.05 s, about 2 s, for the goodbye picture and the end of the
        // program.
        for (int n = 0; n < 40 && !s.Ended; n++)
        {
            s.Do("wait 0.05");
            goodbye |= s.Find("Bye") != null;
        }
        Assert.True(goodbye);
        Assert.True(s.Ended);
    }

    [Fact]
    public void NamesAndTheCurrentSlotSurviveARestart()
    {
        Session first = new Session();
        first.Do("wait 2\npress Select4\nclick 名前変更\ntype Hanako\nclick 変更終了");

        // Reopens the first session's prefs file, so only stored values can place the marker and
        // the name on slot 4's row at 280.
        Session second = new Session(first.PrefsPath);
        second.Do("wait 2");
        Assert.Equal(280, RowOf(second, ">"));
        Assert.Equal(280, second.Find("Hanako").GuiRect.y);
    }

    [Fact]
    public void SlotKeysAndIntTablesFollowTheCurrentSlot()
    {
        Session s = new Session();
        s.Do("wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("UserPrefs_0_CurrentEntry", 0));

        // Int tables are stored as space-separated text.
        UserPrefsManager.SetIntTable("01A00", new int[] { 3, 7, 12 });
        Assert.Equal("3 7 12", PlayerPrefs.GetString("UserPrefs_1_01A00", ""));
        Assert.Equal(new int[] { 3, 7, 12 }, UserPrefsManager.GetIntTable("01A00"));
        UserPrefsManager.SetIntTable("01A00", new int[0]);
        // An empty table reads back as null, not as an empty array.
        Assert.Null(UserPrefsManager.GetIntTable("01A00"));

        UserPrefsManager manager = Object.FindObjectsOfType(typeof(UserPrefsManager)).Cast<UserPrefsManager>().Single();
        manager.SetCurrentEntry(10);
        // Entries 10 and 0 are both expected to be refused, which leaves slot 1 current.
        manager.SetCurrentEntry(0);
        Assert.Equal(1, manager.GetCurrentEntry());
        manager.SetCurrentEntry(5);
        // With slot 5 current, SetIntEntry writes under the UserPrefs_5_ prefix.
        UserPrefsManager.SetIntEntry("00A00", 2);
        Assert.Equal(2, PlayerPrefs.GetInt("UserPrefs_5_00A00", 0));
        Assert.Equal("5", s.Saved("UserPrefs_0_CurrentEntry"));
    }
}
