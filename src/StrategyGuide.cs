/*
 * About 1.25 seconds after start, advances a stored guide level by at most one step using
 * SortieManager's battle count and levels, then sends at most one guide mail. Level and sent count
 * live in table "06A00" and are written back only when something changed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StrategyGuide : MonoBehaviour {
	
	private MailManager itsMailManager;

	public virtual void Awake() {
		itsMailManager = (MailManager)GetComponent(typeof(MailManager));
	}

	public virtual IEnumerator Start() {
		yield return new WaitForSeconds(1.25f);
		int theGuideLevel;
		int theGuideDone;
		int[] thePrefsData = UserPrefsManager.GetIntTable("06A00");
		bool theUpdateFlag;
		if (thePrefsData != null) {
			theGuideLevel = thePrefsData[0];
			theGuideDone = thePrefsData[1];
			theUpdateFlag = false;
		} else {
			thePrefsData = new int[2];
			theGuideLevel = 0;
			theGuideDone = 0;
			theUpdateFlag = true;
		}
		// Only one step per load: a player with 10 battles at level 0 reaches level 1 now and
		// level 2 on the next load.
		switch (theGuideLevel) {
		case 0:
			if (0 < SortieManager.itsTotalBattleCount) {
				theGuideLevel = 1;
				theUpdateFlag = true;
			}
			break;
		case 1:
			if (4 < SortieManager.itsTotalBattleCount) {
				theGuideLevel = 2;
				theUpdateFlag = true;
			}
			break;
		case 2:
			if (1 < SortieManager.itsShortLevel) {
				theGuideLevel = 3;
				theUpdateFlag = true;
			}
			break;
		case 3:
			if (6 < SortieManager.itsShortLevel) {
				theGuideLevel = 4;
				theUpdateFlag = true;
			}
			break;
		case 4:
			if (8 < SortieManager.itsShortLevel) {
				theGuideLevel = 5;
				theUpdateFlag = true;
			}
			break;
		case 5:
			// Level 5 moves to 6 with no condition.
			theGuideLevel = 6;
			theUpdateFlag = true;
			break;
		case 6:
			if (10 < SortieManager.itsLongLevel) {
				theGuideLevel = 7;
				theUpdateFlag = true;
			}
			break;
		}
		// Mails go out one per load and only when MailManager.TestMail(false) returns false, so
		// the sent count catches up with the level gradually.
		if (theGuideDone < theGuideLevel && !itsMailManager.TestMail(false)) {
			theGuideDone++;
			theUpdateFlag = true;
			switch (theGuideDone) {
			case 1:
				itsMailManager.SendMail(222);
				break;
			case 2:
				itsMailManager.SendMail(223);
				break;
			case 3:
				itsMailManager.SendMail(224);
				break;
			case 4:
				// Id 225 is skipped; steps 4 to 7 map to 226 to 229.
				itsMailManager.SendMail(226);
				break;
			case 5:
				itsMailManager.SendMail(227);
				break;
			case 6:
				itsMailManager.SendMail(228);
				break;
			case 7:
				itsMailManager.SendMail(229);
				break;
			}
		}
		if (theUpdateFlag) {
			thePrefsData[0] = theGuideLevel;
			thePrefsData[1] = theGuideDone;
			UserPrefsManager.SetIntTable("06A00", thePrefsData);
		}
	}

}
