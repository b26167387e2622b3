/*
 * A toggled gravity-well weapon. While it is active, each frame it gathers every collider within
 * 50 units and acts on those whose DamageDetector reports a main body and whose root is not the
 * wielder's. Targets beyond 15 units are only pulled in. Inside 15 they take radial damage, are
 * pulled gently between 12.5 and 15, and are pushed outward when closer, so they collect in a
 * ring. TriggerOn flips the state, TriggerOut only switches it off, and both keep the audio and
 * particle emitter in step with the flag.
 */
using UnityEngine;

[System.Serializable]

public class ArmPitfallAction : ArmamentAction{
	public float itsAttractPower;	//引き寄せる効果力
	public float itsRadiusPower;	//広範囲衝撃波の元データ



	Transform itsTransform;

	AudioSource itsAudioSource;
	GameObject itsEmitter;	//エミッター実体
	ParticleEmitter itsEmitterComponent;

	float itsPowerRate;	//威力の上昇率の保持
	float itsLuckShift;
	float itsActualPower;	//引かれた後の威力

	bool isPowerActive;	//ビームのon;off状況判定



	//変数初期化
	public override void Awake (){
		itsTransform = transform;

		itsAudioSource = GetComponent<AudioSource>();

		itsPowerRate = 1;
		itsLuckShift = 1;
		itsActualPower = itsRadiusPower;	//威力の元データに等しくする

		isPowerActive = false;
	}



	public override void Start (){
		itsEmitter = itsTransform.Find("EffectEmitter").gameObject;
		itsEmitterComponent = itsEmitter.GetComponent<ParticleEmitter>();

		// A player-held unit plays its sound fully 2D (spatialBlend 0), so the volume does not
		// fall off with distance.
		if(itsTransform.root.tag == "Player")	//プレイヤーの装備であれば
			itsAudioSource.spatialBlend = 0;	//3D音源を停止

		SetPowerRate(GetRuntimeLevel());	//レベルを威力に反映
	}



	public override void Update (){
		if(isPowerActive){	//パワー作用中であれば
			Collider[] theHazards = Physics.OverlapSphere(itsTransform.position, 50);	//引き寄せの当たり判定
			if(theHazards != null){	//何かしら引っかかれば
				// Comparing roots leaves out every collider in the wielder's own hierarchy.
				Transform theMyself = itsTransform.root;
				foreach(Collider theHazard in theHazards){	//その全てに対して
					if(theHazard.transform.root != theMyself){	//自分以外であれば
						DamageDetector theDetector = theHazard.GetComponent<DamageDetector>();	//接触レイヤーからダメージ判定スクリプトを取得

						if(theDetector && theDetector.RefMainBody()){		//ダメージ判定があり、本体部分であれば
							// The vector points from the target toward this weapon, so positive
							// multiples pull inward and negative ones push out.
							Vector3 theVector = itsTransform.position-(theHazard.transform.position);	//私はあなたに吸い寄せられる...
							// Example: at 20 units only the attraction applies. At 14 the target
							// takes damage plus a double pull, and at 10 it takes damage plus a
							// triple outward push.
							if(15 < theVector.magnitude){	//遠距離であれば
								theDetector.HitForce(theVector.normalized*itsAttractPower, 1);	//引力
							}else{
								theDetector.HitRadius(itsActualPower*theVector.normalized ,5 ,false);	//威力の分だけ反映
								if(12.5f < theVector.magnitude){	//離れているのならば
									theDetector.HitForce(theVector.normalized*itsAttractPower*2, 1);	//緩めの引力
								}else{
									theDetector.HitForce(theVector.normalized*itsAttractPower*-3, 1);	//内部を星としていい感じに分散
								}
							}
						}
					}
				}
			}
		}
	}



	//威力を調整
	private void SetPowerRate(float theValue){
		// The level is held to 0.5..10, and power is rebuilt from the radius base so repeated
		// calls don't compound.
		itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);

		itsActualPower = itsRadiusPower*itsPowerRate*itsLuckShift;	//威力を反映
	}



	//動作のインターフェイス
	public override void SetLuckLevel(int theLevel){
		// Luck adds 1% per point on top of the level-scaled power.
		itsLuckShift = 1+(theLevel*0.01f);

		itsActualPower = itsRadiusPower*itsPowerRate*itsLuckShift;	//威力を反映
	}



	public override void TriggerOn(){
		// A second press turns the well off, which makes TriggerOn a toggle.
		if(isPowerActive){	//作用中であったならば
			isPowerActive = false;
			itsAudioSource.Stop();
			itsEmitterComponent.emit = false;
			itsEmitterComponent.ClearParticles();
		}else{
			isPowerActive = true;
			itsAudioSource.Play();
			itsEmitterComponent.emit = true;
			// Four 0.2 s steps advance the particle system 0.8 s at once, so it doesn't start from
			// empty.
			itsEmitterComponent.Simulate(0.2f);	//エミッター起動
			itsEmitterComponent.Simulate(0.2f);
			itsEmitterComponent.Simulate(0.2f);
			itsEmitterComponent.Simulate(0.2f);
		}
	}

	public override void TriggerOut(){
		if(isPowerActive){	//作用中であったならば
			isPowerActive = false;
			itsAudioSource.Stop();
			itsEmitterComponent.emit = false;
			itsEmitterComponent.ClearParticles();
		}
	}



	//ステータスに関するインターフェース
	public override bool GetStatus(){return isPowerActive;}	//ビームモードのactive状態

	public override int GetArmamentId(){return 54;}	//装備のID番号

	public override string GetDisplayName(){return "Pitfall";}	//装備の種類

	public override bool GetOffsetMode(){return false;}	//オフセット機能の有無

	/// <summary>
	/// x matches the 50-unit overlap radius used in Update.
	/// </summary>
	public override Vector4 GetActionRange(){return new Vector4(50, 180, 0, -1);}	//効果範囲(xは放出範囲)



	//討伐数によるレベルの割り当て
	public override int WreckToLevel(int theWreckCount){
		// Thresholds 5, 15 and 50 give levels 0 to 3, so this weapon tops out at level 3.
		int theLevel;
		if(theWreckCount < 15){
			if(theWreckCount < 5) theLevel = 0;
			else theLevel = 1;
		}else{
			if(theWreckCount < 50) theLevel = 2;
			else theLevel = 3;
		}
		return theLevel;
	}
}
