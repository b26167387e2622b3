/*
 * Reads the player's input every frame once the home-base console is ready and routes it to the
 * motor, the log, the sortie manager or the home-base manager. Start waits, polls
 * HomeBaseManager.RefConsoleActive, then waits again before enabling control. Holding "Void" stops
 * movement. While the log is busy, select keys go to the log and the player stands still.
 * Otherwise the player moves, select keys choose an enemy area, and "Fire" or "Break" (or a goback
 * request) clears the enable flag and starts one scene exit.
 */
using UnityEngine;
using System.Collections;

/*
  操作基本動作
*/
[System.Serializable]
public class GamePlayerController1 : MonoBehaviour {

	public HomeBaseManager itsHomeBaseManager;	// ホームベースマネージャ
	public SortieManager itsSortieManager;		// 出撃管理
	public GameObject itsDummy;	// ダミー
	
	/// <summary>
	/// Static, so every instance shares it and only the first Awake builds it.
	/// </summary>
	static string[] itsSelectButtonName=null;	// ＳＥＬＥＣＴボタン名
	
	PlayerCharacterMotor itsCharacterMotor;
	PlayerLogManager itsLogManager;		// ログ管理
	
	bool isControllEnable;	// コントロール有効
	bool isGobackRequest;	// 帰還要求
	
	// [シリアライズ]初期化
	public void Awake(){
	
		// ＳＥＬＥＣＴボタン名の準備をする
		if ( itsSelectButtonName == null ) {
			itsSelectButtonName = new string[10];
			for(int i=0;i<10;i++) {
				// The "D" format gives the names "Select0" to "Select9".
				itsSelectButtonName[i] = "Select" + i.ToString("D");
			}
		}
		
		// 各種参照を記憶する
		itsCharacterMotor = GetComponent< PlayerCharacterMotor>();
		itsLogManager = GetComponent<PlayerLogManager>();

		// 操作を解除する
		isControllEnable = false;
		isGobackRequest = false;
		
	}
	
	// [外部]準備
	public IEnumerator Start(){
		
		// 倉庫に到着後待機
		yield return new WaitForSeconds( 0.35f );
		
		// 格納台が使用可能になるまで待つ
		while ( !itsHomeBaseManager.RefConsoleActive() ) { yield return new WaitForSeconds( 0.1f ); }
		
		// Control waits a further 0.5 seconds after the console reports active.
		yield return new WaitForSeconds( 0.5f );
		
		// 操作を可能にする
		isControllEnable = true;
		
	}
	
	// [外部]巡回処理
	public void Update(){
	
		// 操作が有効な時
		if ( isControllEnable ) {
		
			// 押し込み中の時
			if ( Input.GetButton( "Void" ) ) {

				// 停止する
				itsCharacterMotor.SetMoves( 0, 0 );

			}else{

				// ＳＥＬＥＣＴキーの入力を検査する
				int theKey = 10;
				// Counting down lets the lowest pressed index win. If 2 and 5 go down in one
				// frame, theKey ends as 2. A value of 10 means no key was pressed.
				for(int i=9;0<=i;i--) {
					if ( Input.GetButtonDown( itsSelectButtonName[i] ) ) { theKey = i; }
				}
				
				// ログ処理中の時
				if ( itsLogManager.RefLogBusy() ) {
					
					// 停止する
					itsCharacterMotor.SetMoves( 0, 0 );
					
					// キーが押された時
					if ( theKey < 10 ) {

						// ログに送る
						itsLogManager.SelectKey( theKey );
						
					}

				}else{
				
					// 移動させる
					itsCharacterMotor.SetMoves( Input.GetAxis( "Turn" ), Input.GetAxis( "Thrust" ) );

					// キーが押された時
					if ( theKey < 10 ) {

						// マップを選択する
						itsSortieManager.SelectEnemyArea( theKey );

					}
				
					// 入力検査
					if ( Input.GetButtonDown( "Fire" ) ) {

						// 操作を遮断する
						isControllEnable = false;

						// ＮＰＣを消す
						itsDummy.GetComponent<NpcCharacterMotor>().SetPositionY( 0 );

						// 退場させる
						itsCharacterMotor.SetPositionY( -100f );
						// Freezing the motor before the exit coroutine starts keeps the hidden
						// player from moving while the scene changes.
						itsCharacterMotor.Freeze();

						// 戦場に向かう
						StartCoroutine( itsHomeBaseManager.GoToBattle( ( 1f < this.transform.position.z ) ) );

					}else if ( Input.GetButtonDown( "Break" ) || isGobackRequest ) {

						// 操作を遮断する
						isControllEnable = false;

						// 方向を南に向ける
						itsCharacterMotor.SetDirection( 2 );
						itsCharacterMotor.Freeze();

						// 入口ホールに向かう
						StartCoroutine( itsHomeBaseManager.ExitToEntrance( ( 1f < this.transform.position.z ) ) );

					}

				}

			}
			
		}
	
	}
	
	// [外部]帰還要求
	public void GobackRequest(){
		
		// The flag takes effect on a later Update only while control is on, "Void" is not held and
		// the log is idle. Nothing shown resets it.
		isGobackRequest = true;
	
	}
	
}
