/*
 * A shield orb attached to an owner. SetOwner records the owner, hinges the orb to the owner's
 * parent Rigidbody unless that parent is tagged DummyBody, and sets phase 1. On the next Update
 * every DamageDetector under the owner's parent gets the orb's detector as a scapegoat with factor
 * 0.6. Phase 2 then pulses the orb's alpha until the owner is gone, at which point the orb
 * destroys itself. SetShieldLevel rescales both detectors' defences from values captured in Awake,
 * and ArmourorbDamage reads the thorn rate it stores.
 */
using UnityEngine;

[System.Serializable]

public class ArmourorbController : MonoBehaviour{
	Transform itsTransform;
	GameObject itsOwner;
	Transform itsOwnersParent;

	Transform itsBodyTransform;
	Transform itsSubBodyTransform;
	Material itsBodyMaterial;

	DamageDetector itsDamageDetector;
	DamageDetector itsSubDamageDetector;
	float itsImpactDefence;
	float itsBlastDefence;
	float itsRadiusDefence;
	float itsThornRate;

	int itsPhase;	//0none 1disconnect 2connect 3disappear



	//変数初期化
	public virtual void Awake (){
		itsTransform = transform;
		itsBodyTransform = itsTransform.Find("ShieldOrb");
		itsSubBodyTransform = itsBodyTransform.Find("SubShield");
		itsBodyMaterial = itsBodyTransform.GetComponent<Renderer>().material;

		itsDamageDetector = itsBodyTransform.GetComponent<DamageDetector>();
		itsSubDamageDetector = itsSubBodyTransform.GetComponent<DamageDetector>();
		// Base defences are captured once so that SetShieldLevel always scales from the originals
		// rather than compounding.
		itsImpactDefence = itsDamageDetector.itsImpactDefenceA;
		itsBlastDefence = itsDamageDetector.itsBlastDefenceA;
		itsRadiusDefence = itsDamageDetector.itsRadiusDefenceA;
		itsThornRate = 1;

		itsOwner = null;	//オーナー情報の初期化
		itsPhase = 0;

		// Without this the orb and its sub shield would collide with each other.
		Physics.IgnoreCollision(itsBodyTransform.GetComponent<Collider>(), itsSubBodyTransform.GetComponent<Collider>());	//子オブジェクトとの当たり判定をすり抜ける
	}



	//状態推移
	public virtual void Update (){

		switch(itsPhase){
			case 1:	//接続準備
				// The handoff happens in Update, a frame after SetOwner, and runs only once
				// because the phase moves on to 2.
				DamageDetector[] theHazardDetectors = itsOwnersParent.GetComponentsInChildren<DamageDetector>();
				if(theHazardDetectors != null){
					foreach(DamageDetector theHazardDetector in theHazardDetectors){
						theHazardDetector.SetScapegoat(itsDamageDetector, 0.6f);	//オーナー情報に衝突判定(部位ごと)を渡す
					}
				}
				itsPhase = 2;
				break;

			case 2:	//接続中
				if(itsOwner){
					// Alpha swings between 0.901 and 0.999 at about five cycles per second (31.416
					// rad/s is roughly 10π).
					float theSinRate = 0.95f+Mathf.Sin(Time.time*31.416f)*0.049f;	//シールド残量の表現
					Color theColor = itsBodyMaterial.color;
					theColor.a = theSinRate;
					itsBodyMaterial.color = theColor;
				}else{
					// Once the owner is gone the orb removes itself.
					itsPhase = 3;
					Destroy(this.gameObject);
				}
				break;
		}
	}



	//所有者の付与
	public virtual void SetOwner(GameObject theOwner){
		itsOwner = theOwner;	//所持元の把握
		itsOwnersParent = itsOwner.transform.parent;	//親オブジェクトも把握

		if(itsOwnersParent.tag != "DummyBody"){	//見本画像以外ならば
			this.GetComponent<HingeJoint>().connectedBody = itsOwnersParent.GetComponent<Rigidbody>();	//ヒンジの接続先を設定
			// Only orbs owned by enemies are made to pass through the owner's colliders.
			if(itsOwnersParent.tag == "EnemyBody"){	//敵ならば
				Collider[] theColliders = itsOwnersParent.GetComponentsInChildren<Collider>();
				if(theColliders != null){
					foreach(Collider theCollider in theColliders){
						Physics.IgnoreCollision(theCollider, itsBodyTransform.GetComponent<Collider>());	//本体をすり抜ける
						Physics.IgnoreCollision(theCollider, itsSubBodyTransform.GetComponent<Collider>());	//本体の子をすり抜ける
					}
				}
			}	//プレイヤーが装備した場合はすり抜けれず接続困難になるため
		}

		itsPhase = 1;
	}



	//レイヤー層の付与
	public virtual void SetLayer(int theLayer){
		// Nothing happens when the layer is unchanged. Otherwise the root, orb, sub shield and
		// effect emitter all move to the new layer together.
		if(theLayer != gameObject.layer){
			gameObject.layer = theLayer;	//軸部分
			itsBodyTransform.gameObject.layer = theLayer;	//本体部分
			itsSubBodyTransform.gameObject.layer = theLayer;	//本体の子部分
			itsTransform.Find("EffectEmitter").gameObject.layer = theLayer;	//エフェクト部分
		}
	}



	//インターフェース

	public virtual void SetShieldLevel(int theLevel, int theLuck){	//防御力の上書き(レベル、ラック)
		// Example: level 2 and luck 5 give a shift of 2 × 1.4 = 2.8. Level 0 sets every defence to
		// zero.
		float theShift = theLevel*(1+(theLuck*0.08f));	//シールドレベルとラックによる影響力の特定

		itsDamageDetector.itsImpactDefenceA = itsImpactDefence*theShift;
		itsDamageDetector.itsBlastDefenceA = itsBlastDefence*theShift;
		itsDamageDetector.itsRadiusDefenceA = itsRadiusDefence*theShift;

		itsSubDamageDetector.itsImpactDefenceA = itsImpactDefence*theShift;
		itsSubDamageDetector.itsBlastDefenceA = itsBlastDefence*theShift;
		itsSubDamageDetector.itsRadiusDefenceA = itsRadiusDefence*theShift;

		// The thorn rate uses 1% per luck point instead of 8%, so level 2 and luck 5 give 2.1.
		itsThornRate = theLevel*(1+(theLuck*0.01f));
	}
	public virtual float RefThornRate(){return itsThornRate;}


	public virtual void LifeCritical(){	//耐久度の動揺反映
		itsBodyMaterial.color = new Color(1,1,0);
	}
	public virtual void LifeEnding(){	//耐久度の動揺反映
		itsDamageDetector.itsImpactEffect = null;
		itsTransform.Find("EffectEmitter").GetComponent<ParticleEmitter>().emit = false;

		itsBodyMaterial.color = new Color(1,0,0);
	}
}
