using UnityEngine;

/// <summary>
/// The mail clerk's conversation: it opens MailManager's window on the newest mail and closes it
/// on the next number key.
/// </summary>
[System.Serializable]
public class MailDialog : DialogManager {

	public MailManager itsMailManager;	// メール管理

	// [外部]次の会話行を返す
	public override string GetLine( int theKey ){

		string theLine = string.Empty;

		switch ( itsStep ) {

		// 挨拶
		case 0:
			theLine = ( itsMailManager.TestMail( false ) ) ? "1新しいメールが届いています。" : "1メール係です。";
			itsStep = 1;
			break;

		// 質問
		case 1:
			theLine = "3メールを読みますか？　[1]読む　[0]やめる";
			itsStep = 2;
			break;

		// 窓を開く
		case 2:
			if ( theKey == 1 ) {
				// Reading clears the new-mail flag, so StrategyGuide may send its next mail.
				itsMailManager.TestMail( true );
				itsMailManager.OpenDialog();
				theLine = "3数字キーでメールを閉じます。";
				itsStep = 3;
			}
			break;

		// 窓を閉じる
		case 3:
			itsMailManager.CloseDialog();
			itsStep = 4;
			break;

		}

		return theLine;

	}

}
