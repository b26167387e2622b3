/*
 * Tracks the player's enemy-area progress and battle record, persisting both through
 * UserPrefsManager int tables. Awake loads the battle totals, takes the one-shot sortie outcome
 * entry "00C00" to update them, then loads area limit, current area, wreck count and clear count.
 * The static level and result fields publish this state to other components such as StrategyGuide
 * and WeaklingHelper. SelectEnemyArea, CountWrecks, CountBoss and ResetGame change the area state,
 * and each change goes through SaveStatus so the stored table and the static levels stay in step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SortieManager : MonoBehaviour {

	public EnemyFieldDefinition[] itsFieldDefinitions = new EnemyFieldDefinition[10];

	public AudioClip itsSelectSoundClip;

	public float itsSelectSoundVolume;

	public GUIStyle itsInfoStyle;

	private HomeBaseManager itsHomeBaseManager;

	private MailManager itsMailManager;

	private int itsEnemyAreaLimit;

	private int itsCurrentEnemyArea;

	private int itsWreckCount;

	private int itsClearCount;

	[System.NonSerialized]
	public static int itsTotalBattleCount;

	[System.NonSerialized]
	public static int itsLastBattleResult;

	[System.NonSerialized]
	public static int itsRecentBattleResult;

	[System.NonSerialized]
	public static int itsRecentBattleArea = -1;

	[System.NonSerialized]
	public static int itsShortLevel;

	[System.NonSerialized]
	public static int itsLongLevel;

	private string[] itsEnemyAreaNames;

	private bool itsResetFlag;

	private Matrix4x4 itsGuiMatrix;

	public virtual void Awake() {
		itsHomeBaseManager = GetComponent<HomeBaseManager>();
		itsMailManager = GetComponent<MailManager>();
		// Slot 0 is the total battle count and slot 1 a signed streak: positive runs grow on
		// outcome "3", negative runs on outcome "4".
		int[] theIntTable = UserPrefsManager.GetIntTable("00A01");
		if (theIntTable != null) {
			itsTotalBattleCount = theIntTable[0];
			itsLastBattleResult = theIntTable[1];
		} else {
			itsTotalBattleCount = 0;
			itsLastBattleResult = 0;
		}
		// The entry is deleted right after reading, so an outcome is counted on one load only.
		string theEntry = UserPrefsManager.GetStringEntry("00C00", "0");
		UserPrefsManager.DeleteEntry("00C00");
		switch (theEntry) {
		// Streak example: 2 becomes 3 on "3", while -2 restarts at 1.
		case "3":
			itsTotalBattleCount++;
			if (0 < itsLastBattleResult) {
				itsLastBattleResult++;
			} else {
				itsLastBattleResult = 1;
			}
			itsRecentBattleResult = 1;
			break;
		case "4":
			itsTotalBattleCount++;
			if (itsLastBattleResult < 0) {
				itsLastBattleResult--;
			} else {
				itsLastBattleResult = -1;
			}
			itsRecentBattleResult = 2;
			break;
		case "1":
			itsRecentBattleResult = 1;
			break;
		// This covers "2" written by CountSortie and the default "0"; both leave the totals
		// untouched.
		default:
			itsRecentBattleResult = 0;
			break;
		}
		theIntTable = new int[2];
		theIntTable[0] = itsTotalBattleCount;
		theIntTable[1] = itsLastBattleResult;
		UserPrefsManager.SetIntTable("00A01", theIntTable);
		itsResetFlag = false;
		theIntTable = UserPrefsManager.GetIntTable("00A00");
		if (theIntTable != null) {
			itsEnemyAreaLimit = theIntTable[0];
			itsCurrentEnemyArea = theIntTable[1];
			itsWreckCount = theIntTable[2];
			itsClearCount = theIntTable[3];
			// A limit below 1 is what ResetGame stores, so this branch restarts the run at area 1,
			// saves, and flags Start to finish the reset.
			if (itsEnemyAreaLimit < 1) {
				itsEnemyAreaLimit = 1;
				itsCurrentEnemyArea = 1;
				if (itsClearCount < 2) {
					theIntTable = UserPrefsManager.GetIntTable("04A12");
					// Only a value above 1 in table "04A12" can raise the clear count; with no table
					// it stays.
					int theSaveStatus = (theIntTable != null) ? theIntTable[1] : 0;
					if (1 < theSaveStatus) {
						itsClearCount = theSaveStatus;
					}
				}
				SaveStatus();
				itsResetFlag = true;
			}
			itsShortLevel = itsEnemyAreaLimit;
			// The long level folds clears into tens, e.g. 2 clears at limit 5 gives 25.
			itsLongLevel = itsClearCount * 10 + itsShortLevel;
		} else {
			itsEnemyAreaLimit = 1;
			itsCurrentEnemyArea = 1;
			itsWreckCount = 0;
			itsClearCount = 0;
			// Seeds the same four defaults as a string entry.
			UserPrefsManager.SetStringEntry("00A00","1 1 0 0");
			itsShortLevel = 1;
			itsLongLevel = 1;
		}
		if (0 < itsRecentBattleResult) {
			itsRecentBattleArea = itsCurrentEnemyArea;
		} else {
			itsRecentBattleArea = -1;
		}
		itsEnemyAreaNames = new string[10];
		for (int i = 0; i < 10; i++) {
			// Requires ten non-null field definitions; labels read like "3 : " followed by the
			// field name.
			itsEnemyAreaNames[i] = i.ToString("D") + " : " + itsFieldDefinitions[i].GetFieldName();
		}
	}

	public virtual IEnumerator Start() {
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		if (itsResetFlag) {
			// MailManager.ResetGame is deferred by one frame.
			yield return null;
			itsMailManager.ResetGame();
		}
	}

	public virtual void OnGUI() {
		GUI.matrix = itsGuiMatrix;
		if (itsHomeBaseManager.RefConsoleActive()) {
			GUI.BeginGroup(new Rect(610, 310, 180, 180));
			// The limit can reach 10 through CountBoss, so it is capped at 9 to stay inside the
			// ten names; row 0 is always drawn.
			int theAreaLimit = Mathf.Min(itsEnemyAreaLimit, 9);
			for (int i = 0; i <= theAreaLimit; i++) {
				GUI.Label(new Rect(20, i * 18, 160, 18), itsEnemyAreaNames[i], itsInfoStyle);
			}
			// The ">" marker sits on the row of the current area, 18 pixels per row.
			GUI.Label(new Rect(5, itsCurrentEnemyArea * 18, 15, 18), ">", itsInfoStyle);
			GUI.EndGroup();
		}
	}

	public virtual void SelectEnemyArea(int theIndex) {
		// A selection above the limit, or of the area already current, plays no sound and saves
		// nothing.
		if (theIndex <= itsEnemyAreaLimit && theIndex != itsCurrentEnemyArea) {
			GetComponent<AudioSource>().PlayOneShot(itsSelectSoundClip, itsSelectSoundVolume);
			itsCurrentEnemyArea = theIndex;
			SaveStatus();
		}
	}

	/// <summary>
	/// Leaves "2" for areas above 0 and "1" for area 0; the next Awake reads this entry, and only
	/// "1" marks a recent result.
	/// </summary>
	public virtual void CountSortie() {
		if (0 < itsCurrentEnemyArea) {
			UserPrefsManager.SetStringEntry("00C00", "2");
		} else {
			UserPrefsManager.SetStringEntry("00C00", "1");
		}
	}
	
	/// <summary>
	/// Wrecks count only while fighting at the frontier area below 9. Random.Range with ints yields
	/// 10 to 13, so the limit rises once the total exceeds the roll, e.g. 12 wrecks against a roll
	/// of 11. Returns the new limit, or 0 when it did not rise.
	/// </summary>
	public virtual int CountWrecks(int theCount) {
		int theImprovedArea = 0;
		if (itsCurrentEnemyArea == itsEnemyAreaLimit && itsCurrentEnemyArea < 9) {
			itsWreckCount += theCount;
			if (UnityEngine.Random.Range(10, 14) < itsWreckCount) {
				itsEnemyAreaLimit++;
				itsWreckCount = 0;
				// Mail ids run from 202 to 209 as the limit goes from 2 to 9.
				itsMailManager.SendMail(itsEnemyAreaLimit + 200);
				theImprovedArea = itsEnemyAreaLimit;
			}
			SaveStatus();
		}
		return theImprovedArea;
	}

	public virtual void CountBoss() {
		// Only a boss beaten in area 9 at limit 9 lifts the limit to 10.
		if (itsEnemyAreaLimit == 9 && itsCurrentEnemyArea == 9) {
			itsEnemyAreaLimit = 10;
			itsWreckCount = 0;
			itsMailManager.SendMail(210);
			SaveStatus();
		}
	}

	/// <summary>
	/// Storing limit and area 0 makes the next Awake take the restart branch, with the clear count
	/// already raised.
	/// </summary>
	public virtual void ResetGame() {
		itsEnemyAreaLimit = 0;
		itsCurrentEnemyArea = 0;
		itsWreckCount = 0;
		itsClearCount++;
		SaveStatus();
	}
	
	/// <summary>
	/// The table order must match what Awake reads: limit, current area, wrecks, clears.
	/// </summary>
	private void SaveStatus() {
		int[] theIntTable = new int[4];
		theIntTable[0] = itsEnemyAreaLimit;
		theIntTable[1] = itsCurrentEnemyArea;
		theIntTable[2] = itsWreckCount;
		theIntTable[3] = itsClearCount;
		UserPrefsManager.SetIntTable("00A00", theIntTable);
		itsShortLevel = itsEnemyAreaLimit;
		itsLongLevel = itsClearCount * 10 + itsShortLevel;
	}

	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}

}
