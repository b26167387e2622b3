/*
 * Tracks one target from a coroutine instead of every frame. After a 0.5 second delay it waits for
 * SetTarget, then repeatedly computes distance, bearing and angular speed in the enemy's frame,
 * polling faster when the target is near. The getters return the latest results, where infinity
 * and 180 degrees mean not detected. The radar range is static, so SetStealthPlayer changes it for
 * every sentry at once.
 */
using System;
using System.Collections;
using UnityEngine;
 
[Serializable]
public class EnemySentry : MonoBehaviour
{
	//索敵機能の変数
	[NonSerialized]
	static float itsRaderDistance = 300;		//標的を認識している距離(ワールド座標の距離)

	Transform itsTransform;
	Rigidbody itsRigidbody;
	Transform itsTargetTransform;
	Rigidbody itsTargetRigidbody;
	float itsCameraDistance;	//標的までの平面上の距離
	float itsTargetDistance;	//敵機から標的への直線距離
	float itsTargetAngle;		//前方軸から標的への角度
	float itsTargetSpeed;		//標的の横方向の相対速度による角速度

	public virtual void Awake(){
		//変数を初期化する
		itsTransform        = this.transform;
		itsRigidbody        = this.GetComponent<Rigidbody>();
		itsTargetTransform  = null;
		itsTargetRigidbody  = null;
		itsCameraDistance   = Mathf.Infinity;
		itsTargetDistance   = Mathf.Infinity;
		itsTargetAngle      = 180;
		itsTargetSpeed      = 0;
	}

	public virtual IEnumerator Start(){
		//開始直後は少し待機する
		yield return new WaitForSeconds( 0.5f );
		for(;;){
			//標的が設定されるまで待機する
			while( !itsTargetTransform ) yield return new WaitForSeconds( 1 );

			//標的が設定されている間は、距離に応じた間隔で標的の情報を更新し続ける
			while( itsTargetTransform ) {
				FindTarget();
				// The wait is the planar distance over 300, clamped to 0.07 to 1 seconds. At 30 m
				// this polls every 0.1 s, and at 300 m or more once a second.
				yield return new WaitForSeconds( Mathf.Clamp( itsCameraDistance / 300, 0.07f, 1 ) );
			}

			//標的が解除された場合は、標的を捕捉できていないとみなす
			itsTargetDistance = Mathf.Infinity;
			itsTargetAngle    = 180;
		}
	}

	//標的に関する情報を計算する
	void FindTarget(){
		Vector3 wRelativePosition = itsTransform.InverseTransformPoint( itsTargetTransform.position );
		itsCameraDistance = new Vector2( wRelativePosition.x, wRelativePosition.y ).magnitude;
		// A target more than 10 units back on local z, or beyond radar range, counts as not
		// detected.
		if( wRelativePosition.z > -10 ){
			if( itsCameraDistance < itsRaderDistance ){
				itsTargetDistance = itsCameraDistance;
				itsTargetAngle    = Vector2.Angle( wRelativePosition, Vector2.up ) * Mathf.Sign( wRelativePosition.x );
				// GetTargetSpeed reads itsTargetAngle and itsTargetDistance, so it must follow
				// their assignment.
				itsTargetSpeed    = GetTargetSpeed();
			}else{
				itsTargetDistance = Mathf.Infinity;
				itsTargetAngle    = 180;
				itsTargetSpeed    = 0;
			}
		}else{
			itsTargetDistance = Mathf.Infinity;
			itsTargetAngle    = 180;
			itsTargetSpeed    = 0;
		}
	}

	float GetTargetSpeed(){
		//標的の相対速度の横方向成分から角速度を求める
		Vector3 wRelativeVelocity = itsTransform.InverseTransformDirection( itsTargetRigidbody.velocity - itsRigidbody.velocity );
		float wVelocityAngle = Vector2.Angle( wRelativeVelocity, Vector2.up ) * Mathf.Sign( wRelativeVelocity.x );
		// Only velocity across the line of sight counts. The atan of that over the distance gives
		// the angular speed in degrees: 10 across at 100 away is about 5.7.
		float wCrossVelocity = Mathf.Sin( Mathf.DeltaAngle( itsTargetAngle, wVelocityAngle ) * Mathf.Deg2Rad ) * wRelativeVelocity.magnitude;
		return Mathf.Atan( wCrossVelocity / itsTargetDistance ) * Mathf.Rad2Deg;
	}

	//索敵対象を設定する機能
	public virtual void SetTarget( GameObject theTargetObject ){
		//プレイヤー情報をアサインする
		//プレイヤー情報の取得を中止する場合は変数を初期化する
		if( theTargetObject ){
			itsTargetTransform = theTargetObject.transform;
			itsTargetRigidbody = theTargetObject.GetComponent<Rigidbody>();
		}else{
			itsTargetTransform = null;
			itsTargetDistance  = Mathf.Infinity;
			itsTargetAngle     = 180;
			itsTargetSpeed     = 0;
		}
	}

	//標的までの距離を返す機能
	public virtual float GetDistance(){
		return itsTargetDistance;
	}

	//標的までの角度を返す機能
	public virtual float GetAngle(){
		return itsTargetAngle;
	}

	//標的の相対角速度を返す機能
	public virtual float GetSpeed(){
		return itsTargetSpeed;
	}

	//標的までの平面上の距離を返す
	public virtual float GetCameraDistance(){
		return itsCameraDistance;
	}

	//プレイヤーがステルス機なら探索範囲を狭める
	public static void SetStealthPlayer( bool theValue ){
		itsRaderDistance = theValue ? 30 : 300;
	}
}
