using UnityEngine;

/// <summary>
/// The helper's conversation: while WeaklingHelper has help pending it offers it. SetWeakling
/// raises the flagged armaments' level limits, and the lab's store brings the unlocked armaments
/// up to them.
/// </summary>
[System.Serializable]
public class WeaklingDialog : DialogManager {

	public WeaklingHelper itsWeaklingHelper;	// 支援管理
	public ArmamentLab itsArmamentLab;			// 武装研究所

	int itsIndex;	// 武装の番号

	// [外部]次の会話行を返す
	public override string GetLine( int theKey ){

		string theLine = string.Empty;
		ArmamentStoreManager theStore;
		int theLevel;

		switch ( itsStep ) {

		// 挨拶
		case 0:
			if ( 0 < itsWeaklingHelper.RefWeaklingStatus() ) {
				theLine = "1苦戦しているようですね。お手伝いしましょう。";
				itsStep = 1;
			}else{
				theLine = "1今はお手伝いすることは有りません。";
				itsStep = 4;
			}
			break;

		// 質問
		case 1:
			theLine = "3装備を強化しますか？　[1]はい　[0]いいえ";
			itsStep = 2;
			break;

		// 支援する
		case 2:
			if ( theKey == 1 ) {
				itsWeaklingHelper.SetWeakling();
				theLine = "2装備を強化します。";
				itsIndex = 0;
				itsStep = 3;
			}else{
				itsStep = 4;
			}
			break;

		// 強化した武装を伝える
		case 3:
			// A turn-in of no wrecks raises a level that is below its limit by one, as the next
			// wreck would; one line for each armament raised.
			theStore = itsArmamentLab.RefArmamentStoreManager();
			while ( theLine.Length == 0 && itsIndex < theStore.GetSize() ) {
				theLevel = theStore.CountWrecks( theStore.GetId( itsIndex ), 0 );
				if ( 0 < theLevel ) {
					theLine = "2" + theStore.GetItem( itsIndex ).GetComponent<ArmamentAction>().GetDisplayName() + "のレベルが" + theLevel.ToString( "D" ) + "になりました。";
				}
				itsIndex++;
			}
			break;

		}

		return theLine;

	}

}
