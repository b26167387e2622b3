/*
 * Drives the home base scene through a Session as a player would. Where a test needs earlier
 * progress, Seeded writes slot-1 prefs before Enter takes the player into the base. The Walker
 * helpers then walk to one of the base's people and talk, Answer presses digit keys at the menus,
 * and the test checks the screen, the prefs entries, Busy and the saved prefs file. Some tests go
 * on into a battle through Pilot.Launch, or back to the title through the gate. Each check of an
 * entry must follow the step that writes it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Walker;

/// <summary>The base's people (scene "HomeBase"), each reached on foot from the start: jobs H6 to
/// H15 and H18.</summary>
public class PeopleTests
{
    // The prefs given are seeded for slot 1, as battles and earlier visits would leave them.
    private static Session Seeded(params (string Key, string Value)[] prefs)
    {
        // The values are written under the slot-1 prefix before Enter takes the player in, so the
        // base reads them on arrival; for example, key "02A00" is stored as "UserPrefs_1_02A00".
        Session s = new Session();
        foreach (var (key, value) in prefs)
            PlayerPrefs.SetString("UserPrefs_1_" + key, value);
        return Enter(s);
    }

    /// <summary>
    /// Pads the values given with zeros up to size entries, space-separated, so Table(4, 26) is "26
    /// 0 0 0"; more values than size makes Enumerable.Repeat throw on the negative count.
    /// </summary>
    private static string Table(int size, params int[] values)
    {
        return string.Join(" ", values.Concat(Enumerable.Repeat(0, size - values.Length)));
    }

    /// <summary>
    /// The two-second wait gives the NPC's reply time to appear before the next check reads the
    /// screen.
    /// </summary>
    private static void Answer(Session s, int digit)
    {
        s.Do("press Select" + digit + "\nwait 2");
    }

    /// <summary>
    /// Looks up the Player object on every read, so it reflects the current scene; tests expect
    /// false once a talk has fully ended.
    /// </summary>
    private static bool Busy
    {
        get { return GameObject.Find("Player").GetComponent<PlayerLogManager>().RefLogBusy(); }
    }

    /// <summary>
    /// Walks to the same spot as TalkToSetting but faces the other way, with Turn -1 instead of 1.
    /// </summary>
    private static void TalkToMail(Session s)
    {
        WalkTo(s, "Thrust", -1, 0, -2);
        Talk(s, "Turn", -1);
    }

    private static void TalkToLab(Session s)
    {
        WalkTo(s, "Thrust", 1, 0, 2);
        Talk(s, "Turn", -1);
    }

    [Fact]
    public void WalkingIntoSomeoneStartsTheirLinesAndADigitAnswersTheRedQuestion()
    {
        Session s = Enter();
        TalkToMail(s);
        Assert.True(s.Shows("新しいメールが届いています。"));
        Assert.Equal("Line3", s.Find("メールを読みますか？　[1]読む　[0]やめる").Style);

        // The digit goes to the question, not to the area list; 0 ends the talk and a new step
        // into the clerk starts it again.
        s.Do("press Select0\nwait 0.5");
        Assert.False(Busy);
        Assert.Null(s.Find("メールを読みますか？　[1]読む　[0]やめる"));
        // Declining the mail leaves this entry as entering an unseeded slot set it.
        Assert.Equal("1 1 0 0", UserPrefsManager.GetStringEntry("00A00", ""));
        Talk(s, "Turn", -1);
        Assert.NotNull(s.Find("メールを読みますか？　[1]読む　[0]やめる"));
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void TheMailWindowOpensOnTheNewestMailPagesWithItsSixButtonsAndCloses()
    {
        // These twelve mail ids sit after ten leading zeros, at indexes 10 to 21 of the 1000-entry
        // table, giving twelve pages.
        int[] mails = { 200, 26, 222, 223, 202, 224, 203, 204, 205, 206, 207, 208 };
        Session s = Seeded(("02A00", Table(1000, new int[10].Concat(mails).ToArray())));
        TalkToMail(s);
        Assert.True(s.Shows("メール係です。"));
        Answer(s, 1);
        Assert.NotNull(s.Find("12 / 12"));
        Assert.True(s.Shows("【エリア8 開放】"));

        (string Button, string Page)[] steps = {
            ("PrevjButton", "2 / 12"), ("NextjButton", "12 / 12"), ("PrevButton", "11 / 12"),
            ("TopButton", "1 / 12"), ("NextButton", "2 / 12"), ("LastButton", "12 / 12"),
        };
        // Each expected page follows from the one before: PrevjButton takes 12 / 12 to 2 / 12 and
        // NextjButton back, Prev goes one down to 11, Top to 1, Next to 2, and Last to 12.
        foreach (var (button, page) in steps)
        {
            s.Do("click " + button + "\nwait 0.1");
            Assert.NotNull(s.Find(page));
        }
        // Page 1 is the oldest mail, the first id in the table.
        s.Do("click TopButton\nwait 0.1");
        Assert.True(s.Shows("【ようこそ】"));

        Answer(s, 0);
        Assert.Null(s.Find("1 / 12"));
        Assert.False(Busy);
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void TheLabTurnsInTheBootyLevelsTheArmamentCataloguesTheEnemyAndOpensTheNextArea()
    {
        // Fifteen Powerbeam wrecks turned in so far raised its limit to 2; thirteen wrecks count
        // toward area 2.
        Session s = Seeded(("01C00", "26 0 0 0 0 0 0 0 0 0"), ("04A26", "1 15 2"), ("00A00", "1 1 13 0"));
        // Entering the lab turns in the wreck listed in 01C00 at once, before any answer is given.
        TalkToLab(s);
        s.Do("wait 1");
        Assert.True(s.Shows("Powerbeamのレベルが2になりました。"));
        Assert.True(s.Shows("出撃できるエリアが増えました。"));
        Assert.NotNull(s.Find("[1]装備の変更　[2]敵機図鑑　[0]やめる"));
        // The first field rises from 1 to 2 and the second from 15 to 16 for the one wreck turned
        // in, while the third stays at 2.
        Assert.Equal("2 16 2", UserPrefsManager.GetStringEntry("04A26", ""));
        Assert.Equal(Table(100, 26), UserPrefsManager.GetStringEntry("03A00", ""));
        // "1 1 13 0" becomes "2 1 0 0": the first field moves to the new area and the third
        // field's count is reset.
        Assert.Equal("2 1 0 0", UserPrefsManager.GetStringEntry("00A00", ""));
        // The new area's mail is appended at index 12 of the mail table.
        Assert.Equal(202, UserPrefsManager.GetIntTable("02A00")[12]);
        // Saved returns null when the file is missing or has no line for this key.
        Assert.Null(s.Saved("UserPrefs_1_01C00"));

        Answer(s, 0);
        // Once the talk ends, the area list offers the newly opened area 2.
        Assert.NotNull(s.Find("2 : Blast Zone"));
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void TheCentralFortsWreckOpensAreaTenAndSendsItsMail()
    {
        // Here the wreck id is 12, and "9 9 0 0" is expected to become "10 9 0 0", with mail 210
        // at index 12.
        Session s = Seeded(("01C00", "12 0 0 0 0 0 0 0 0 0"), ("00A00", "9 9 0 0"));
        TalkToLab(s);
        Assert.Equal("10 9 0 0", UserPrefsManager.GetStringEntry("00A00", ""));
        Assert.Equal(210, UserPrefsManager.GetIntTable("02A00")[12]);
        Assert.Equal(Table(100, 12), UserPrefsManager.GetStringEntry("03A00", ""));
    }

    [Fact]
    public void TheCatalogueShowsEachEnemysTextArmamentAndWrecksWithItsModelInTheSubWindow()
    {
        // Three catalogued ids give three pages; the middle field of 04A26, 3, appears on the A26
        // page as the wreck count.
        Session s = Seeded(("03A00", Table(100, 26, 30, 12)), ("04A26", "1 3 1"));
        TalkToLab(s);
        Answer(s, 2);
        s.Do("wait 1");
        Assert.NotNull(s.Find("数字キーで図鑑を閉じます。"));
        // The sub-window camera is on while the catalogue is open, and it is expected off again
        // after the lab talk ends below.
        Assert.True(GameObject.Find("SubWindowCamera").GetComponent<Camera>().enabled);
        Assert.NotNull(s.Find("1 / 3"));
        string page = s.Screen.Single(e => e.Text.StartsWith("A26型")).Text;
        Assert.EndsWith("\n\n装備：Powerbeam\n\n残骸回収：3", page);
        // The enemy's model is spawned where the SubWindow object stands; turning the page
        // replaces it, and closing the catalogue removes it.
        Assert.Equal(GameObject.Find("SubWindow").transform.position, GameObject.Find("CatalogueModel_26(Clone)").transform.position);

        s.Do("click NextButton\nwait 0.1");
        Assert.NotNull(s.Find("2 / 3"));
        Assert.True(s.Shows("M30型"));
        Assert.Null(GameObject.Find("CatalogueModel_26(Clone)"));
        Assert.NotNull(GameObject.Find("CatalogueModel_30(Clone)"));

        Answer(s, 0);
        Assert.Null(s.Find("2 / 3"));
        Assert.Null(GameObject.Find("CatalogueModel_30(Clone)"));
        Assert.NotNull(s.Find("[1]装備の変更　[2]敵機図鑑　[0]やめる"));
        Answer(s, 0);
        s.Do("wait 1");
        Assert.False(GameObject.Find("SubWindowCamera").GetComponent<Camera>().enabled);
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void AnArmamentUnlockedAndEquippedAtTheLabFiresFromItsSlotInBattle()
    {
        // Two Longbeam wrecks turned in so far raised its limit to 1; the next one unlocks it.
        Session s = Seeded(("01C00", "66 0 0 0 0 0 0 0 0 0"), ("04A66", "0 2 1"));
        TalkToLab(s);
        Assert.True(s.Shows("Longbeamが使えるようになりました。"));
        Answer(s, 1);
        Assert.NotNull(s.Find("[1] スロット1：－"));
        Answer(s, 1);
        Assert.NotNull(s.Find("[1] Longbeam_1"));
        Answer(s, 1);
        Assert.NotNull(s.Find("[1] スロット1：Longbeam_1"));
        // Equipping writes the prefs file at once: a twelve-entry slot table with 1 in the first
        // slot.
        Assert.Equal(Table(12, 1), s.Saved("UserPrefs_1_01B00"));
        Answer(s, 0);
        Answer(s, 0);
        Assert.False(Busy);

        // Select0 picks area 0 from the base's list, then Launch starts the battle with seed 1 on
        // date 201.
        s.Do("press Select0\nwait 0.1");
        Pilot.Launch(s, 1, 201);
        Assert.NotNull(s.Find("1 : Longbeam_1"));
        s.Do("press Select1");
        GameObject t00 = Pilot.Nearest("EnemyBody");
        // Steers at the nearest enemy for at most 600 tenths of a second, stopping once it is
        // within 20 units, while holding off at 15.
        for (int n = 0; n < 600 && Pilot.Steer(s, t00.transform.position, 15) > 20; n++) ;
        float life = t00.GetComponent<LifeManager>().GetLifeRate();
        s.Do("hold Fire");
        // Fire stays held for five steering steps, about half a second, so the shots keep tracking
        // the target.
        for (int n = 0; n < 5; n++)
            Pilot.Steer(s, t00.transform.position, 15);
        Assert.Equal("Info1", s.Find("1 : Longbeam_1").Style);
        // A destroyed target compares false through Unity's null check, so either its death or any
        // loss of life passes.
        Assert.True(!t00 || t00.GetComponent<LifeManager>().GetLifeRate() < life);
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void TheMiniGamePlaysARoundClickedCellByCellAndADigitClosesIt()
    {
        Session s = Enter();
        WalkTo(s, "Thrust", -1, 0, -1);
        Talk(s, "Turn", 1);
        Answer(s, 1);
        s.Do("wait 1");
        Assert.True(s.Shows("ゲーム（寝返りmini）開始します。"));
        Assert.NotNull(s.Find("数字キーでゲームを終わります。"));

        // Each turn the player clicks one of the arrows facing them, until one side has none.
        for (int n = 0; n < 200 && !s.Shows("勝利"); n++)
        {
            // Clicks 16 pixels into the first arrow button's rect; with no arrow showing, for
            // example during the other side's turn, it only waits.
            GuiElement arrow = s.Screen.FirstOrDefault(e => e.Style == "StoneButton");
            s.Do(arrow == null ? "wait 0.1" : "clickat " + (arrow.GuiRect.x + 16) + " " + (arrow.GuiRect.y + 16) + "\nwait 0.1");
        }
        Assert.True(s.Shows("勝利"));

        Answer(s, 0);
        Assert.Null(s.Find("WhiteBack"));
        Assert.False(Busy);
        Assert.DoesNotContain("Exception", s.Log);
    }

    private static void TalkToSetting(Session s)
    {
        WalkTo(s, "Thrust", -1, 0, -2);
        Talk(s, "Turn", 1);
    }

    [Fact]
    public void ThrustTurnsTheVolumeUpWhileTheSettingsNpcHopsAndADigitSavesIt()
    {
        Session s = Enter();
        TalkToSetting(s);
        Answer(s, 1);
        // The dial opens at 85, the same value the help test later finds saved as 1850.
        Assert.NotNull(s.Find("85"));
        float volume = AudioListener.volume;

        Transform sprite = GameObject.Find("Npc_Setting").transform.Find("BillboardPlane");
        float hop = 0;
        // Thrust is held for 50 steps of 0.02 seconds, one second in all, while the sprite's
        // greatest height above 0.5 is recorded.
        s.Do("axis Thrust 1");
        for (int n = 0; n < 50; n++)
        {
            s.Do("wait 0.02");
            hop = Mathf.Max(hop, sprite.localPosition.y - 0.5f);
        }
        s.Do("axis Thrust 0\nwait 0.1");
        Assert.True(hop > 0.1f);
        Assert.True(AudioListener.volume > volume);
        // While the dial is open, Thrust changes the volume and does not move the player from the
        // spot where the talk began.
        Assert.Equal(new Vector3(4, 0, -2), Where("Player"));
        int shown = int.Parse(s.Screen.Single(e => e.Style == "VolumeValue").Text);
        Assert.InRange(shown, 86, 100);
        // The dial's texture square turns about its centre.
        Vector2[] uv = GameObject.Find("SoundVolumeDisplay").GetComponent<MeshFilter>().mesh.uv;
        Assert.Equal(0.5f, uv.Average(c => c.x), 3);
        Assert.Equal(0.5f, uv.Average(c => c.y), 3);

        Answer(s, 0);
        Assert.True(s.Shows("音量を保存しました。"));
        Assert.Null(s.Screen.FirstOrDefault(e => e.Style == "VolumeValue"));
        int[] saved = UserPrefsManager.GetIntTable("99B00");
        // The saved entry holds 1000 plus ten times the shown value, so 1850 decodes as (1850 -
        // 1000) / 10 = 85; the second field is the help mode, 1 while still on.
        Assert.Equal(shown, (saved[0] - 1000) / 10);
        Assert.Equal(1, saved[1]);
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void HelpModeSwitchedOffIsSavedAndTheNextVisitShowsNoKeyHelp()
    {
        Session s = Enter();
        Assert.True(s.Shows("矢印（又はWASD）キーで基地内を移動します。"));
        TalkToSetting(s);
        Assert.NotNull(s.Find("[1]音量の調節　[2]お節介モードの切替（現在：オン）　[0]やめる"));
        Answer(s, 2);
        Assert.True(s.Shows("お節介モードをオフにしました。"));
        // Switching help off only changes the second field, from 1 to 0; the volume part stays
        // 1850.
        Assert.Equal("1850 0", UserPrefsManager.GetStringEntry("99B00", ""));

        // Break ends the visit, and the next Enter must read help mode off from the saved file.
        s.Do("press Break\nwait 3");
        Enter(s);
        Assert.False(s.Shows("矢印（又はWASD）キーで基地内を移動します。"));
        Assert.Equal("1850 0", s.Saved("UserPrefs_1_99B00"));
    }

    [Fact]
    public void TheArchivistReadsASessionOfKnowledgeAndItsProgressIsSaved()
    {
        Session s = Enter();
        WalkTo(s, "Thrust", -1, 0, -1);
        // Three legs reach the archivist; each WalkTo ends where the next one starts.
        WalkTo(s, "Turn", 1, 4, -1);
        WalkTo(s, "Thrust", -1, 4, -3);
        Talk(s, "Turn", 1);
        Answer(s, 1);
        s.Do("wait 1");
        // The first session ever is the first file alone.
        Assert.True(s.Shows("ここでは、基地や戦場についての資料をお読みいただけます。"));
        Assert.True(s.Shows("資料は来るたびに入れ替わります。"));
        Assert.NotNull(s.Find("続きを読みますか？　[1]読む　[0]やめる"));
        Answer(s, 1);
        Assert.True(s.Shows("今日の資料はここまでです。"));
        Assert.False(Busy);
        // Reading one session leaves this progress entry at "1 1".
        Assert.Equal("1 1", UserPrefsManager.GetStringEntry("05A99", ""));
    }

    [Fact]
    public void AStrugglingSlotGetsTheHelpersLevelsAndTheBadgeAndTheBattleShowsThem()
    {
        // Twenty battles with the Powerbeam still at level 1 in area 1: the helper's first tier.
        Session s = Seeded(("00A01", "20 -3"));
        Assert.Equal("1 1 0", UserPrefsManager.GetStringEntry("06A01", ""));
        Assert.Null(s.Find("Weakling1"));
        WalkTo(s, "Thrust", -1, 0, -4);
        Talk(s, "Turn", 1);
        Assert.True(s.Shows("苦戦しているようですね。お手伝いしましょう。"));
        Answer(s, 1);
        Assert.True(s.Shows("Powerbeamのレベルが2になりました。"));
        Assert.False(Busy);
        // Accepting moves the entry from "1 1 0" to "1 0 1", and the Powerbeam entry becomes "2 0
        // 2".
        Assert.Equal("1 0 1", UserPrefsManager.GetStringEntry("06A01", ""));
        Assert.Equal("2 0 2", UserPrefsManager.GetStringEntry("04A26", ""));
        Assert.NotNull(s.Find("Weakling1"));

        // The badge and the raised level must carry into battle, where slot 0 shows Powerbeam_2.
        s.Do("press Select0\nwait 0.1");
        Pilot.Launch(s, 1, 201);
        Assert.NotNull(s.Find("0 : Powerbeam_2"));
        Assert.DoesNotContain("Exception", s.Log);
    }

    private static void TalkToGate(Session s)
    {
        WalkTo(s, "Turn", -1, -7, 0);
        Talk(s, "Thrust", -1);
    }

    [Fact]
    public void TheGateSendsThePlayerBackToTheTitle()
    {
        Session s = Enter();
        TalkToGate(s);
        Assert.NotNull(s.Find("[1]開始画面に戻る　[0]やめる"));
        Answer(s, 1);
        WaitForScene(s, "EntranceHall");
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void WithAreaTenOpenTheGateStartsANewCycleFromAreaOneWithItsMail()
    {
        // The Central Fort's wreck turned in: area 10 open, one Heatcannon wreck recorded.
        Session s = Seeded(("00A00", "10 9 0 0"), ("04A12", "0 1 0"));
        TalkToGate(s);
        // Answer 2 is the option this test expects with area ten open.
        Answer(s, 2);
        Assert.NotNull(s.Find("最初のエリアからやり直します。よろしいですか？　[1]はい　[0]いいえ"));
        Answer(s, 1);
        WaitForScene(s, "EntranceHall");
        // Confirming resets the entry from "10 9 0 0" to "0 0 0 1" before the title scene.
        Assert.Equal("0 0 0 1", UserPrefsManager.GetStringEntry("00A00", ""));

        s.Do("wait 1");
        Enter(s);
        // The next entry turns "0 0 0 1" into "1 1 0 1" and resets the mail table's indexes 10 to
        // 12 to 26, 201 and 0.
        Assert.Equal("1 1 0 1", UserPrefsManager.GetStringEntry("00A00", ""));
        Assert.Equal(new[] { 26, 201, 0 }, UserPrefsManager.GetIntTable("02A00").Skip(10).Take(3));
        Assert.Null(s.Find("2 : Blast Zone"));
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void ANewCycleWithNoHeatcannonRecordStillStartsFromAreaOne()
    {
        // Only 00A00 is seeded, so no 04A12 record exists when the reset entry is read.
        Session s = Seeded(("00A00", "0 0 0 1"));
        Assert.Equal("1 1 0 1", UserPrefsManager.GetStringEntry("00A00", ""));
        Assert.NotNull(s.Find("1 : Boundary Area"));
        Assert.DoesNotContain("Exception", s.Log);
    }
}
