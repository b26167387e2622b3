/*
 * Decides whether a struggling player gets armament help, keeping level, pending status and
 * applied count in table "06A01". Start waits 1.35 seconds, reads SortieManager's long level and
 * battle count, and either assigns a help level 1 to 5 or clears an assigned one once the player
 * has progressed. SetWeakling applies the pending help by forcing armament levels, and OnGUI shows
 * a picture for the number of times help was applied.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WeaklingHelper : MonoBehaviour {

	private HomeBaseManager itsHomeBaseManager;

	private ArmamentStoreManager itsArmamentStoreManager;

	public GameObject itsArmamentStore;

	private int itsWeaklingLevel;

	private int itsWeaklingStatus;

	private int itsWeaklingCount;

	public Texture2D[] itsWeaklingPicture;

	private Matrix4x4 itsGuiMatrix;

	public virtual void Awake() {
		itsHomeBaseManager = GetComponent<HomeBaseManager>();
		int[] thePrefsData = UserPrefsManager.GetIntTable("06A01");
		if (thePrefsData != null) {
			itsWeaklingLevel = thePrefsData[0];
			itsWeaklingStatus = thePrefsData[1];
			itsWeaklingCount = thePrefsData[2];
		} else {
			itsWeaklingLevel = 0;
			itsWeaklingStatus = 0;
			itsWeaklingCount = 0;
			SaveStatus();
		}
	}

	public virtual IEnumerator Start() {
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		// The armament store component is fetched only after this wait, so GetArmamentLevel and
		// SetWeakling need it to have passed.
		yield return new WaitForSeconds(1.35f);
		itsArmamentStoreManager = itsArmamentStore.GetComponent<ArmamentStoreManager>();
		int theLongLevel = SortieManager.itsLongLevel;
		int theBattleCount = SortieManager.itsTotalBattleCount;
		if (itsWeaklingLevel < 1) {
			// Offers start only for long levels 1 to 9; each later test checks the level is still
			// 0, so the first match wins.
			if (0 < theLongLevel && theLongLevel < 10) {
				if (theLongLevel < 2 && 19 < theBattleCount && (GetArmamentLevel(26) < 2 || GetArmamentLevel(33) < 2)) {
					itsWeaklingLevel = 1;
					itsWeaklingStatus = 1;
					SaveStatus();
				}
				// Example: long level 2, 70 battles and armament 31 at level 1 fails the first
				// test on long level and passes this one, giving level 2.
				if (itsWeaklingLevel < 1 && theLongLevel < 3 && 59 < theBattleCount && (GetArmamentLevel(31) < 2 || GetArmamentLevel(43) < 2)) {
					itsWeaklingLevel = 2;
					itsWeaklingStatus = 1;
					SaveStatus();
				}
				if (itsWeaklingLevel < 1 && theLongLevel < 4 && 99 < theBattleCount && (GetArmamentLevel(46) < 2 || GetArmamentLevel(53) < 1 || GetArmamentLevel(63) < 2)) {
					itsWeaklingLevel = 3;
					itsWeaklingStatus = 1;
					SaveStatus();
				}
				if (itsWeaklingLevel < 1 && theLongLevel < 7 && 199 < theBattleCount && (GetArmamentLevel(14) < 2 || GetArmamentLevel(58) < 2 || GetArmamentLevel(84) < 2)) {
					itsWeaklingLevel = 4;
					itsWeaklingStatus = 1;
					SaveStatus();
				}
				// Level 5 has no long-level cap beyond the outer check.
				if (itsWeaklingLevel < 1 && 299 < theBattleCount && (GetArmamentLevel(17) < 2 || GetArmamentLevel(30) < 2 || GetArmamentLevel(80) < 2)) {
					itsWeaklingLevel = 5;
					itsWeaklingStatus = 1;
					SaveStatus();
				}
			}
		} else {
			switch (itsWeaklingLevel) {
			case 1:
				// Help is withdrawn once the long level passes the cap for this level or every
				// listed armament reaches its threshold.
				if (1 < theLongLevel || (1 < GetArmamentLevel(26) && 1 < GetArmamentLevel(33))) {
					itsWeaklingLevel = 0;
					itsWeaklingStatus = 0;
					SaveStatus();
				}
				break;
			case 2:
				if (2 < theLongLevel || (1 < GetArmamentLevel(31) && 1 < GetArmamentLevel(43))) {
					itsWeaklingLevel = 0;
					itsWeaklingStatus = 0;
					SaveStatus();
				}
				break;
			case 3:
				if (3 < theLongLevel || (1 < GetArmamentLevel(46) && 0 < GetArmamentLevel(53) && 1 < GetArmamentLevel(63))) {
					itsWeaklingLevel = 0;
					itsWeaklingStatus = 0;
					SaveStatus();
				}
				break;
			case 4:
				if (6 < theLongLevel || (1 < GetArmamentLevel(14) && 1 < GetArmamentLevel(58) && 1 < GetArmamentLevel(84))) {
					itsWeaklingLevel = 0;
					itsWeaklingStatus = 0;
					SaveStatus();
				}
				break;
			case 5:
				if (9 < theLongLevel || (1 < GetArmamentLevel(17) && 1 < GetArmamentLevel(30) && 1 < GetArmamentLevel(80))) {
					itsWeaklingLevel = 0;
					itsWeaklingStatus = 0;
					SaveStatus();
				}
				break;
			}
		}
	}

	private int GetArmamentLevel(int theArmamentId) {
		// Looks an armament up by entry id and returns its player level from ArmamentAction.
		return itsArmamentStoreManager.GetItemByEntry(theArmamentId).GetComponent<ArmamentAction>().GetPlayerLevel();
	}

	public virtual void OnGUI() {
		if (itsHomeBaseManager.RefConsoleActive() && 0 < itsWeaklingCount) {
			useGUILayout = false;
			GUI.matrix = itsGuiMatrix;
			GUI.BeginGroup(new Rect(610, 110, 180, 80));
			// Count 1 shows the first picture; counts past the array length keep showing the last
			// one.
			GUI.DrawTexture(new Rect(40, 0, 100, 68), itsWeaklingPicture[Mathf.Min(itsWeaklingCount, itsWeaklingPicture.Length) - 1]);
			GUI.EndGroup();
		}
	}

	public virtual int RefWeaklingLevel() {
		return itsWeaklingLevel;
	}

	public virtual int RefWeaklingStatus() {
		return itsWeaklingStatus;
	}

	public virtual int RefWeaklingCount() {
		return itsWeaklingCount;
	}

	public virtual void SetWeakling() {
		// Only pending help (status above 0) is applied; without it the call does nothing.
		if (0 < itsWeaklingStatus) {
			switch (itsWeaklingLevel) {
			// Cases fall through with goto, so a level applies its own items and all lower levels'
			// items: level 3 forces 46, 53 (to 1), 63, then 31, 43, then 26, 33.
			case 5:
				itsArmamentStoreManager.GetItemByEntry(17).GetComponent<ArmamentAction>().ForceLevel(2);
				itsArmamentStoreManager.GetItemByEntry(30).GetComponent<ArmamentAction>().ForceLevel(2);
				itsArmamentStoreManager.GetItemByEntry(80).GetComponent<ArmamentAction>().ForceLevel(2);
				goto case 4;
			case 4:
				itsArmamentStoreManager.GetItemByEntry(14).GetComponent<ArmamentAction>().ForceLevel(2);
				itsArmamentStoreManager.GetItemByEntry(58).GetComponent<ArmamentAction>().ForceLevel(2);
				itsArmamentStoreManager.GetItemByEntry(84).GetComponent<ArmamentAction>().ForceLevel(2);
				goto case 3;
			case 3:
				itsArmamentStoreManager.GetItemByEntry(46).GetComponent<ArmamentAction>().ForceLevel(2);
				itsArmamentStoreManager.GetItemByEntry(53).GetComponent<ArmamentAction>().ForceLevel(1);
				itsArmamentStoreManager.GetItemByEntry(63).GetComponent<ArmamentAction>().ForceLevel(2);
				goto case 2;
			case 2:
				itsArmamentStoreManager.GetItemByEntry(31).GetComponent<ArmamentAction>().ForceLevel(2);
				itsArmamentStoreManager.GetItemByEntry(43).GetComponent<ArmamentAction>().ForceLevel(2);
				goto case 1;
			case 1:
				itsArmamentStoreManager.GetItemByEntry(26).GetComponent<ArmamentAction>().ForceLevel(2);
				itsArmamentStoreManager.GetItemByEntry(33).GetComponent<ArmamentAction>().ForceLevel(2);
				break;
			}
			// Clearing the status prevents a second application until Start assigns help again.
			itsWeaklingStatus = 0;
			itsWeaklingCount++;
			SaveStatus();
		}
	}

	private void SaveStatus() {
		int[] thePrefsData = new int[3];
		thePrefsData[0] = itsWeaklingLevel;
		thePrefsData[1] = itsWeaklingStatus;
		thePrefsData[2] = itsWeaklingCount;
		UserPrefsManager.SetIntTable("06A01", thePrefsData);
	}

	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}

}
