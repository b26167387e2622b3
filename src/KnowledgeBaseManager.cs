/*
 * Serves words from text-asset knowledge bases, one per call, across a session. The first GetData
 * call builds the base list (A alone, or A then B once the long level passes 10) and a session
 * table of distinct base indices reached by random forward steps from the last base read. Later
 * calls walk that table, split each base's text and return its words, then "." when a base runs
 * out. The access count and last base index persist under "05A99" and are rewritten each time a
 * new base starts.
 */
using UnityEngine;
using System;
public class KnowledgeBaseManager : MonoBehaviour {
public TextAsset[] itsKnowledgeBaseA;
public int itsKnowledgeBoundA;
public TextAsset[] itsKnowledgeBaseB;
public int itsKnowledgeBoundB;
public int itsTestIndex;
TextAsset[] itsKnowledgeBase;
int itsKnowledgeBound;
int itsAccessCount;
int itsKnowledgeCurrent;
int itsKnowledgeIndex;
int itsSessionCount;
int itsSessionLimit;
int[] itsSessionTable;
string[] itsKnowledgeTexts;
int itsKnowledgeSize;
int itsPhase;
public void  Awake (){
		int[] anInt = null;
		//保存データがあればそれを使用する.
		anInt = UserPrefsManager.GetIntTable("05A99");
		if (anInt != null) {
			itsAccessCount = anInt[0];
			// The saved value is the index plus 1, so a saved 0 restores -1, which means no base
			// has been read yet.
			itsKnowledgeCurrent = anInt[1]-1;
		}
		else {
			//保存データが無ければ, 読み込み回数と前回の知識番号を0.
			itsAccessCount = 0;
			itsKnowledgeCurrent = -1;
			//0で初期化する為に, 先に保存しておく.
			UserPrefsManager.SetStringEntry("05A99","0 0");
		}
		itsSessionCount = 0;
		itsPhase = 0;
	}
//読み込み回数と前回の知識番号をincrementして, 知識base番号を正規化する.
public String GetData(int theKey) {
		String myRetString = null;
		if (itsPhase == 0) {
			//セッションを初期化する.
			++itsAccessCount;
			SetupKnowledgeBase();
			SetupSessionTable();
			//ここまで初期化処理.
			itsPhase = 1;
		}
		if (itsPhase == 1) {
			//次の知識baseを読み込んでいるかどうかを確認する.
			++itsSessionCount;
			// Once every table entry is used, the phase stays at 1 and GetData returns null on
			// every later call.
			if (itsSessionLimit >= itsSessionCount) {
				//知識base番号を保存しておく.
				itsKnowledgeCurrent = itsSessionTable[itsSessionCount-1];
				if (Application.isEditor) print("Knowledge "+itsKnowledgeCurrent.ToString()+" "+itsKnowledgeBase[itsKnowledgeCurrent].name);
				//knowledgeBaseのTextAssetを取得して分割する.
				itsKnowledgeTexts = itsKnowledgeBase[itsKnowledgeCurrent].text.Split();
				itsKnowledgeSize = itsKnowledgeTexts.Length;
				itsKnowledgeIndex = -1;
				SaveSettings();
				//ここまで知識baseの読み込み.
				itsPhase = 2;
			}
		}
		if (itsPhase == 2) {
			//一つの知識baseにある知識を1件ずつ returnする.
			++itsKnowledgeIndex;
			if (itsKnowledgeIndex < itsKnowledgeSize)
				myRetString = itsKnowledgeTexts[itsKnowledgeIndex];
			else {
				// "." marks the end of one base, and the next call loads the following table
				// entry.
				myRetString = ".";
				itsPhase = 1;
			}
		}
		return myRetString;
	}
//KnowledgeBaseTableの内容をKnowledgeBaseにコピーする.
void  SetupKnowledgeBase (){
		//カウンタ.
		int i;
		int j;
		if (10 >= SortieManager.itsLongLevel)
			itsKnowledgeBound = itsKnowledgeBoundA;
		else
			//フラグが true の場合は, KnowledgeBaseA と KnowledgeBaseB を結合する.
			itsKnowledgeBound = itsKnowledgeBoundA + itsKnowledgeBoundB;
		itsKnowledgeBase = new TextAsset[itsKnowledgeBound];
		//ここまで領域確保.
		i = 0;
		for (j=0; j<itsKnowledgeBoundA; ++j) {
			itsKnowledgeBase[i] = itsKnowledgeBaseA[j];
			++i;
		}
		if (10 < SortieManager.itsLongLevel)
			for (j=0; j<itsKnowledgeBoundB; ++j) {
				itsKnowledgeBase[i] = itsKnowledgeBaseB[j];
				++i;
			}
		if (Application.isEditor) print("Knowledge Size="+itsKnowledgeBound.ToString());
	}
//セッションテーブルを書ける.
void  SetupSessionTable (){
		//itsKnowledgeBound段.
		int i;
		int j;
		//読込前回番号+1からランダムステップをとり剰余計算で知識base番号を算出する.
		//0は確定.
		int anIndex;
		bool[] myTrial;
		// On the very first read, the session holds base 0 alone.
		if (0 > itsKnowledgeCurrent){
			itsSessionLimit = 01;
			itsSessionTable = new int[01];
			itsSessionTable[0] = 0;
			anIndex = 0;
		} else {
			// Integer Range excludes its upper bound, so the random cap is 8 to 11. With a bound
			// of 30, round(20.1) gives 20, and an access count of 5 then sets the limit to 5.
			itsSessionLimit = Mathf.Min(itsAccessCount, Mathf.Min(UnityEngine.Random.Range(08,12),Mathf.RoundToInt(itsKnowledgeBound*0.67f)));
			//itsKnowledgeBound段のフラグ配列. 0を確定, 1以外を未確定.
			itsSessionTable = new int[itsSessionLimit];
			myTrial = new bool[itsKnowledgeBound];
			myTrial[0] = true;
			for (i=1; i<itsKnowledgeBound; ++i) myTrial[i] = false;
			//2-4(≪25)は探索数.
			//itsTestIndex < itsKnowledgeBound評価の順番に注意!! 
			if (0 < itsTestIndex&&itsTestIndex<itsKnowledgeBound) anIndex = itsTestIndex;
			else{
				// The step is 2 to 4. For example, last base 5, step 3 and bound 30 give 8.
				anIndex = (itsKnowledgeCurrent+UnityEngine.Random.Range(02,05))%itsKnowledgeBound;
				// Base 0 is taken, so the pick moves on to the next free one, as the picks below do.
				if (0 == anIndex) anIndex = 1;
				if (Application.isEditor&&(0<itsTestIndex)) print("wrong value "+itsTestIndex.ToString()+" on itsTestIndex.");
			}
			itsSessionTable[0] = anIndex;
			myTrial[anIndex] = true;
			//2-6(≪25)は探索間隔.
			if (1 < itsSessionLimit)
				for (i=1; i<itsSessionLimit; ++i) {
					// Steps of 2 to 6 follow the previous pick. A taken slot is replaced by the
					// first free slot found scanning forward with wraparound, so entries stay
					// distinct and base 0, marked at the start, is passed over while free slots
					// remain.
					anIndex = (anIndex+UnityEngine.Random.Range(02,07))%itsKnowledgeBound;
					if (myTrial[anIndex])
						for (j=1; j<itsKnowledgeBound; ++j)
							if (!myTrial[(anIndex+j)%itsKnowledgeBound])
							{
								anIndex = (anIndex+j)%itsKnowledgeBound;
								break;
							}
					itsSessionTable[i] = anIndex;
					myTrial[anIndex] = true;
				}
        }
	}
void  SaveSettings (){
		int[] anInt;
		//値を保存しておく.
		anInt = new int[2];
		anInt[0] = itsAccessCount;
		// Stored plus 1 so that the -1 start value saves as 0.
		anInt[1] = itsKnowledgeCurrent+1;
		UserPrefsManager.SetIntTable("05A99",anInt);
	}
}
