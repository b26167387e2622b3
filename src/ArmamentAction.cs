/*
 * Base behaviour for an armament that subclasses extend through the virtual trigger and level
 * hooks. This class tracks whether the trigger is on and makes sure shutdown runs only once. It
 * also keeps a three-value record per armament (level, wreck count, level limit) through
 * UserPrefsManager. SetTrigger reaches TriggerOn or TriggerOff only when the state actually
 * changes. LifeEnding, BombActivate or LeaveForHome close the armament and freeze the trigger from
 * then on. The record is read by the level getters and rewritten by UpdateTest and ForceLevel
 * under a key built from GetArmamentId.
 */
using UnityEngine;

[System.Serializable]
public class ArmamentAction : MonoBehaviour {

	/*-- triggerProcedure-Event -----------------------*/

	private bool itsTriggerStatus;		//真ならトリガーＯＮ状態
	
	/*-- call-Event -----------------------*/

/*hide*/public virtual void Awake(){}
/*hide*/public virtual void Start(){}
/*hide*/public virtual void Update(){}
/*hide*/public virtual void FixedUpdate(){}
/*hide*/public virtual void SetLuckLevel(int theLevel){}
/*hide*/public virtual void ImpactOccurred(){}
/*hide*/public void LifeEnding() {
		// itsEndingStatus is set before CloseArmament runs, so whichever of these three calls
		// comes first shuts the armament down and any later call does nothing.
		if (!itsEndingStatus) {
			itsEndingStatus = true;
			CloseArmament ();
		}
	}
/*hide*/public void BombActivate() {
		if (!itsEndingStatus) {
			itsEndingStatus = true;
			CloseArmament ();
		}
	}
/*hide*/public void LeaveForHome() {
		if (!itsEndingStatus) {
			itsEndingStatus = true;
			CloseArmament ();
		}
	}

	//真なら終了処理
	private bool itsEndingStatus;

	//終了処理
	private void CloseArmament () {
		//トリガーＯＮ状態か？
		if (itsTriggerStatus) {
    		// Clearing the flag before TriggerOff means a held trigger is released exactly once;
    		// TriggerOut follows whether or not the trigger was held.
    		itsTriggerStatus = false;
    		TriggerOff ();
		}
		//トリガーおまけ
		TriggerOut ();
	}

	/*-- triggerProcedure-Event -----------------------*/

/*hide*/public bool SetTrigger (bool theValue) {
		// 終了していない時だけセットできる
		if (!itsEndingStatus) {
			// Only a change of state reaches the hooks: true while already on, or false while
			// already off, calls nothing; after ending, the value is ignored entirely.
			if (theValue) {
		    	if (!itsTriggerStatus) {
		    		itsTriggerStatus = true;
		    		TriggerOn ();
		    	}
			}
			else {
		    	if (itsTriggerStatus) {
		    		itsTriggerStatus = false;
		    		TriggerOff ();
				}
			}
		}
		// Returns GetStatus (false unless overridden) whether or not the requested value was
		// applied.
		return (GetStatus ());
	}

/*hide*/public virtual void TriggerOn() {
		// ここは継承先で組む
	}
/*hide*/public virtual void TriggerOff() {
		// ここは継承先で組む
	}
/*hide*/public virtual void TriggerOut() {
		// ここは継承先で組む
	}

	/*-- requestHandling-Event -----------------------*/

/*hide*/public virtual bool GetStatus(){
		// 標準はfalseを返す
		return false;
	}
/*hide*/public virtual int GetArmamentId(){
		// 標準は0 => 該当なし
		return 0;
	}
/*hide*/public virtual string GetDisplayName(){
		//標準は空文字
		return string.Empty;
	}
/*hide*/public virtual bool GetOffsetMode(){
		// 標準は可能
		return true;
	}
/*hide*/public virtual Vector4 GetActionRange (){
		//標準は0
		return Vector4.zero;
	}

	/*-- wreckHandling-Event -----------------------*/

/*hide*/public virtual int GetRuntimeLevel(){
		// 自分はPlayerプレーヤーか？
		//プレーヤー機体のレベルを返す 敵機体なら常に１を返す 
		return ( (transform.root.tag != "Player") ? 1 : GetPlayerLevel ());
	}
/*hide*/public virtual int GetPlayerLevel(){
		//予約文字列を作成して記録から内容を読み込み
		int[] thePlayerData = null;
		// The record layout is [level, wreck count, level limit]; a null record falls back to
		// GetDefaultLevel.
		thePlayerData = UserPrefsManager.GetIntTable (MakePrefsKey ());

		//予約文字列が読み込めないときは初期値を返す
		return (thePlayerData == null) ? GetDefaultLevel () : thePlayerData [0];
	}
/*hide*/public virtual int GetMaxLevel(){
		//立たせられる上限の配置物レベルを返す。
		//プレーヤー機体が最も多く成れるレベルを返す。
		return WreckToLevel (999999);
	}
/*hide*/public virtual int GetWreckCount(){
		//予約文字列を作成して記録から内容を読み込み
		int[] thePlayerData = null;
		thePlayerData = UserPrefsManager.GetIntTable (MakePrefsKey ());

		//予約文字列が読み込めないときは初期値を返す
		return (thePlayerData == null) ? 0 : thePlayerData [1];
	}

/*hide*/public virtual int UpdateTest(int theWreckAdded){
		//記録から予約文字列を作成して記録内容を読み込み
		int theLevel = 0;
		int theWreck = 0;
		int theLimit = 0;
		int[] thePlayerData = null;
		int result = 0;
		// Example with stored {2, 5, 3} and theWreckAdded 4: level 2 is below limit 3, so it
		// becomes 3 and 3 is returned; the wreck count becomes 9, and the limit becomes the larger
		// of WreckToLevel(9) and 3.
		thePlayerData = UserPrefsManager.GetIntTable (MakePrefsKey ());

		//オブジェクトのレベルの基本記録コピー
		if (thePlayerData != null) {
			//オブジェクトの記録状態から変数に情報を移す
			theLevel = thePlayerData [0];
			theWreck = thePlayerData [1];
			theLimit = thePlayerData [2];
		} else {
			//オブジェクトの初期状態
			theLevel = GetDefaultLevel ();
			theWreck = 0;
			// A new record starts with level equal to limit, so the first call never raises the
			// level and returns 0.
			theLimit = theLevel;
			//記録項目の初期化
			thePlayerData = new int[3];	//（１）レベル・（２）得点・（３）記録レベル
		}

		//オブジェクトの初期レベル：
		if (theLevel < theLimit) {
			// The level rises by at most one per call; the limit is recomputed only afterwards, so
			// wrecks added now can raise the level from the next call on.
			theLevel++;
			result = theLevel;
		}

		//大破加算して記録レベルを調整させる。
		theWreck += theWreckAdded;
		// Mathf.Max keeps the limit from going down, even if WreckToLevel maps the new total to a
		// lower level.
		theLimit = Mathf.Max (WreckToLevel (theWreck), theLimit);

		//記録項目の内容を変更して記録に加える
		thePlayerData [0] = theLevel;
		thePlayerData [1] = theWreck;
		thePlayerData [2] = theLimit;

		//オブジェクトの記録状態を記録
		UserPrefsManager.SetIntTable (MakePrefsKey (), thePlayerData);

		return result;
	}
/*hide*/public virtual void ForceLevel(int theLevel){
		//記録から予約文字列を作成
		string thePrefsKey = MakePrefsKey ();
		int[] thePlayerData = null;
		thePlayerData = UserPrefsManager.GetIntTable (thePrefsKey);

		//記録がすでにあるとき
		if (thePlayerData != null) {
			//記録最大大破で足りないとき
			if (thePlayerData [2] < theLevel) {
				//大破記録をリセット
				thePlayerData [1] = 0;
				// Runs only when the requested level exceeds the stored limit: the wreck count is
				// reset to 0 and index 0 is kept; otherwise nothing is written.
				thePlayerData [2] = theLevel;
				//初期レベル記録は触れない
                //記録項目の内容を記録
                UserPrefsManager.SetIntTable (thePrefsKey, thePlayerData);
			}
		}

		//記録がないとき
		else {
    		//記録項目の初期化
    		thePlayerData = new int[3];	//（１）レベル・（２）得点・（３）記録レベル
    		thePlayerData [0] = GetDefaultLevel();
    		thePlayerData [1] = 0;
    		// For example, a default of 2 with theLevel 1 gives {2, 0, 2}, because the limit is
    		// never set below the starting level.
    		thePlayerData [2] = Mathf.Max (theLevel, thePlayerData [0]);
    		//記録項目の内容を変更して記録に加える
    		UserPrefsManager.SetIntTable (thePrefsKey, thePlayerData);
		}

	}
/*hide*/private string MakePrefsKey() {
		// The id is padded to two digits, so id 7 gives "04A07"; ids of 100 or more produce longer
		// keys.
		return ("04A" + GetArmamentId().ToString ("D2"));
	}

/*hide*/public virtual int WreckToLevel (int theWreckCount) {
		//ここは継承先で組む
		return 0;
	}
/*hide*/public virtual int GetDefaultLevel() {
		//ここは継承先で組む
		return 0;
	}

	/*-- mover-Event -----------------------*/

	//上昇している配置物の全フレイムを表示レイヤーを変更させる
/*hide*/public void SetLayer(int theLayer) {
		Component[] theChildren = null;
		Component theChild = null;
		// Inactive children are included, and so is this object's own transform; only objects
		// still on layer 0 are moved, so layers already set elsewhere are kept.
		theChildren = transform.GetComponentsInChildren (typeof(Transform), true);
		//動的オブジェクト用フレームが登録されていればレイヤーを載せて更新する
		if (theChildren != null) {
			foreach (Component theObject in theChildren) {
				theChild = theObject;
				if (theChild.gameObject.layer == 0)
					theChild.gameObject.layer = theLayer;
			}
		}
	}

}
