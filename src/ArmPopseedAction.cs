/*
 * Fires one seed projectile per trigger press. TriggerOn starts FireSequence only when idle, and
 * the coroutine arms itsFireTrigger. FixedUpdate spawns the projectile on the first physics step
 * where a short ray from behind the barrel finds nothing in the way, then disarms it. The
 * coroutine keeps the busy flag set for at least 0.95 s and until the shot has actually left.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class ArmPopseedAction : ArmamentAction{
	public GameObject itsPopseed;



	Transform itsTransform;
	AudioSource itsAudioSource;

	int itsShellLevel;	//弾頭レベルの承認
	int itsLuckLevel;	//爆誘発率のレベルの承認

	bool itsFireTrigger;	//時間差発射可能←→不可能のスイッチ
	bool isFireActive;	//発射モード



	public override void Awake (){
		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();
		itsShellLevel = 1;
		itsLuckLevel = 0;
		itsFireTrigger = false;
		isFireActive = false;
	}
	public override void Start (){
		itsShellLevel = GetRuntimeLevel();	//レベルを提示
	}



	//物理挙動のフレーム構造
	public override void FixedUpdate (){
		if(itsFireTrigger){	//砲弾発射準備が整ったら
			// The ray starts one unit back along -up and checks 1.6 units forward, which covers
			// the spawn point 0.5 ahead. If it is blocked, firing waits for a later physics step.
			if(!Physics.Raycast(itsTransform.TransformPoint(Vector3.up*-1), itsTransform.up, 1.6f)){	//障害物の有無を確認 origin:砲身中心軸の半分ほど後方, direction：撃発する向き, dist：球の半径
				if(itsAudioSource) itsAudioSource.Play();	//再生時間の記録を全て再生

				GameObject thePopseed = Instantiate<GameObject>(itsPopseed, itsTransform.TransformPoint(Vector3.up*0.5f), itsTransform.rotation);	//親の存在の有無にかかわらず設定
				thePopseed.layer = gameObject.layer;	//小弾の陣営
				// Shell and luck levels are passed on at spawn, so a later SetLuckLevel call
				// affects only later shots.
				thePopseed.GetComponent<PopseedController>().SetShellLevel(itsShellLevel, itsLuckLevel);	//発射～子機の情報引き継ぎ
				// The root's velocity is doubled and added to a muzzle speed of 100. Without a
				// root Rigidbody only the muzzle speed is used.
				if(itsTransform.root.GetComponent<Rigidbody>())	thePopseed.GetComponent<Rigidbody>().velocity = itsTransform.root.GetComponent<Rigidbody>().velocity*2 + itsTransform.up*100;	//親速度と放出力を照合
				else thePopseed.GetComponent<Rigidbody>().velocity = itsTransform.up*100;	//親速度と放出力を照合

				itsFireTrigger = false;	//発射可能状態を解除
			}
		}
	}



	//動作のインターフェイス
	public override void SetLuckLevel(int theLevel){
		itsLuckLevel = theLevel;
	}

	public override void TriggerOn(){
		if(!isFireActive)	StartCoroutine(FireSequence());	//発射モードではなかったならば
	}
	private IEnumerator FireSequence(){
		isFireActive = true;
		itsFireTrigger = true;
		yield return new WaitForSeconds(0.95f);	//アニメーションに依存
		while(itsFireTrigger) yield return null;	//発射可能か否かで待機
		isFireActive = false;
	}



	//ステータスに関するインターフェース
	public override bool GetStatus(){return isFireActive;}	//ビームモードのactive状態

	public override int GetArmamentId(){return 31;}	//装備のID番号

	public override string GetDisplayName(){return "Popseed";}	//装備の種類

	public override Vector4 GetActionRange(){return new Vector4(40,10,0.8f,1);}	//効果範囲(x:発射速度)



	//討伐数によるレベルの割り当て
	public override int WreckToLevel(int theWreckCount){
		// Thresholds 5, 15, 50, 150 and 500 give levels 0 to 5.
		int theLevel;
		if(theWreckCount < 50){
			if(theWreckCount < 5) theLevel = 0;
			else if(theWreckCount < 15) theLevel = 1;
			else theLevel = 2;
		}else{
			if(theWreckCount < 150) theLevel = 3;
			else if(theWreckCount < 500) theLevel = 4;
			else theLevel = 5;
		}
		return theLevel;
	}
}
