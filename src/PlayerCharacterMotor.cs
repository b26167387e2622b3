/*
 * Turns analog axes into one direction code and keeps short taps from being lost. The codes are 0
 * up, 1 right, 2 down, 3 left and -1 none. Each change to a new direction is latched as a trigger,
 * which MoveTest reports once before falling back to the held state. PostUpdate plays a footstep
 * when the shared move phase wraps. EncounterNpc hands any dialog returned by a collision to the
 * log manager.
 */
using UnityEngine;

/*
  プレイヤーキャラクターモーション
*/
[System.Serializable]
public class PlayerCharacterMotor : BillboardCharacterMotor {
	
	public AudioClip itsFootSoundClip;	// 足音クリップ
	public float itsFootSoundVolume;	// 足音ボリューム

	AudioSource itsAudio;		// オーディオ
	PlayerLogManager itsPlayerLogManager;	// ログ管理

	int itsInputStatus;		// 入力状態
	int itsLastStatus;		// 前回入力状態
	int itsInputTrigger;	// 入力トリガ
	
	float itsFootPhase;		// 足音フェイズ
	float itsLastFootPhase;	// 足音フェイズ

	// [外部]後始末を行うための巡回処理
	public override void PostUpdate( bool theMoving ){

		// 足音のタイミングを求める
		itsFootPhase = Mathf.Repeat( BillboardCharacterMotor.itsMovePhase + 0.4f, 0.5f );
		
		if ( itsLastFootPhase <= itsFootPhase ) {
		
		}else{
			if ( theMoving ){
				// 足音を鳴らす
				itsAudio.PlayOneShot( itsFootSoundClip, itsFootSoundVolume );				
			}
		}

		// 足音フェイズを記憶する
		itsLastFootPhase = itsFootPhase;

	}
	
	// [外部]準備
	public override void Setup(){
		
		// オーディオ取得
		itsAudio = GetComponent<AudioSource>();
		// ログ管理取得
		itsPlayerLogManager = (PlayerLogManager)GetComponent( typeof( PlayerLogManager ) );
	
		// 入力状態
		itsInputStatus = -1;
		// 前回入力状態
		itsLastStatus = -1;
		// 入力トリガ
		itsInputTrigger = -1;
	
		// 足音フェイズ
		itsFootPhase = 0;
		itsLastFootPhase = 0;
	
	}
	
	// [内部]移動判定
	public override int MoveTest(){
		
		// 判定後に入力トリガを消去する
		int ret;
		// If up is pressed and released between two calls, the trigger still returns 0 once, then
		// clears.
		ret = ( 0 <= itsInputTrigger ) ? itsInputTrigger : itsInputStatus;
		itsInputTrigger = -1;
		
		return ret;
	
	}

	// [外部]移動指示
	public virtual void SetMoves( float theMoveX, float theMoveZ ){
		
		// 縦移動がない時
		if ( ( Mathf.Abs( theMoveZ ) < 0.1f ) ) {
		
			if ( Mathf.Abs( theMoveX ) >= 0.1f ) {
		
				if ( 0 <= theMoveX ) {
					itsInputStatus = 1;	// 右移動
				}else{
					itsInputStatus = 3;	// 左移動
				}
			
			}else{
				itsInputStatus = -1;	// 移動なし
			}
			
		// 縦移動だけがある時	
 		}else if ( ( Mathf.Abs( theMoveX ) < 0.1f ) ) {
		
			if ( 0 <= theMoveZ ) {
				itsInputStatus = 0;	// 上移動
			}else{
				itsInputStatus = 2;	// 下移動
			}
		
		// それ以外	
		}else{
			
			itsInputStatus = -1;	// 移動なし

		}
			
		// 入力状態に変化があった時
		if ( itsInputStatus != itsLastStatus ) {
			
			// Releasing to -1 updates itsLastStatus but sets no trigger.
			if ( 0 <= itsInputStatus ) {
				// 入力トリガ
				itsInputTrigger = itsInputStatus;
			}
			
			// 前回入力状態
			itsLastStatus = itsInputStatus;
			
		}

	}

	// [外部]ＮＰＣ接触検査
	public override void EncounterNpc( FieldCollisionAction theTarget ){
		
		DialogManager theDialogManager = null;
		
		// 接触検査を行う
		theDialogManager = theTarget.PlayerCollision( itsTransform );
		
		// 残留会話がある時
		if ( theDialogManager ) {
	
			// ログ管理に登録する
			itsPlayerLogManager.SetDialog( theDialogManager );

		}

	}
	
}
