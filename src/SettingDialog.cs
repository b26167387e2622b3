using UnityEngine;

/// <summary>
/// The settings NPC's conversation, on the same object as PlayerSettingManager: the volume is
/// adjusted with Thrust until a number key, or meddler mode is switched.
/// </summary>
[System.Serializable]
public class SettingDialog : DialogManager {

	PlayerSettingManager itsPlayerSettingManager;	// 設定管理

	// [外部]初期化
	public void Awake(){
		itsPlayerSettingManager = (PlayerSettingManager)GetComponent( typeof( PlayerSettingManager ) );
	}

	// [外部]次の会話行を返す
	public override string GetLine( int theKey ){

		string theLine = string.Empty;

		switch ( itsStep ) {

		// 挨拶
		case 0:
			theLine = "1設定係です。";
			itsStep = 1;
			break;

		// 質問
		case 1:
			theLine = "3[1]音量の調節　[2]お節介モードの切替（現在：" + ( ( PlayerSettingManager.isMeddlerMode ) ? "オン" : "オフ" ) + "）　[0]やめる";
			itsStep = 2;
			break;

		// 選択
		case 2:
			if ( theKey == 1 ) {
				itsPlayerSettingManager.StartVolumeSetting();
				theLine = "3上下の矢印キーで音量を変えて下さい。数字キーで終わります。";
				itsStep = 3;
			}else if ( theKey == 2 ) {
				itsPlayerSettingManager.ToggleMeddlerMode();
				theLine = "2お節介モードを" + ( ( PlayerSettingManager.isMeddlerMode ) ? "オン" : "オフ" ) + "にしました。";
				itsStep = 4;
			}
			break;

		// 音量を保存する
		case 3:
			itsPlayerSettingManager.EndVolumeSetting();
			theLine = "2音量を保存しました。";
			itsStep = 4;
			break;

		}

		return theLine;

	}

}
