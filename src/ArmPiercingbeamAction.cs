/*
 * A beam weapon that fires while the trigger is held. Each frame it is on, a sphere cast along the
 * transform's up axis collects every hit within range. Each hit that has a DamageDetector gets a
 * push that weakens linearly with distance. Awake sets neutral multipliers and Start turns the
 * runtime level into the power rate. SetLuckLevel can later rescale the same cached power.
 * TriggerOn and TriggerOff switch the firing flag, the audio and the drawn line together.
 */
using UnityEngine;

[System.Serializable]

public class ArmPiercingbeamAction : ArmamentAction{
	public float itsBeamRange;	//ビームの射程

	public float itsBeamPower;	//威力の元データ



	Transform itsTransform;
	LineRenderer itsLineRenderer;
	AudioSource itsAudioSource;

	float itsActualBeamRange;	//ビームの実射程
	int itsBeamMask;	//所持者のレイヤー
	Vector3 itsLocalOrigin;	//ローカル軸によるビーム発射位置

	float itsPowerRate;	//威力の上昇率の保持
	float itsLuckShift;
	float itsActualPower;	//引かれた後の威力

	bool isFireActive;	//ビームのon;off状況判定



	//変数初期化
	public override void Awake (){
		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();

		// The cast starts half a unit behind the pivot (itsLocalOrigin y = -0.5), so it reaches
		// half a unit further to cover the nominal range.
		itsActualBeamRange = itsBeamRange+0.5f;
		itsLocalOrigin = new Vector3(0,-0.5f,0);

		itsPowerRate = 1;
		itsLuckShift = 1;
		itsActualPower = itsBeamPower;

		isFireActive = false;
	}



	public override void Start (){
		itsLineRenderer = GetComponent<LineRenderer>();

		itsLineRenderer.SetPosition(0, itsLocalOrigin);	//発射位置を設定

		// Owners on layer 11 get one hit mask and every other layer gets the other.
		itsBeamMask = (gameObject.layer!=11)? 63488: 59392;	//プレイヤーorエネミーでレイヤーマスクを切り替える miss:32768, player:28672, enemy:4096, missile, beam, water, thinglayer.
		SetPowerRate(GetRuntimeLevel());	//レベルを威力に反映
	}



	public override void Update (){
		if(isFireActive){	//ビームが発射中であれば
			Vector3 theOrigin = itsTransform.TransformPoint(itsLocalOrigin);	//軸の後ろから
			RaycastHit[] theHazards = Physics.SphereCastAll(theOrigin, 0.15f, itsTransform.up, itsActualBeamRange, itsBeamMask);	//レーザーの当たり判定

			if(theHazards != null){
				foreach(RaycastHit theHazard in theHazards){
					DamageDetector theDetector = theHazard.collider.GetComponent<DamageDetector>();	//接触レイヤーからダメージ判定スクリプトを取得

					if(theDetector){	//ダメージ判定があれば
						// Linear falloff example: with itsBeamRange 20 the actual range is 20.5,
						// so a hit 10.25 units from the origin gets rate 0.5. A hit at the very
						// end gets 0, and rates that are not positive are skipped.
						float thePowerRate = (itsActualBeamRange-(theHazard.point-theOrigin).magnitude)/itsActualBeamRange;
						if(0 < thePowerRate){
							theDetector.HitRadius(itsActualPower*thePowerRate*(theHazard.point-theOrigin).normalized ,3 ,true);	//対象への衝撃(方向、威力、エフェクトの有無)
						}
					}
				}
			}
		}
	}



	//威力を調整
	private void SetPowerRate(float theValue){
		itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);

		// The level is clamped to 0.5..10, so level 0 still gives half power. Power is rebuilt
		// from the base each time, so level and luck multiply without compounding.
		itsActualPower = itsBeamPower*itsPowerRate*itsLuckShift;	//威力を反映
	}



	//動作のインターフェイス
	public override void SetLuckLevel(int theLevel){
		// Each luck point adds 1%, so luck 20 gives a shift of 1.2.
		itsLuckShift = 1+(theLevel*0.01f);

		itsActualPower = itsBeamPower*itsPowerRate*itsLuckShift;	//威力を反映
	}



	public override void TriggerOn(){
		isFireActive = true;
		if(itsAudioSource) itsAudioSource.Play();	//再生時間の記録を全て再生

		// The line is always drawn at the full nominal range, because every hit along it is
		// damaged rather than only the first.
		itsLineRenderer.SetPosition(1, Vector3.up*itsBeamRange);	//発射地点を設定
		itsLineRenderer.enabled = true;
	}

	public override void TriggerOff(){
		isFireActive = false;
		if(itsAudioSource) itsAudioSource.Stop();	//再生を中止

		itsLineRenderer.enabled = false;
	}



	//ステータスに関するインターフェース
	public override bool GetStatus(){return isFireActive;}	//ビームモードのactive状態

	public override int GetArmamentId(){return 22;}	//装備のID番号

	public override string GetDisplayName(){return "Piercingbeam";}	//装備の種類

	public override Vector4 GetActionRange(){return new Vector4(itsBeamRange, 0,0,0);}	//効果範囲(xは射程範囲)



	//討伐数によるレベルの割り当て
	public override int WreckToLevel(int theWreckCount){
		// Kill thresholds 5, 15, 50, 150 and 500 map to levels 0 through 5, so 120 kills gives
		// level 3.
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
