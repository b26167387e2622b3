/*
 * Runs the title screen, where the player picks one of nine save slots, renames or erases it,
 * reads help pages, then starts the game or quits. The integer itsPhase drives all of it. The
 * Start coroutine fades in, opens the menu at phase 1 and waits until input sets 6 (start) or 8
 * (exit). It then fades out and either loads the HomeBase scene or quits. Update reads slot keys
 * in phase 1 and erases a name letter by letter in phase 4. OnGUI draws each phase, and its
 * buttons move between phases 1 to 5. Saved data goes through UserPrefsManager, both its static
 * calls and the instance on this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

[System.Serializable]
public class EntranceHallManager : MonoBehaviour {

	//----本インスタンス定数定義--------

	public GameObject		itsFaderPlane;				//フェードイン／アウト用プレーン
	public TextAsset[]		itsHelpTexts;				//ヘルプ用データ
	public AudioClip		itsSelectSoundClip;
	public float			itsSelectSoundVolume;
	public AudioClip		itsDeleteSoundClip;
	public float			itsDeleteSoundVolume;
	public AudioClip		itsReadySoundClip;			//データ読み込み用効果音
	public float			itsReadySoundVolume;
	public AudioClip		itsOpeningSoundClip;		//オープニング音
	public float			itsOpeningSoundVolume;
	public GUIStyle			itsDisplayStyle;			//メッセージ表示設定
	public GUIStyle			itsHiliteStyle;				//選択項目強調表示設定
	public GUIStyle			itsDimStyle;				//選択以外の表示設定
	public GUIStyle			itsEditingStyle;			//入力用文字列表示設定
	public GUIStyle			itsMessageStyle;			//説明文表示設定
	public GUIStyle			itsInformStyle;				//メッセージ表示設定
	public GUIStyle			itsLoadingStyle;			//メッセージ表示設定
	public GUIStyle			itsVersionStyle;			//バージョン表示設定
	public GUIStyle			itsHelpStyle;				//説明文表示設定
	public GUIStyle			itsPageLtStyle;				//説明文ページネーション表示設定
	public GUIStyle			itsPageRtStyle;				//説明文ページネーション表示設定
	public GUIStyle			itsButtonStyle;				//汎用ボタン表示設定
	public Texture2D		itsBlankButtonPicture;		//空白状ボタン
	public Texture2D 		itsEditFieldPicture;		//編集フィールド
	public Texture2D		itsByePicture;				//終了メッセージ

	public TextAsset		itsVersionTextData;			//バージョン表示

	//----本インスタンス変数定義--------

	static string[]			itsSelectButtonName = null;

	UserPrefsManager		itsUserPrefsManager;

	/// <summary>
	/// Selected slot, 1 to 9, used as the index into itsEntryName.
	/// </summary>
	int						itsCurrentEntry;			//カレント記録名
	/// <summary>
	/// 0 setup, 1 menu, 2 rename, 3 erase confirm, 4 erasing, 5 help, 6 start requested, 7 loading,
	/// 8 exit requested, 9 goodbye picture, 10 editor-only closed message.
	/// </summary>
	int						itsPhase;					//フェイズ
	int						itsHelpPage;				//ページ

	string					itsHelpString;				//説明文文字列
	string					itsPageLtString;			//ページネーション文字列
	string					itsPageRtString;			//ページネーション文字列

	/// <summary>
	/// Ten slots, but only 1 to 9 are filled and shown; slot 0 stays null.
	/// </summary>
	string[]				itsEntryName;				//記録名

	/// <summary>
	/// Time.time after which the next erase step in phase 4 may run.
	/// </summary>
	float					itsWaitTime;				//バージョンテキスト内

	string					itsVersionText;				//バージョンテキスト

	/// <summary>
	/// Assigned to GUI.matrix at the top of every OnGUI call, so all the hard-coded rectangles
	/// below are transformed by it.
	/// </summary>
	Matrix4x4				itsGuiMatrix;

	//----本インスタンス初期化--------

	void Awake(){

		//クラス定数初期化
		if (itsSelectButtonName == null) {
			// Shared by all instances and built only once; the names run from Select0 to Select9,
			// and Update queries only 1 to 9.
			itsSelectButtonName = new string[10];
			for (int n=0; n < 10 ;n++)
				itsSelectButtonName [n] = "Select" + n.ToString("D");
		}
		
		//本インスタンス定数初期化
		itsUserPrefsManager = GetComponent<UserPrefsManager> ();

		//本インスタンス変数初期化
		itsCurrentEntry		= 1;						//カレント記録名
		// Phase 0 matches no case in Update or OnGUI, so nothing reacts or draws until Start has
		// loaded the slot names.
		itsPhase 			= 0;						//本インスタンス初期化中
		itsHelpPage 		= 0;						//ヘルプ最初ページ

	}

	//----本インスタンス準備処理--------

	IEnumerator Start () {

		//バージョンテキスト準備
		itsVersionText = itsVersionTextData.text;

		//座標変換行列を初期化
		itsGuiMatrix = ScreenManager.GetGuiMatrix (Vector2.zero, 1, 0);
		
		//サウンド音量を設定
		AudioListener.volume = 0.8f;

		//フェイルOFF時はゲーム開始時にオープニングフラグを初期化
		if (0 < UserPrefsManager.GetIntEntry ("Scene", -1)) {
			UserPrefsManager.SetIntEntry ("Scene", 0);
			//強制記録
			UserPrefsManager.SaveEntries ();
		}

		//フェイルON時はオープニング効果音を再生
		else
			StartCoroutine(PlayOpeningSound());

		//フェードイン開始
		yield return new WaitForSeconds (0.1f);
		// The fader is polled every 0.1 seconds: the menu opens only once GetPhase reports 2, and
		// the scene changes only after it reports 0 again.
		FaderPlaneController theFaderController = itsFaderPlane.GetComponent<FaderPlaneController> ();
		theFaderController.FadeIn ();
		while (theFaderController.GetPhase () != 2) {
			yield return new WaitForSeconds (0.1f);
		}

		//記録名を読み込み
		itsEntryName = new string[10];
		// Slot 0 is skipped; blank names become "nameless", which the start and erase steps later
		// compare against.
		for (int n=1; n < 10 ;n++){
			itsEntryName [n] = itsUserPrefsManager.GetStringIndexed (n, "EntryName");
			if (itsEntryName [n].Length < 1)
				itsEntryName [n] = "nameless";
		}

		//カレント記録名
		itsCurrentEntry 	= itsUserPrefsManager.GetCurrentEntry();
		// Clears input so that keys held during the fade do not act on the first menu frame.
		Input.ResetInputAxes ();

		itsPhase = 1;					//本インスタンス初期化済みアクティブ状態へ					
		//起動音
		GetComponent<AudioSource>().PlayOneShot (itsReadySoundClip, itsReadySoundVolume);

		// Waits through the menu, rename, erase and help phases; only setting 6 or 8 ends this
		// wait.
		while (itsPhase < 6) {	//begining..exitTwinkle
			yield return new WaitForSeconds (0.1f);
		}

		//フェードアウト開始
		theFaderController.FadeOut ();
		while (theFaderController.GetPhase () != 0) {
			yield return new WaitForSeconds (0.1f);
		}

		//フェード開始していればここから先へ

		//ゲーム内容開始か？
		if (itsPhase == 6) {
			// Phase 7 makes OnGUI show the loading label during the short wait before the scene
			// load.
			itsPhase = 7;
			//カレント記録名が未定義で選択時は未定義を記録する
			if (itsEntryName [itsCurrentEntry] == "nameless") {
				if (UserPrefsManager.GetStringEntry ("EntryName", string.Empty) != "nameless")
					UserPrefsManager.SetStringEntry ("EntryName", "nameless");
			}

			//準備時間待ち
			yield return new WaitForSeconds (0.1f);
			//シーンをロード
			SceneManager.LoadScene ("HomeBase");
		}

		//終了
		else {
			yield return new WaitForSeconds (0.2f);
			// The goodbye picture shows for 0.3 seconds; in the editor Application.Quit has no
			// effect, so phase 10 shows a message instead.
			itsPhase = 9;
			yield return new WaitForSeconds (0.3f);
			if (Application.isEditor)
				itsPhase = 10;
			else
				Application.Quit ();
		}

	}

	//----オープニング効果音の再生--------

	IEnumerator PlayOpeningSound(){
		yield return new WaitForSeconds (0.2f);
		//オープニング音
		GetComponent<AudioSource>().PlayOneShot (itsOpeningSoundClip, itsOpeningSoundVolume);
	}

	//----本インスタンス状態更新--------

	void Update(){
		// Only phases 1 and 4 need per-frame logic here; every other phase change comes from OnGUI
		// buttons or from Start.
		switch (itsPhase) {

		//プレーヤーメニュー状態中
		case 1:
			//[空白]キーが押された
			if (!Input.GetButtonDown ("Void")) {
				//数[1]..[9]キーが押された
				int theKey = 10;			// selectNone
				// Counting down means the lowest pressed number wins when several go down in the
				// same frame; 10 stays as the "none" marker.
				for (int n=9; 0<n ;n--){
					if (Input.GetButtonDown (itsSelectButtonName [n]))
						theKey = n;
				}

				//選択更新
				if (theKey < 10 && theKey != itsCurrentEntry) {
					GetComponent<AudioSource>().PlayOneShot (itsSelectSoundClip, itsSelectSoundVolume);
					itsCurrentEntry = theKey;
					itsUserPrefsManager.SetCurrentEntry (itsCurrentEntry);
				}

				//[esc]キーが押された
				if (Input.GetButtonDown ("Break")) {
					// Break is checked first, so it wins when pressed together with Fire.
					itsPhase = 8;	// goToExit;
				}

				//[FIRE]キーが押された
				else if (Input.GetButtonDown ("Fire")) {
					itsPhase = 6; //leaveForSee;
				}

			}
			break;

		//記録名削除状態中
		case 4:
			//次の文字を消去する時刻か？
			if (itsWaitTime < Time.time) {
				//まだ文字が残っているか？
				if (0 < itsEntryName[itsCurrentEntry].Length) {
					//最後の文字を消去
					itsEntryName[itsCurrentEntry]
					= itsEntryName[itsCurrentEntry].Substring(0, itsEntryName[itsCurrentEntry].Length -1);
					//文字残りあり
					if (0 < itsEntryName[itsCurrentEntry].Length)
						itsWaitTime = Time.time + 0.1f;
					//文字消去
					else {
						// The step that empties the name plays the delete sound and holds 0.5
						// seconds before the data is erased. For example, "ab" loses b, then a 0.1
						// seconds later with the sound, and the record goes 0.5 seconds after
						// that.
						GetComponent<AudioSource>().PlayOneShot (itsDeleteSoundClip, itsDeleteSoundVolume);
						itsWaitTime = Time.time + 0.5f;
					}
				}
				//文字なし
				else {
					//記録をすべて削除
					DeleteCurrentEntry();
					// The name is reset only after the data is erased, and phase 1 returns to the
					// menu with the same slot still selected.
					itsEntryName[itsCurrentEntry] = "nameless";
					itsPhase = 1;
				}
			}
			break;
		}

	}

	//----記録削除--------

	void DeleteCurrentEntry(){

		//プレーヤ情報
		UserPrefsManager.DeleteEntry ("EntryName");				//記録名
		// Each key is removed separately and SaveEntries at the end commits them all, so a key
		// left off this list survives an erase.
		UserPrefsManager.DeleteEntry ("Scene");					//記録
		UserPrefsManager.DeleteEntry ("SoundVolume");			//記録
		UserPrefsManager.DeleteEntry ("MeddlerMode");			//記録

		UserPrefsManager.DeleteEntry ("00A00");		// survivalWord
		UserPrefsManager.DeleteEntry ("00A01");		// tutorialSurvival
		UserPrefsManager.DeleteEntry ("00C00");		// bestScore

		UserPrefsManager.DeleteEntry ("01A00");		//opening.jDemoBegin
		UserPrefsManager.DeleteEntry ("01A01");		//opening.jDemoEnd
		UserPrefsManager.DeleteEntry ("01B00");		//opening.jEndingTwinkle
		UserPrefsManager.DeleteEntry ("01C00");		//opening.bestGhost

		UserPrefsManager.DeleteEntry ("02A00");		//fadeScreen

		UserPrefsManager.DeleteEntry ("03A00");		//waitingMusic

		// Keys of the form 04A plus two digits match what ArmamentAction.MakePrefsKey builds from
		// GetArmamentId, so these lines remove those armament level records.
		UserPrefsManager.DeleteEntry ("04A01");		//ElevatorController.itsMeter
		UserPrefsManager.DeleteEntry ("04A02");		//PlayerPlane.itsWreckPoint
		UserPrefsManager.DeleteEntry ("04A03");		//PlayerPlane.itsNumberLeft

		UserPrefsManager.DeleteEntry ("04A07");		//ScrewAction

		UserPrefsManager.DeleteEntry ("04A09");		//HullAction
		UserPrefsManager.DeleteEntry ("04A10");		//DoorAction
		UserPrefsManager.DeleteEntry ("04A12");		//DishPointAction.itsArmamentLevel
		UserPrefsManager.DeleteEntry ("04A14");		//BaleseAction
		UserPrefsManager.DeleteEntry ("04A15");		//FlySetAction[0]
		UserPrefsManager.DeleteEntry ("04A16");		//FlySetAction[1]
		UserPrefsManager.DeleteEntry ("04A17");		//ErgateAction
		UserPrefsManager.DeleteEntry ("04A19");		//DaggerAction
		UserPrefsManager.DeleteEntry ("04A21");		//SledgeAction

		UserPrefsManager.DeleteEntry ("04A22");		//PlayerDeferBoard.itsCreditPoint
		UserPrefsManager.DeleteEntry ("04A26");		//CampusAction
		UserPrefsManager.DeleteEntry ("04A29");		//ElevatorController

		UserPrefsManager.DeleteEntry ("04A30");		//SoundHub

		UserPrefsManager.DeleteEntry ("04A31");		//GeneratorController
		UserPrefsManager.DeleteEntry ("04A32");		//BombDurationAction
		UserPrefsManager.DeleteEntry ("04A33");		//SurvivalBoard

		UserPrefsManager.DeleteEntry ("04A35");		//*HpGauge[]
		UserPrefsManager.DeleteEntry ("04A38");		//*EgeGauge

		UserPrefsManager.DeleteEntry ("04A40");		//StairsStepAction
		UserPrefsManager.DeleteEntry ("04A41");		//ElevatorControll

		UserPrefsManager.DeleteEntry ("04A43");		//ElevatorWinchAction

		UserPrefsManager.DeleteEntry ("04A46");		//ElevatorStartAction
		UserPrefsManager.DeleteEntry ("04A47");		//ElevatorEndAction

		UserPrefsManager.DeleteEntry ("04A48");		//ElevatorPlateAction

		UserPrefsManager.DeleteEntry ("04A52");		//TearBarAction

		UserPrefsManager.DeleteEntry ("04A53");		//BaleseLayoutManager
		UserPrefsManager.DeleteEntry ("04A54");		//FoliageAction
		UserPrefsManager.DeleteEntry ("04A55");		//DramsAction
		UserPrefsManager.DeleteEntry ("04A58");		//WaterTankAction
		UserPrefsManager.DeleteEntry ("04A59");		//EngineAction
		UserPrefsManager.DeleteEntry ("04A60");		//MotorAction
		UserPrefsManager.DeleteEntry ("04A61");		//GunEmplacementAction
		UserPrefsManager.DeleteEntry ("04A63");		//LanterAction
		UserPrefsManager.DeleteEntry ("04A65");		//TargetPoleAction
		UserPrefsManager.DeleteEntry ("04A66");		//BalconyAction
		UserPrefsManager.DeleteEntry ("04A67");		//CarpArrayAction
		UserPrefsManager.DeleteEntry ("04A70");		//BannerAction
		UserPrefsManager.DeleteEntry ("04A72");		//FlyerAction
		UserPrefsManager.DeleteEntry ("04A73");		//live_shell
		UserPrefsManager.DeleteEntry ("04A74");		//sshell_case
		UserPrefsManager.DeleteEntry ("04A77");		//ShutterAction
		UserPrefsManager.DeleteEntry ("04A80");		//BackLightAction
		UserPrefsManager.DeleteEntry ("04A81");		//ScreenPaneAction
		UserPrefsManager.DeleteEntry ("04A84");		//PressPianoManager
		UserPrefsManager.DeleteEntry ("04A85");		//PressButtonAction
		UserPrefsManager.DeleteEntry ("04A86");		//PressLeverAction
		UserPrefsManager.DeleteEntry ("04A87");		//SurelyKickAction
		UserPrefsManager.DeleteEntry ("04A88");		//SeatedWilyAction
		UserPrefsManager.DeleteEntry ("04A89");		//ChaplinAction
		UserPrefsManager.DeleteEntry ("04A93");		//SlideGripAction
		UserPrefsManager.DeleteEntry ("04A94");		//SlideDoorAction
		UserPrefsManager.DeleteEntry ("04A95");		//SlideDrawAction
		UserPrefsManager.DeleteEntry ("04A98");		//TwistGripAction
		UserPrefsManager.DeleteEntry ("04A99");		//TwistKnobAction
		UserPrefsManager.DeleteEntry ("05A01");		//BaloonAction
		UserPrefsManager.DeleteEntry ("05A02");		//TinDrumAction
		UserPrefsManager.DeleteEntry ("05A03");		//GrayDrumAction
		UserPrefsManager.DeleteEntry ("05A04");		//CarpAction
		UserPrefsManager.DeleteEntry ("05A05");		//StickerAction
		UserPrefsManager.DeleteEntry ("05A06");		//BallonAction
		UserPrefsManager.DeleteEntry ("05A07");		//GardenAction
		UserPrefsManager.DeleteEntry ("05A08");		//TrashAction
		UserPrefsManager.DeleteEntry ("05A99");		//PocketAction
		UserPrefsManager.DeleteEntry ("06A00");		//SandboxAction.itsQuantity
		UserPrefsManager.DeleteEntry ("06A01");		//SnakeAction
		UserPrefsManager.DeleteEntry ("06A02");		//HueyAction

		UserPrefsManager.DeleteEntry ("99B00");		//FpfPlaneAction.openingBegin
		UserPrefsManager.DeleteEntry ("99B01");		//FpfPlaneAction.openingEnd

		//確定記録
		UserPrefsManager.SaveEntries ();
	}

	//----GUI表示--------

	void OnGUI(){

		//ＧＵＩ座標変換行列
		UnityEngine.GUI.matrix = itsGuiMatrix;

		//drawVersion
		if (0 < itsPhase && itsPhase < 5)
			UnityEngine.GUI.Label (new Rect (500f, 160, 160f, 20f), itsVersionText, itsVersionStyle);

		// Phases 0, 6 and 8 draw nothing here; the version label above shows only in phases 1 to
		// 4.
		switch (itsPhase) {

		//プレーヤメニュー準備OK
		case 1:
			// Rows sit at y = n*30+160, so slot 1 is at 190 and slot 9 at 430, just above the
			// buttons at 470.
			for (int n=1 ; n < 10 ; n++) {
				//drawCurrentPointor + drawCurrentItem
				if (n == itsCurrentEntry) {
					//drawCurrentPointor
					UnityEngine.GUI.Label (new Rect (180f, n * 30f + 160, 20f, 30f), ">", itsHiliteStyle);
					//drawCurrentIndex
					UnityEngine.GUI.Label (new Rect (200f, n * 30f + 160, 40f, 30f), n.ToString("D"), itsHiliteStyle);
					//drawCurrentEntryName
					GUI.Label (new Rect (240f, n * 30f + 160, 480f, 30f), itsEntryName [n], itsHiliteStyle);
				}
				//drawNoCurrentItem
				else {
					//drawCurrentIndex
					UnityEngine.GUI.Label (new Rect (200f, n * 30f + 160, 40f, 30f), n.ToString("D"), itsDisplayStyle);
					//drawCurrentEntryName
					GUI.Label (new Rect (240f, n * 30f + 160, 480f, 30f), itsEntryName [n], itsDisplayStyle);
				}
			}

			//上書
			if (GUI.Button (new Rect (240f, 470, 100f, 30f), "名前変更", itsButtonStyle)) {
				// Update ignores phases 2, 3 and 5, so those screens are driven by OnGUI and its
				// buttons alone.
				itsPhase = 2;
			}
			//削除
			if (GUI.Button (new Rect (350f, 470, 100f, 30f), "名前消去", itsButtonStyle)) {
				itsPhase = 3;
			}
			//説明
			if (GUI.Button (new Rect (500f, 470, 100f, 30f), "説明", itsButtonStyle)) {
				// Help loads for the current itsHelpPage, which keeps its value from the last
				// visit.
				itsPhase = 5;
				//ヘルプ表示初期化
				GetHelpString();
			}


			//危機用法選択文字列表示
			UnityEngine.GUI.Label(new Rect (250f, 520f, 500f, 20f), "１〜９のキーでプレイヤーを選びます。",itsMessageStyle);
			UnityEngine.GUI.Label(new Rect (250f, 540f, 500f, 20f), "空白キーでゲーム開始します。",itsMessageStyle);
			UnityEngine.GUI.Label(new Rect (250f, 560f, 500f, 20f), "[esc]キーで終了します。",itsMessageStyle);

			break;
			
		//記録名入力
		case 2:
			for (int n=1 ; n < 10 ; n++) {
				//入力行
				//drawCurrentPointor + drawCurrentItem
				if (n == itsCurrentEntry) {
					//drawCurrentPointor
					UnityEngine.GUI.Label (new Rect (180f, n * 30f + 160, 20f, 30f), "?", itsHiliteStyle);
					//drawCurrentIndex
					UnityEngine.GUI.Label (new Rect (200f, n * 30f + 160, 40f, 30f), n.ToString("D"), itsHiliteStyle);
					//drawEditField
					UnityEngine.GUI.DrawTexture(new Rect (230f, n * 30f + 160, 500f, 30f), itsEditFieldPicture);
					// TextField returns the edited text every frame and caps it at 20 characters;
					// the edit stays in memory until the finish button saves it.
					itsEntryName [n] =
						GUI.TextField (new Rect (240f, n * 30f + 160, 480f, 30f), itsEntryName [n], 20, itsEditingStyle);
				}

				//ソレ以外
				else {
					//drawCurrentIndex
					UnityEngine.GUI.Label (new Rect (200f, n * 30f + 160, 40f, 30f), n.ToString("D"), itsDimStyle);
					//drawCurrentEntryName
					GUI.Label (new Rect (240f, n * 30f + 160, 480f, 30f), itsEntryName [n], itsDimStyle);
				}
			}
			//完了ボタン
			if (GUI.Button (new Rect (240f, 470, 100f, 30f), "変更終了", itsButtonStyle)) {
				//記録名
				if (itsEntryName [itsCurrentEntry].Length < 1)
					itsEntryName [itsCurrentEntry] = "nameless";
				// An emptied name is stored as "nameless", and SaveEntries commits it at once.
				UserPrefsManager.SetStringEntry ("EntryName", itsEntryName [itsCurrentEntry]);
				UserPrefsManager.SaveEntries ();
				//プレーヤ選択状態へ
				itsPhase = 1;
			}

			//入力メッセージなど
			UnityEngine.GUI.Label(new Rect (250f, 520f, 500f, 20f), "名前を入力して下さい。（20文字まで）",itsMessageStyle);
			break;
			
		//プレーヤー削除承認
		case 3:
			for (int n=1 ; n < 10 ; n++) {
				//入力行
				//drawCurrentPointor + drawCurrentItem
				if (n == itsCurrentEntry) {
					//drawCurrentPointor
					UnityEngine.GUI.Label (new Rect (180f, n * 30f + 160, 20f, 30f), ">", itsHiliteStyle);
					//drawCurrentIndex
					UnityEngine.GUI.Label (new Rect (200f, n * 30f + 160, 40f, 30f), n.ToString("D"), itsHiliteStyle);
					//drawCurrentEntryName
					GUI.Label (new Rect (240f, n * 30f + 160, 480f, 30f), itsEntryName [n], itsHiliteStyle);
				}
				//ソレ以外
				else {
					//drawCurrentIndex
					UnityEngine.GUI.Label (new Rect (200f, n * 30f + 160, 40f, 30f), n.ToString("D"), itsDimStyle);
					//drawCurrentEntryName
					GUI.Label (new Rect (240f, n * 30f + 160, 480f, 30f), itsEntryName [n], itsDimStyle);
				}
			}

			//入力メッセージなど
			UnityEngine.GUI.Label (new Rect (250f, 520f, 500f, 20f), "この名前と全てのデータを消去します。", itsMessageStyle);
			UnityEngine.GUI.Label (new Rect (250f, 540f, 500f, 20f), "消えたデータを取り戻す事はできません。", itsMessageStyle);
			UnityEngine.GUI.Label (new Rect (250f, 560f, 500f, 20f), "本当に消去しますか？", itsMessageStyle);
			//完了ボタン
			if (GUI.Button (new Rect (650f, 510, 100f, 30f), "消去しません", itsButtonStyle)) {
				itsPhase = 1;
			}
			if (GUI.Button (new Rect (650f, 550, 100f, 30f), "消去します", itsButtonStyle)) {
				// Only this button starts erasing; the 0.5-second lead gives a pause before the
				// first letter goes.
				itsPhase = 4;
				itsWaitTime = Time.time + 0.5f;
			}
			break;

		//プレーヤー削除中
		case 4:
			for (int n=1 ; n < 10 ; n++) {
				//入力行
				//drawCurrentPointor + drawCurrentItem
				if (n == itsCurrentEntry) {
					//drawCurrentPointor
					UnityEngine.GUI.Label (new Rect (180f, n * 30f + 160, 20f, 30f), ">", itsHiliteStyle);
					//drawCurrentIndex
					UnityEngine.GUI.Label (new Rect (200f, n * 30f + 160, 40f, 30f), n.ToString("D"), itsHiliteStyle);
					//drawCurrentEntryName
					GUI.Label (new Rect (240f, n * 30f + 160, 480f, 30f), itsEntryName [n], itsHiliteStyle);
				}
				//ソレ以外
				else {
					//drawCurrentIndex
					UnityEngine.GUI.Label (new Rect (200f, n * 30f + 160, 40f, 30f), n.ToString("D"), itsDimStyle);
					//drawCurrentEntryName
					GUI.Label (new Rect (240f, n * 30f + 160, 480f, 30f), itsEntryName [n], itsDimStyle);
				}
			}
			break;

		//ヘルプ
		case 5:
			//ヘルプ
			UnityEngine.GUI.Label(new Rect(50f, 170f, 700f, 375f), itsHelpString, itsHelpStyle);
			//ページネーション
			UnityEngine.GUI.Label(new Rect(61f, 550f, 78f, 32f), itsPageLtString, itsPageLtStyle);
			// Both pagination labels share one rectangle; their two styles decide where each
			// string sits inside it.
			UnityEngine.GUI.Label(new Rect(61f, 550f, 78f, 32f), itsPageRtString, itsPageRtStyle);

			// On the first page, First and Previous are replaced by blank textures so the button
			// row keeps its spacing.
			if (0 < itsHelpPage) {
				//最初のページへ
				if (GUI.Button (new Rect (172f, 550, 96f, 32f), "先頭", itsButtonStyle)) {
					//ヘルプ最初ページ
					itsHelpPage = 0;
					//ヘルプを探して並べる
					GetHelpString();
				}
				//前のページへ
				if (GUI.Button (new Rect (292f, 550, 96f, 32f), "前", itsButtonStyle)) {
					//ヘルプページを戻す
					itsHelpPage--;
					//ヘルプを探して並べる
					GetHelpString();
				}
			}
			else {
				//最初のページ（スペース）
				UnityEngine.GUI.DrawTexture(new Rect (172f, 550f, 96f, 32f), itsBlankButtonPicture);
				//前のページ（スペース）
				UnityEngine.GUI.DrawTexture(new Rect (292f, 550f, 96f, 32f), itsBlankButtonPicture);
			}

			// Next and Last show on every page but the final one; with three help texts they
			// appear on pages 0 and 1.
			if (itsHelpPage < itsHelpTexts.Length - 1) {
				//次のページへ
				if (GUI.Button (new Rect (412f, 550, 96f, 32f), "次", itsButtonStyle)) {
					//ヘルプページを進める
					itsHelpPage++;
					//ヘルプを探して並べる
					GetHelpString();
				}
				//最後のページへ
				if (GUI.Button (new Rect (532f, 550, 96f, 32f), "最後", itsButtonStyle)) {
					//ヘルプ最後ページ
					itsHelpPage = itsHelpTexts.Length - 1;
					//ヘルプを探して並べる
					GetHelpString();
				}
			}
			else {
				//次のページ（スペース）
				UnityEngine.GUI.DrawTexture(new Rect (412f, 550f, 96f, 32), itsBlankButtonPicture);
				//最後のページ（スペース）
				UnityEngine.GUI.DrawTexture(new Rect (532f, 550f, 96f, 32), itsBlankButtonPicture);
			}

			//戻るボタン
			if (GUI.Button (new Rect (652f, 550, 96f, 32f), "戻る", itsButtonStyle)) {
				// Returning keeps itsHelpPage, so reopening help resumes on the same page.
				itsPhase = 1;
			}
			break;

		//エンディング準備
		case 7:
			//Now Loading....
			UnityEngine.GUI.Label(new Rect (5f, 5f, 100f, 20f), "> Loading Scene.",itsLoadingStyle);
			break;

		//gameClosing
		case 9:
			// Drawn during the final 0.3 seconds before quitting.
			UnityEngine.GUI.DrawTexture (new Rect (300f, 250f, 200f, 100f), itsByePicture);
			break;

		// Reached only in the editor, where quitting has no effect, so the window stays open
		// showing this message.
		case 10:
			//window-CLOSE
			UnityEngine.GUI.Label (new Rect (0, 0, 800f, 600f), "終了しました。ウインドウを閉じて下さい。", itsInformStyle);
			break;
		}
	}

	/*-- manageCommand ---------------------------*/

	void GetHelpString(){
		//ヘルプ文字列
		itsHelpString = itsHelpTexts [itsHelpPage].text;

		//ページネーション文字列
		if (string.IsNullOrEmpty (itsPageLtString))
			itsPageLtString = "page :";
		// Page numbers shown start at 1, so index 0 of three texts reads "1 / 3"; the left label
		// is filled once and kept. itsHelpPage must be a valid index into itsHelpTexts.
		itsPageRtString = (itsHelpPage + 1).ToString("D") + " / " + itsHelpTexts.Length.ToString("D");
	}

	/*-- changeMatrix ---------------------------*/

	public void ChangeGuiMatrix (Matrix4x4 theGuiMatrix) {
		// Takes effect on the next OnGUI call, because the matrix is applied there each time.
		itsGuiMatrix = theGuiMatrix;
	}

}
