/*
 * Decides each frame whether an enemy's gun fires. FireDirection must supply the target angle and
 * distance every frame, since Update resets them to 180 degrees and infinity. SetupArmament reads
 * range, firing angle and interval from the armament and refuses toggle armaments, leaving the
 * gunner inert. A positive interval makes each hit start a burst held for half the interval. New
 * checks are then blocked until the full interval, at least one second, has passed.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyGunner : MonoBehaviour
{
	ArmamentAction itsArmamentAction;
	float itsActionRangeD;
	float itsActionRangeA;
	float itsActionRangeI;
	float itsTargetAngle;
	float itsTargetDistance;
	float itsTargetHold;
	float itsTriggerWait;

	public virtual void Awake(){
		//変数を初期化する
		itsArmamentAction = null;
		itsActionRangeD   = 0;
		itsActionRangeA   = 0;
		itsActionRangeI   = 0;
		itsTargetAngle    = 180;
		itsTargetDistance = Mathf.Infinity;
		itsTargetHold     = 0;
		itsTriggerWait    = 0;
	}

	public virtual void Update(){
		if( itsArmamentAction ){
			//ガンナーの武器を発射する機能
			//未設定の場合は武器を操作しない
			bool wFireSwitch = false;
			if( Time.time < itsTargetHold ){
				wFireSwitch = true;		//保持状態の場合は、常に射撃する
			}else{
				//武器を発射しなければならない条件の判断
				//射程距離の外にいたら射撃しない
				//射角 + 2.5メートル幅の見込み角の外にいたら射撃しない
				wFireSwitch = false;
				//武器発射の待ち時間が切れていて
				//+1メートルの射撃判定を行って
				//武器が発射される条件
				if( itsTriggerWait < Time.time ){
					if( itsTargetDistance < itsActionRangeD + 1 ){
						// The allowed angle widens by the angle that 2.5 m subtends near the
						// target. At distance 8.5 this adds atan(2.5/10), about 14 degrees.
						if( Mathf.Abs( itsTargetAngle ) < itsActionRangeA + Mathf.Atan( 2.5f / ( itsTargetDistance + 1.5f ) ) * Mathf.Rad2Deg ){
							wFireSwitch = true;
							if( itsActionRangeI > 0 ){
								//連射の保持時間と次の発射までの待ち時間を設定する
								itsTargetHold  = Time.time + itsActionRangeI * 0.5f;
								itsTriggerWait = Time.time + Mathf.Max( itsActionRangeI, 1 );
							}
						}
					}
				}
			}

			//ガンナーの武器を発射する
			itsArmamentAction.SetTrigger( wFireSwitch );
		}

		//フレーム単位の変数の初期化
		itsTargetAngle    = 180;
		itsTargetDistance = Mathf.Infinity;
	}

	//武器への参照を設定する機能
	public virtual void SetupArmament( ArmamentAction theArmamentAction ){
		//操作する武器を設定する
		//トグル式の武器はガンナーでは操作しない
		Vector4 wActionRange;
		itsArmamentAction = theArmamentAction;
		wActionRange      = itsArmamentAction.GetActionRange();
		if( wActionRange.w < 0 ){
			if( Application.isEditor ){
				print( "Gunnner can not handle " + itsArmamentAction.GetDisplayName() + "." );
			}
			// Clearing the reference keeps Update from driving the armament, and zero ranges are
			// stored for the getters.
			itsArmamentAction = null;
			wActionRange      = Vector4.zero;
		}
		itsActionRangeD = wActionRange.x;
		itsActionRangeA = wActionRange.y;
		itsActionRangeI = wActionRange.w;
	}

	//標的の方向を設定する機能
	public virtual void FireDirection( float theAngle, float theDistance, float theSpeed ){
		itsTargetAngle    = theAngle;
		itsTargetDistance = theDistance;
	}

	//武器の射程距離を返す
	public virtual float GetActionRangeD(){
		return itsActionRangeD;
	}

	//武器の射角を返す
	public virtual float GetActionRangeA(){
		return itsActionRangeA;
	}

	//武器の発射間隔を返す
	public virtual float GetActionRangeI(){
		return itsActionRangeI;
	}
}
