/*
 * Remembers two shrine flags, A and B, saved under "06A02" together with a third hold value. Awake
 * restores both flags only when saved data exists and its third value is positive; otherwise it
 * clears them, and in either case it saves at once. SetLuck lights a flag and saves it, and
 * RefLuck reports it.
 */
using UnityEngine;
public class LuckyShrine : MonoBehaviour {
//保存項目.
int itsLuckLevelA;
int itsLuckLevelB;
int itsLuckHold;
public void  Awake (){
		int[] anInt;
		//保存データがあればそれを使用する.
		anInt = UserPrefsManager.GetIntTable("06A02");
		if (null != anInt)
			if (0 < anInt[2]){
				itsLuckLevelA = anInt[0];
				itsLuckLevelB = anInt[1];
			}
			else{
				itsLuckLevelA = 0;
				itsLuckLevelB = 0;
			}
		else {
			itsLuckLevelA = 0;
			itsLuckLevelB = 0;
		}
		itsLuckHold = 0;
		SaveStatus();
	}
//祠の幻を灯す.
public void  SetLuck(int theIndex) {
		if (1 == theIndex){
			itsLuckLevelA = 1;
			SaveStatus();
			if (Application.isEditor) print("LuckyShrine A");
		} else if (2 == theIndex){
			itsLuckLevelB = 1;
			SaveStatus();
			if (Application.isEditor) print("LuckyShrine B");
		}
	}
//祠の幻を灯しているかどうか返す.
public bool RefLuck(int theIndex) {
		bool myResult;
		// Indexes other than 1 and 2 report false.
		if (1 == theIndex) myResult = (0<itsLuckLevelA);
		else if (2 == theIndex) myResult = (0<itsLuckLevelB);
		else myResult = false;
		return myResult;
	}
void  SaveStatus (){
		int[] anInt;
		//値を保存しておく.
		anInt = new int[3];
		anInt[0] = itsLuckLevelA;
		anInt[1] = itsLuckLevelB;
		anInt[2] = itsLuckHold;
		UserPrefsManager.SetIntTable("06A02",anInt);
	}
}
