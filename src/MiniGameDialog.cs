using UnityEngine;

/// <summary>
/// The game keeper's conversation: it opens the mini game, gives its help lines in meddler mode
/// and closes the game on the next number key.
/// </summary>
[System.Serializable]
public class MiniGameDialog : DialogManager {

	public MiniGameManager itsMiniGameManager;	// ミニゲーム管理

	int itsHelpIndex;	// 説明の行番号

	// [外部]次の会話行を返す
	public override string GetLine( int theKey ){

		string theLine = string.Empty;
		string theHelp;

		switch ( itsStep ) {

		// 挨拶
		case 0:
			theLine = "1遊戯係です。";
			itsStep = 1;
			break;

		// 質問
		case 1:
			theLine = "3ミニゲームで遊びますか？　[1]遊ぶ　[0]やめる";
			itsStep = 2;
			break;

		// ゲームを開く
		case 2:
			if ( theKey == 1 ) {
				itsMiniGameManager.OpenGame();
				itsHelpIndex = 1;
				itsStep = 3;
				goto case 3;
			}
			break;

		// 説明を表示する
		case 3:
			// Help lines run from 1 until the game returns an empty one.
			theHelp = ( PlayerSettingManager.isMeddlerMode ) ? itsMiniGameManager.GetHelpString( itsHelpIndex ) : string.Empty;
			if ( 0 < theHelp.Length ) {
				theLine = "0" + theHelp;
				itsHelpIndex++;
			}else{
				theLine = "3数字キーでゲームを終わります。";
				itsStep = 4;
			}
			break;

		// ゲームを閉じる
		case 4:
			itsMiniGameManager.CloseGame();
			itsStep = 5;
			break;

		}

		return theLine;

	}

}
