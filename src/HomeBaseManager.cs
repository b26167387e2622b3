/*
 * Runs the home-base console panel and the two scene exits through itsPhase: 0 while opening, 1
 * while waiting, 2 while leaving and 3 while loading. Start opens the console, plays the open
 * sound, fades in and then sets phase 1. RefConsoleActive lets other objects wait for that phase.
 * Update slides itsConsolePosition within 0 to 1 whenever the phase is not 1. OnGUI draws the
 * panel for the current phase. GoToBattle and ExitToEntrance act only from phase 1. They fade out,
 * close the console, set phase 3 and load the next scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/*
  ホームベース管理
*/
[System.Serializable]
public class HomeBaseManager : MonoBehaviour {

	public GameObject itsFaderPlane;	// フェイダー平面
	public GameObject itsA26Model;	// A26モデル
	public Texture2D itsConsolePicture;	// コンソールテクスチャ
	public Texture2D itsBlackPicture;	// 黒テクスチャ
	public AudioClip itsOpenSoundClip;	// オープン音クリップ
	public float itsOpenSoundVolume;	// オープン音ボリューム
	public GUIStyle itsEntrynameStyle;	// エントリー名スタイル
	public GUIStyle itsLoadingStyle;	// ローディンステイル

	FaderPlaneController itsFaderController;	// フェイダー制御

	/// <summary>
	/// Besides being read by OnGUI, phase 1 is the only state in which the exit coroutines will
	/// start.
	/// </summary>
	int itsPhase;	// フェイズ
	/// <summary>
	/// 0 means closed and 1 means fully open. OnGUI turns this into the picture's slide offset.
	/// </summary>
	float itsConsolePosition;	// コンソール位置
	/// <summary>
	/// Units per second. A value of 2 opens or closes the console in about 0.5 seconds.
	/// </summary>
	float itsConsoleSpeed;		// コンソール速度

	string itsEntryname;		// エントリー名

	Matrix4x4 itsGuiMatrix;
	
	// [外部]初期化
	public void Awake(){
	
		itsPhase = 0;
		itsConsolePosition = 0;
		itsConsoleSpeed = 0;
	
	}
		
	// [外部]準備
	public IEnumerator Start(){
		
		// シーン状態を取得する
		int theSceneState = UserPrefsManager.GetIntEntry("Scene", 1 );
		if ( theSceneState==0 ) {
			
		}else if ( theSceneState==2 ) {
		}
		// "Scene" is always written back as 1, whatever value was read.
		UserPrefsManager.SetIntEntry("Scene", 1 );

		// エントリー名を取得する
		itsEntryname = UserPrefsManager.GetStringEntry("EntryName", "?" );
		
		// スケーラーのマトリックスを求める
		itsGuiMatrix = ScreenManager.GetGuiMatrix( Vector2.zero, 1, 0 );
		
		yield return new WaitForSeconds( 0.1f );
		
		// エントリーを保存する
		UserPrefsManager.SaveEntries();
		
		// コンソールを開く
		itsConsoleSpeed = 2;

		// オープン音を鳴らす
		while ( itsConsolePosition < 1 ) { yield return new WaitForSeconds( 0.1f ); }
		GetComponent<AudioSource>().PlayOneShot( itsOpenSoundClip, itsOpenSoundVolume );
		
		// フェイダ制御を取得する
		itsFaderController = itsFaderPlane.GetComponent<FaderPlaneController>();
		
		// フェードインさせる
		itsFaderController.FadeIn();
		
		// フェードインまで待つ
		while ( 2 != itsFaderController.GetPhase() ) { yield return new WaitForSeconds( 0.1f ); }
		
		// フェイズを更新する
		itsPhase = 1;

	}

	// [外部]巡回処理
	public void Update(){
		
		// 待機中以外の時
		if ( itsPhase != 1 ){
			
			// コンソール開閉
			if ( itsConsoleSpeed < 0 ) {
				itsConsolePosition = Mathf.Max( itsConsolePosition + itsConsoleSpeed * Time.deltaTime , 0 );
			}else{
				// With speed 2 and a 0.02 second frame, the position grows by 0.04 a frame and is
				// capped at 1.
				itsConsolePosition = Mathf.Min( itsConsolePosition + itsConsoleSpeed * Time.deltaTime , 1 );
			}

		}

	}
	
	// [内部]描画
	public void OnGUI(){

		// ポストを行わない
		this.useGUILayout = false;
		
		// 対象に描画優先度を設定する
		GUI.depth = 9;

		// The matrix is applied before any drawing, so the rectangles below are in its
		// coordinates.
		GUI.matrix = itsGuiMatrix;

		if ( itsPhase == 1 ) {

			// 写真を描画する
			GUI.DrawTexture( new Rect( 600, 0, 200, 600 ), itsConsolePicture );
			// エントリー名を描画する
			GUI.Label( new Rect( 610, 574, 180, 18 ), itsEntryname, itsEntrynameStyle );

		}else if ( itsPhase == 3 ) {
			
			// 黒で塗りつぶす
			GUI.DrawTexture( new Rect( 600, 0, 200, 600 ), itsBlackPicture );
			// ローディング表示を描画する
			GUI.Label( new Rect( 5, 5, 100, 20 ), "> Loading Scene.", itsLoadingStyle );

		}else{
		
			// グループ開始
			GUI.BeginGroup( new Rect( 600, 0, 200, 600 ) , "" );

			// 画面を黒で塗りつぶす
			GUI.DrawTexture( new Rect( 0, 0, 200, 600 ), itsBlackPicture );
			
			// 画面を写真で塗りつぶす
			GUI.DrawTexture( new Rect( Mathf.FloorToInt( 200 - 200 * itsConsolePosition ), 0, 200, 600 ), itsConsolePicture );
			
			// グループ終了
			GUI.EndGroup();

		}
		
	}
	
	// [外部]戦場に誘導する
	public IEnumerator GoToBattle( bool isInChamber ) {
	
		// 格納姿勢をしている時
		if ( itsPhase == 1 ) {

			// ゲストを封印する
			itsPhase = 2;
			
			yield return new WaitForSeconds( 0.1f );
			
			// Ａ２６を表示する
			if ( ( isInChamber ) ) {
				// The warp coroutine is awaited only when isInChamber is true.
				yield return StartCoroutine( ((A26ModelController)itsA26Model.GetComponent( typeof( A26ModelController ) )).GoWarp() );
				yield return new WaitForSeconds( 0.3f );
			}

			// フェードアウトさせる
			itsFaderController.FadeOut();
			
			// フェードアウトまで待つ
			while ( 0 != itsFaderController.GetPhase() ) { yield return new WaitForSeconds( 0.1f ); }
			
			// コンソールを閉じる
			itsConsoleSpeed = -2;

			// コンソールが閉じるまで待つ
			while ( 0 < itsConsolePosition ) { yield return new WaitForSeconds( 0.1f ); }

			// フェイズを更新する
			itsPhase = 3;

			// Waiting one frame lets OnGUI draw the phase 3 loading screen before the scene load.
			yield return null;

			// 出撃数を数える
			((SortieManager)GetComponent( typeof( SortieManager ) )).CountSortie();

			// 戦場シーンに移動する
			SceneManager.LoadScene("BattleField");

		}

	}

	// [外部]入口ホールに戻る
	public IEnumerator ExitToEntrance( bool isInChamber ) {
	
		// 格納姿勢をしている時
		if ( itsPhase == 1 ) {

			// ゲストを封印する
			itsPhase = 2;
			
			yield return new WaitForSeconds( 0.1f );
			
			// フェードアウトさせる
			itsFaderController.FadeOut();
			
			// フェードアウトまで待つ
			while ( 0 != itsFaderController.GetPhase() ) { yield return new WaitForSeconds( 0.1f ); }
			
			// コンソールを閉じる
			itsConsoleSpeed = -2;

			// コンソールが閉じるまで待つ
			while ( 0 < itsConsolePosition ) { yield return new WaitForSeconds( 0.1f ); }

			// フェイズを更新する
			itsPhase = 3;
			
			yield return null;

			// 入口ホールシーンに移動する
			SceneManager.LoadScene("EntranceHall");

		}

	}
	
	// [外部]コンソール待機を参照する
	public bool RefConsoleActive(){
		
		return ( itsPhase == 1 );
	
	}
	
	// [外部]ＧＵＩマトリックスを変更する
	public virtual void ChangeGuiMatrix( Matrix4x4 theGuiMatrix ) {
		
		// Replaces the matrix computed in Start, starting from the next OnGUI.
		itsGuiMatrix = theGuiMatrix;
	
	}
	
}
