using UnityEngine;

/// <summary>
/// The gatekeeper's conversation: it sends the player back to the title, and once area 10 is open
/// it can start a new cycle first.
/// </summary>
[System.Serializable]
public class GateDialog : DialogManager {

	public GamePlayerController1 itsPlayerController;	// 操作管理
	public SortieManager itsSortieManager;				// 出撃管理

	// [外部]次の会話行を返す
	public override string GetLine( int theKey ){

		string theLine = string.Empty;

		switch ( itsStep ) {

		// 挨拶
		case 0:
			theLine = "1門番です。";
			itsStep = 1;
			break;

		// 質問
		case 1:
			// Area 10 is open when the area limit has reached 10 (SortieManager.CountBoss).
			if ( 9 < SortieManager.itsShortLevel ) {
				theLine = "3[1]開始画面に戻る　[2]新しい周回を始める　[0]やめる";
			}else{
				theLine = "3[1]開始画面に戻る　[0]やめる";
			}
			itsStep = 2;
			break;

		// 選択
		case 2:
			if ( theKey == 1 ) {
				// The request is taken once the dialog has ended and the log is idle.
				itsPlayerController.GobackRequest();
				theLine = "0開始画面に戻ります。";
				itsStep = 4;
			}else if ( theKey == 2 && 9 < SortieManager.itsShortLevel ) {
				theLine = "3最初のエリアからやり直します。よろしいですか？　[1]はい　[0]いいえ";
				itsStep = 3;
			}
			break;

		// 新しい周回
		case 3:
			if ( theKey == 1 ) {
				itsSortieManager.ResetGame();
				itsPlayerController.GobackRequest();
				theLine = "2新しい周回を始めます。開始画面に戻ります。";
			}
			itsStep = 4;
			break;

		}

		return theLine;

	}

}
