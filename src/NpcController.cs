/*
 * Waits until the shared HomeBaseManager reports its console active, then enables the NPC.
 * PlayerCollision starts this NPC's dialog toward the given transform and direction, and returns
 * the DialogManager to the caller.
 */
using UnityEngine;
using System.Collections;

/*
  ＮＰＣ基本動作
*/
[System.Serializable]
public class NpcController : MonoBehaviour {

	/// <summary>
	/// Static, so the first NPC's lookup of "HomeBaseConsole" is reused by all later NPCs.
	/// </summary>
	static public HomeBaseManager itsHomeBaseManager;	// ホームベースマネージャ

	NpcCharacterMotor itsCharacterMotor;	// キャラクターモーション
	DialogManager itsDialogManager;			// 会話管理

	bool isControllEnable;	// コントロール有効

	// [外部]初期化
	public void Awake(){
	
		// 各種参照を記憶する
		itsCharacterMotor = (NpcCharacterMotor)GetComponent( typeof( NpcCharacterMotor ) );
		itsDialogManager = (DialogManager)GetComponent( typeof( DialogManager ) );

		// 操作を解除する
		isControllEnable = false;
	
	}

	// [外部]準備
	public IEnumerator Start(){
		
		// ホームベースマネージャがない時
		if ( !itsHomeBaseManager ) {
			// ゲームオブジェクトを捜査して記憶する
			itsHomeBaseManager = (HomeBaseManager)GameObject.Find( "HomeBaseConsole" ).GetComponent( typeof( HomeBaseManager ) );
		}
		
		// One frame passes before polling starts.
		yield return null;
		
		// 格納台が使用可能になるまで待つ
		while ( !itsHomeBaseManager.RefConsoleActive() ) { yield return new WaitForSeconds( 0.1f ); }
		
		// 操作を可能にする
		isControllEnable = true;
		
	}
	
	// プレイヤーが接触する
	public DialogManager PlayerCollision( Transform theTransform, int theDirection ) {
		
		// 会話を開始する
		itsDialogManager.StartDialog( theTransform, theDirection );
		
		return itsDialogManager;

	
	}
	
}
