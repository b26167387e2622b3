/*
 * Loads one enemy field at startup and fades that field's name in and out on screen. The field's
 * definition places enemies and obstacles through DeployEnemy and DeployObstacle. Awake picks the
 * field index from a stored integer table and instantiates the field prefab. Start hands this
 * manager to the definition's coroutine, then after 1.5 seconds begins the title fade. Update
 * steps the fade through phases 0 to 3 and writes the alpha into the shared title style, which
 * OnGUI draws while alpha is above zero.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class EnemyFieldManager : MonoBehaviour
{
	public GameObject itsTarget;					//プレイヤー機へのリファレンス
	public GameObject itsEnemyStarter;				//敵を配置するためのオブジェクト
	public GameObject itsObstacleStarter;			//障害物を配置するためのオブジェクト

	public GameObject[] itsFields = new GameObject[10 ];		//敵を配置する場面へのリファレンス
	public GameObject[] itsEnemies = new GameObject[100];		//配置する敵へのリファレンス
	public GameObject[] itsObstacles;							//障害物へのリファレンス

	public GUIStyle itsTitleStyle;					//場面タイトル表示のためのスタイルへのリファレンス
	int itsCurrentEnemyArea;						//選択した場面のID
	EnemyFieldDefinition itsCurrentEnemyDefinition;	//選択した場面の定義へのリファレンス
	string itsCurrentFieldName;						//選択した場面の名称
	int itsTitlePhase;								//場面タイトル表示の制御状態
	float itsTitleAlpha;							//場面タイトル表示の制御状態
	Rect itsGuiRect;								//場面タイトル表示の位置
	Matrix4x4 itsGuiMatrix;							//ディスプレイ密度に対応したGUI座標への変更行列

	public virtual void Awake(){
		//場面を設定する
		//設定がない場合は最初の場面とする
		int[] wBuffer = null;
		wBuffer = UserPrefsManager.GetIntTable( "00A00" );
		if( wBuffer != null ){
			// Element 1 of the stored table indexes itsFields as is, so it must lie within that
			// array's ten slots.
			itsCurrentEnemyArea = wBuffer[ 1 ];
		}else{
			itsCurrentEnemyArea = 0;
		}

		//配置された敵の定義を取得する
		if( itsFields[ itsCurrentEnemyArea ] ){
			// The field prefab is cloned and its EnemyFieldDefinition kept. Without that component
			// the title falls back to a placeholder, and Start deploys nothing.
			itsCurrentEnemyDefinition = UnityEngine.Object.Instantiate<GameObject>( itsFields[ itsCurrentEnemyArea ] ).GetComponent<EnemyFieldDefinition>();
			if( itsCurrentEnemyDefinition ){
				itsCurrentFieldName = itsCurrentEnemyDefinition.GetFieldName();
			}else{
				itsCurrentFieldName = "no enemies";
			}
		}else{
			itsCurrentFieldName = "lost";
		}

		//場面タイトル表示の準備
		itsTitlePhase = 0;
		itsTitleAlpha = 0;
		itsGuiRect	  = new Rect( 0, 200, 600, 50 );
	}

	public virtual IEnumerator Start(){
		//配置された敵が存在する場合は、配置の動的な設定を開始する
		if( itsCurrentEnemyDefinition ){
			StartCoroutine( itsCurrentEnemyDefinition.StartEnemies( this ) );
		}

		//場面タイトル表示を開始する
		itsGuiMatrix = ScreenManager.GetGuiMatrix( Vector2.zero, 1, 0 );
		yield return new WaitForSeconds( 1.5f );
		itsTitlePhase = 1;
		yield break;
	}

	public virtual void Update(){
		//場面タイトルの表示状態を制御する
		switch( itsTitlePhase ){
		case 0: return;
		case 1:
			// The fade-in at 5 per second reaches the 0.8 cap in about 0.16 seconds. The fade-out
			// at 0.2 per second then takes 4 seconds to reach zero, which ends drawing in OnGUI.
			itsTitleAlpha = itsTitleAlpha + 5 * Time.deltaTime;
			if( itsTitleAlpha > 0.8f ){
				itsTitleAlpha = 0.8f;
				itsTitlePhase = 2;
			}
			Color wTitleColor = itsTitleStyle.normal.textColor;
			wTitleColor.a = itsTitleAlpha;
			// Color is a struct, so the changed copy must be written back for the style to change.
			itsTitleStyle.normal.textColor = wTitleColor;
			break;
		case 2:
			itsTitleAlpha = itsTitleAlpha - 0.2f * Time.deltaTime;
			if( itsTitleAlpha < 0 ){
				itsTitleAlpha = 0;
				itsTitlePhase = 3;
			}
			Color wTitleColor2 = itsTitleStyle.normal.textColor;
			wTitleColor2.a = itsTitleAlpha;
			itsTitleStyle.normal.textColor = wTitleColor2;
			break;
		case 3: return;
		}
	}

	public virtual void OnGUI(){
		//場面タイトルを表示する
		if( itsTitleAlpha > 0.0f ){
			GUI.depth = 5;
			GUI.matrix = itsGuiMatrix;
			GUI.Label(itsGuiRect, itsCurrentFieldName, itsTitleStyle );
		}
	}

	//敵を配置する機能
	public virtual void DeployEnemy( int theEnemyId, Vector2 thePosition, Vector3 theProwlArea, float theWaitTime ){
		GameObject wEnemyStarter;
		if( itsEnemies[ theEnemyId ] ){
			//指定IDの敵を配置するオブジェクトを生成する
			wEnemyStarter = UnityEngine.Object.Instantiate<GameObject>( itsEnemyStarter, new Vector3( thePosition.x, thePosition.y, 0 ), Quaternion.identity );
			// D2 pads the ID to two digits, so ID 7 gives the name Enemy07Starter.
			wEnemyStarter.name = "Enemy" + theEnemyId.ToString( "D2" ) + "Starter";
			// The starter object's Setup receives the enemy prefab, the player target, the prowl
			// area and the wait time.
			wEnemyStarter.GetComponent<EnemyStarterController>().Setup( itsEnemies[ theEnemyId ], itsTarget, theProwlArea, theWaitTime );
		}else{
			//警告
			print( "Enemy " + theEnemyId.ToString( "D0" ) + " is not exist." );
		}
	}

	//障害物を配置する機能
	public virtual void DeployObstacle( int theObstacleId, Vector2 thePosition, float theWaitTime ){
		GameObject wObstacleStarter;
		if( itsObstacles[ theObstacleId ] ){
			wObstacleStarter = UnityEngine.Object.Instantiate<GameObject>( itsObstacleStarter, new Vector3( thePosition.x, thePosition.y, 0 ), Quaternion.identity );
			wObstacleStarter.name = "Obstacle" + theObstacleId.ToString( "D2" ) + "Starter";
			wObstacleStarter.GetComponent<ObstacleStarterController>().Setup( itsObstacles[ theObstacleId ], itsTarget, theWaitTime );
		}else{
			print( "Obstacle " + theObstacleId.ToString( "D0" ) + " is not exist." );
		}
	}

	//選択した場面の名称を返す
	public virtual string RefFieldName(){
		return itsCurrentFieldName;
	}

	//フィールドマネージャ単位でGUI座標への変更行列を変更する
	public virtual void ChangeGuiMatrix( Matrix4x4 theGuiMatrix ){
		itsGuiMatrix = theGuiMatrix;
	}
}
