using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The home base's armament lab, the conversation of the NPC that also carries
/// EnemyCatalogueManager. On each talk it turns in the booty (01C00); then it equips slots 1 to 12
/// (01B00) or shows the catalogue with its model in the sub-window.
/// </summary>
[System.Serializable]
public class ArmamentLab : DialogManager {
	public GameObject				itsArmamentStore;
	public SortieManager			itsSortieManager;
	public SubWindowController		itsSubWindowController;
	private ArmamentStoreManager	itsArmamentStoreManager;
	private EnemyCatalogueManager	itsEnemyCatalogueManager;
	private Queue<string>			itsLines;
	private int[]					itsEquippedIndex;
	private int						itsPage;
	private int						itsSlot;

	public virtual void Awake(){
		// The store is cloned, as ArmamentManager does, so that its Start reads the unlocked list
		// (01A00); the template under the inactive holder never starts.
		itsArmamentStoreManager = Instantiate (itsArmamentStore).GetComponent<ArmamentStoreManager> ();
		itsEnemyCatalogueManager = GetComponent<EnemyCatalogueManager> ();
		itsLines = new Queue<string> ();
	}
	// end of Awake

	public virtual ArmamentStoreManager RefArmamentStoreManager(){
		return itsArmamentStoreManager;
	}
	// end of RefArmamentStoreManager

	public override void StartDialog(Transform thePlayerTransform, int theDirection){
		int[]	theTable;
		
		base.StartDialog (thePlayerTransform, theDirection);
		// Saved entry i-1 is slot i, as ArmamentManager reads it; a shorter table leaves the rest
		// empty.
		itsEquippedIndex = new int[12];
		theTable = UserPrefsManager.GetIntTable ("01B00");
		if (theTable != null) System.Array.Copy (theTable, itsEquippedIndex, Mathf.Min (theTable.Length, 12));
		itsLines.Clear ();
		itsLines.Enqueue ("1武装研究所です。");
		TurnInBooty ();
		ShowMenu ();
	}
	// end of StartDialog

	public override string GetLine(int theKey){
		// Lines already queued go first; an empty queue means the last line asked or waited.
		if (itsLines.Count == 0) Answer (theKey);
		return (0 < itsLines.Count) ? itsLines.Dequeue () : string.Empty;
	}
	// end of GetLine

	private void Answer(int theKey){
		int		theIndex;
		
		switch (itsStep){
			// 1 the menu
			case 1:
				if (theKey == 1){
					ShowSlots (0);
				}else if (theKey == 2){
					itsStep = 4;
					Answer (-1);
				}
				break;
			
			// 2 a slot on the page: [1] to [6], [7] the other page
			case 2:
				if (0 < theKey && theKey < 7){
					itsSlot = itsPage * 6 + theKey;
					ShowArmaments (0);
				}else if (theKey == 7){
					ShowSlots (1 - itsPage);
				}else{
					ShowMenu ();
				}
				break;
			
			// 3 an armament for the slot: [1] to [6], [7] the next page, [8] none
			case 3:
				theIndex = itsPage * 6 + theKey;
				if (0 < theKey && theKey < 7 && theIndex < itsArmamentStoreManager.GetSize ()){
					Equip (theIndex);
				}else if (theKey == 7){
					ShowArmaments (((itsPage + 1) * 6 + 1 < itsArmamentStoreManager.GetSize ()) ? itsPage + 1 : 0);
				}else if (theKey == 8){
					Equip (0);
				}else{
					ShowSlots ((itsSlot - 1) / 6);
				}
				break;
			
			// 4 and 5 wait on type 4 lines: a window still closing cannot open, and one still
			// opening cannot close.
			case 4:
				if (itsSubWindowController.CloseTest ()){
					itsSubWindowController.OpenWindow ();
					itsEnemyCatalogueManager.OpenDialog ();
					itsStep = 5;
				}
				itsLines.Enqueue ("4図鑑を準備しています。");
				break;
			
			case 5:
				if (itsSubWindowController.OpenTest ()){
					itsLines.Enqueue ("3数字キーで図鑑を閉じます。");
					itsStep = 6;
				}else{
					itsLines.Enqueue ("4図鑑を準備しています。");
				}
				break;
			
			// 6 any key closes the catalogue
			case 6:
				itsEnemyCatalogueManager.CloseDialog ();
				itsSubWindowController.CloseWindow ();
				ShowMenu ();
				break;
		}
	}
	// end of Answer

	private void TurnInBooty(){
		int[]	theBooty;
		int		theAreaLimit;
		int		theSize;
		int		theLevel;
		string	theName;
		
		theBooty = UserPrefsManager.GetIntTable ("01C00");
		if (theBooty != null){
			itsLines.Enqueue ("1持ち帰った残骸を引き取ります。");
			theAreaLimit = SortieManager.itsShortLevel;
			// A wreck carries its enemy's id, which is also the id of that enemy's armament. Id 12,
			// the Central Fort, opens area 10.
			foreach (int theId in theBooty){
				if (0 < theId){
					theSize = itsArmamentStoreManager.GetSize ();
					theLevel = itsArmamentStoreManager.CountWrecks (theId, 1);
					// A raised level that also lengthened the list is an unlock.
					if (0 < theLevel){
						theName = itsArmamentStoreManager.GetItemByEntry (theId).GetComponent<ArmamentAction> ().GetDisplayName ();
						if (theSize < itsArmamentStoreManager.GetSize ()){
							itsLines.Enqueue ("2" + theName + "が使えるようになりました。");
						}else{
							itsLines.Enqueue ("2" + theName + "のレベルが" + theLevel.ToString ("D") + "になりました。");
						}
					}
					itsEnemyCatalogueManager.AddEnemy (theId);
					itsSortieManager.CountWrecks (1);
					if (theId == 12) itsSortieManager.CountBoss ();
				}
			}
			if (theAreaLimit < SortieManager.itsShortLevel) itsLines.Enqueue ("2出撃できるエリアが増えました。メールを確認して下さい。");
			UserPrefsManager.DeleteEntry ("01C00");
			UserPrefsManager.SaveEntries ();
		}
	}
	// end of TurnInBooty

	private void ShowMenu(){
		itsLines.Enqueue ("3[1]装備の変更　[2]敵機図鑑　[0]やめる");
		itsStep = 1;
	}
	// end of ShowMenu

	private void ShowSlots(int thePage){
		int		theSlot;
		
		itsPage = thePage;
		for (theSlot = thePage * 6 + 1; theSlot <= thePage * 6 + 6; theSlot++){
			itsLines.Enqueue ("0[" + (theSlot - thePage * 6).ToString ("D") + "] スロット" + theSlot.ToString ("D") + "：" + GetArmamentName (itsEquippedIndex[theSlot - 1]));
		}
		itsLines.Enqueue ("3装備を変えるスロットは？　[7]次の頁　[0]戻る");
		itsStep = 2;
	}
	// end of ShowSlots

	private void ShowArmaments(int thePage){
		int		theIndex;
		
		itsPage = thePage;
		// Store index 0 is always slot 0, so the list starts at index 1.
		if (itsArmamentStoreManager.GetSize () < 2) itsLines.Enqueue ("0装備できる武装が有りません。");
		for (theIndex = thePage * 6 + 1; theIndex <= thePage * 6 + 6 && theIndex < itsArmamentStoreManager.GetSize (); theIndex++){
			itsLines.Enqueue ("0[" + (theIndex - thePage * 6).ToString ("D") + "] " + GetArmamentName (theIndex));
		}
		itsLines.Enqueue ("3スロット" + itsSlot.ToString ("D") + "に装備する武装は？　[7]次の頁　[8]外す　[0]戻る");
		itsStep = 3;
	}
	// end of ShowArmaments

	private void Equip(int theIndex){
		itsEquippedIndex[itsSlot - 1] = theIndex;
		UserPrefsManager.SetIntTable ("01B00", itsEquippedIndex);
		UserPrefsManager.SaveEntries ();
		// The slot list that follows shows the change.
		ShowSlots ((itsSlot - 1) / 6);
	}
	// end of Equip

	private string GetArmamentName(int theIndex){
		ArmamentAction	theArmament;
		string			theName;
		
		// Index 0 and indices past the list are empty, as ArmamentManager treats them.
		theName = "－";
		if (0 < theIndex && theIndex < itsArmamentStoreManager.GetSize ()){
			theArmament = itsArmamentStoreManager.GetItem (theIndex).GetComponent<ArmamentAction> ();
			theName = theArmament.GetDisplayName ();
			// The level is shown only for armaments with more than one level, as in the battle list.
			if (1 < theArmament.GetMaxLevel ()) theName += "_" + theArmament.GetPlayerLevel ().ToString ("D");
		}
		return theName;
	}
	// end of GetArmamentName

}
// end of ArmamentLab
