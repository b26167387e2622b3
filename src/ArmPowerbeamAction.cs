/*
 * A continuous beam that stops at the first thing it touches. While firing, each frame one sphere
 * cast along up finds the nearest hit in the mask and damages it with full power, with no falloff.
 * It also shortens the drawn line to that hit and parks a hit-particle emitter there. itsFirePhase
 * tracks the visual state (0 idle, 1 firing with no contact, 2 firing with contact), so effects
 * and audio change only on transitions. TriggerOn and TriggerOff only set the flag, and Update
 * does all start and stop work, including the teardown once the flag clears.
 */
using UnityEngine;

[System.Serializable]

public class ArmPowerbeamAction : ArmamentAction{
	public float itsBeamRange;	//ビームの射程

	public float itsBeamPower;	//威力の元データ



	Transform itsTransform;
	LineRenderer itsLineRenderer;
	LoopAudio itsLoopAudio;

	Transform itsHitTransform;
	ParticleEmitter itsHitEmitter;

	float itsActualBeamRange;	//ビームの実射程
	int itsBeamMask;	//所持者のレイヤー
	Vector3 itsLocalOrigin;	//ローカル軸によるビーム発射位置

	float itsPowerRate;	//威力の上昇率の保持
	float itsLuckShift;
	float itsActualPower;	//引かれた後の威力

	int itsFirePhase;	//発射プロセスの把握

	bool isFireActive;	//ビームのon;off状況判定



	//変数初期化
	public override void Awake (){
		itsTransform = transform;
		itsLoopAudio = GetComponent<LoopAudio>();

		itsActualBeamRange = itsBeamRange+0.5f;
		itsLocalOrigin = new Vector3(0,-0.5f,0);

		itsPowerRate = 1;
		itsLuckShift = 1;
		itsActualPower = itsBeamPower;

		itsFirePhase = 0;

		isFireActive = false;
	}



	public override void Start (){
		itsLineRenderer = GetComponent<LineRenderer>();

		itsLineRenderer.SetPosition(0, itsLocalOrigin);	//発射位置を設定

		itsHitTransform = itsTransform.Find("HitEmitter");	//hitEmitter
		itsHitEmitter = itsHitTransform.GetComponent<ParticleEmitter>();

		// This switches the mask on whether the owner is on layer 11.
		itsBeamMask = (gameObject.layer!=11)? 63488: 59392;	//プレイヤーorエネミーでレイヤーマスクを切り替える ミサイル：32768, プレイヤー：28672, エネミー：4096
		SetPowerRate(GetRuntimeLevel());	//レベルを威力に反映
	}



	public override void Update (){
		RaycastHit theHazard;	//ビームの当たり判定
		Vector3 theOrigin;	//軸の後ろから

		if(isFireActive){	//ビームが発射中であれば
			// Phase 0 means this is the first firing frame. The looped audio starts and the line
			// is enabled whichever way the cast turns out.
			if(itsFirePhase < 1){	//まだ発射してなければ
				if(itsLoopAudio)	itsLoopAudio.PlayAudio(0.1f);	//ビーム音を開始

				theOrigin = itsTransform.TransformPoint(itsLocalOrigin);
				if(Physics.SphereCast (theOrigin, 0.15f, itsTransform.up, out theHazard, itsActualBeamRange, itsBeamMask)){	//接触があれば
					DamageDetector theDetector = theHazard.collider.GetComponent<DamageDetector>();	//接触レイヤーからダメージ判定スクリプトを取得

					if(theDetector){	//ダメージ判定があれば
						theDetector.HitRadius(itsActualPower*(theHazard.point-theOrigin).normalized ,2 ,false);	//対象への衝撃(方向、威力、エフェクトの有無)
					}

					// The line length follows the cast distance plus the 0.15 sphere radius.
					itsLineRenderer.SetPosition(1, Vector3.up * (theHazard.distance+0.15f));	//発射地点を設定
					itsLineRenderer.enabled = true;

					// The hit emitter is moved to the contact point so its particles show on the
					// target.
					itsHitTransform.position = theHazard.point;	//エフェクトをulrと同じく仮止め
					itsHitEmitter.emit = true;
					itsHitEmitter.Simulate(0.1f);

					itsFirePhase = 2;
				}else{	//接触がなければ
					itsLineRenderer.SetPosition(1, Vector3.up * itsBeamRange);	//発射地点を設定
					itsLineRenderer.enabled = true;

					itsFirePhase = 1;
				}
			}else{	//発射済ならば
				theOrigin = itsTransform.TransformPoint(itsLocalOrigin);
				// Damage is applied on every frame that contact lasts, not only on the first.
				if(Physics.SphereCast (theOrigin, 0.15f, itsTransform.up, out theHazard, itsActualBeamRange, itsBeamMask)){	//常時接触判定1
					DamageDetector theDetector = theHazard.collider.GetComponent<DamageDetector>();	//接触レイヤーからダメージ判定スクリプトを取得

					if(theDetector){	//ダメージ判定があれば
						theDetector.HitRadius(itsActualPower*(theHazard.point-theOrigin).normalized ,2 ,false);	//対象への衝撃(方向、威力、エフェクトの有無)
					}

					itsLineRenderer.SetPosition(1, Vector3.up * (theHazard.distance+0.15f));	//射程を調整

					itsHitTransform.position = theHazard.point;	//エフェクトをurlと同じく仮止め

					// The emitter is restarted only on a change from no contact to contact, so it
					// isn't restarted every frame.
					if(itsFirePhase < 2){	//全体発射がまだだったら
						itsHitEmitter.emit = true;	//エミッター起動
						itsHitEmitter.Simulate(0.1f);

						itsFirePhase = 2;
					}
				}else if(1 < itsFirePhase){	//常時接触判定2
					itsHitEmitter.emit = false;
					itsHitEmitter.ClearParticles();

					itsLineRenderer.SetPosition(1, Vector3.up * itsBeamRange);	//射程を調整

					itsFirePhase = 1;
				}
			}
		}else if(0 < itsFirePhase){	//発射されていればかつ
			if(itsLoopAudio)	itsLoopAudio.StopAudio(0.1f);	//ビームを停止
			itsLineRenderer.enabled = false;

			itsHitEmitter.emit = false;
			itsHitEmitter.ClearParticles();
			// The emitter was moved out to hit points, so it is put back on the weapon.
			itsHitTransform.localPosition = Vector3.zero;	//hitEmitterを本体に戻す

			itsFirePhase = 0;	//状態を初期化
		}
	}



	//威力を調整
	private void SetPowerRate(float theValue){
		itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);

		itsActualPower = itsBeamPower*itsPowerRate*itsLuckShift;	//威力を反映
	}



	//動作のインターフェイス
	public override void SetLuckLevel(int theLevel){
		itsLuckShift = 1+(theLevel*0.01f);

		itsActualPower = itsBeamPower*itsPowerRate*itsLuckShift;	//威力を反映
	}



	public override void TriggerOn(){
		isFireActive = true;
	}

	public override void TriggerOff(){
		isFireActive = false;
	}



	//ステータスに関するインターフェース
	public override bool GetStatus(){return isFireActive;}	//ビームモードのactive状態

	public override int GetArmamentId(){return 26;}	//装備のID番号

	public override string GetDisplayName(){return "Powerbeam";}	//装備の種類

	public override Vector4 GetActionRange(){return new Vector4(itsBeamRange, 0,0,0);}	//効果範囲(xは射程範囲)



	//討伐数によるレベルの割り当て
	public override int WreckToLevel(int theWreckCount){
		int theLevel;
		// There is no level 0 here. Under 15 kills gives 1, then 15, 50, 150 and 500 step up to 5,
		// matching GetDefaultLevel of 1.
		if(theWreckCount < 150){
			if(theWreckCount < 50){
				if(theWreckCount < 15) theLevel = 1;
				else theLevel = 2;
			}else theLevel = 3;
		}else{
			if(theWreckCount < 500) theLevel = 4;
			else theLevel = 5;
		}
		return theLevel;
	}



	//標準レベルの設定
	public override int GetDefaultLevel(){return 1;}
}
