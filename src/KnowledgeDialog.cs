using UnityEngine;

/// <summary>
/// The archivist's conversation: it reads KnowledgeBaseManager's lines one by one, asks at the
/// end of each file whether to go on, and stops when the session has no more files.
/// </summary>
[System.Serializable]
public class KnowledgeDialog : DialogManager {

	public KnowledgeBaseManager itsKnowledgeBaseManager;	// 知識管理

	// [外部]次の会話行を返す
	public override string GetLine( int theKey ){

		string theLine = string.Empty;
		string theData;

		switch ( itsStep ) {

		// 挨拶
		case 0:
			theLine = "1資料係です。";
			itsStep = 1;
			break;

		// 質問
		case 1:
			theLine = "3資料を読みますか？　[1]読む　[0]やめる";
			itsStep = 2;
			break;

		// 選択
		case 2:
			if ( theKey == 1 ) {
				itsStep = 3;
				goto case 3;
			}
			break;

		// 資料を読む
		case 3:
			// A file ends with "." and the session with null.
			theData = itsKnowledgeBaseManager.GetData( theKey );
			if ( theData == null ) {
				theLine = "1今日の資料はここまでです。";
				itsStep = 4;
			}else if ( theData == "." ) {
				theLine = "3続きを読みますか？　[1]読む　[0]やめる";
				itsStep = 2;
			}else{
				theLine = theData;
			}
			break;

		}

		return theLine;

	}

}
