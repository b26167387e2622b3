/*
 * Turns a per-frame order, made of a target angle, a distance and a navigation mode, into thrust
 * and rotation for the ship's ThrustMotor. Callers set the order through MoveDirection,
 * ProwlAround, PatrolAround or the command methods. Update converts the order and then resets it
 * to IDLE, so an order lapses unless renewed each frame. SetupComponents supplies the motor, and
 * SetProwlArea must run before prowling or patrolling. Angles are signed degrees from the nose,
 * positive toward local +x.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class EnemyNavigator : MonoBehaviour
{
	Transform itsTransform;
	Rigidbody itsRigidbody;
	ThrustMotor itsThrustMotor;
	EnemyGunner itsGunner;
	float itsGunnerRange;
	float itsTargetAngle;
	float itsTargetDistance;
	float itsTargetSpeed;
	int itsNavigateMode;
	float itsGapSign;
	float itsPersonalValue;
	Vector2 itsProwlCenter;
	float itsProwlRange;
	float itsUnitXX;
	float itsUnitXY;
	float itsUnitYX;
	float itsUnitYY;

	public virtual void Awake(){
		//変数を初期化する
		itsTransform		= this.transform;
		itsRigidbody		= this.GetComponent<Rigidbody>();
		itsThrustMotor		= null;
		itsGunner			= null;
		itsGunnerRange		= 15;
		itsTargetAngle		= 0;
		itsTargetDistance	= 0;
		itsNavigateMode		= (int)EnemyNavigatorMode.IDLE;
		// Random starting side for passing beside a target point; SetFaceAngle may flip it later.
		itsGapSign			= UnityEngine.Random.value >= 0.5f ? 1 : -1;
		// A per-ship value from 0 to 1 that shifts gaps and stop distances so that ships differ.
		itsPersonalValue	= UnityEngine.Random.value;
	}

	public virtual void Update(){
		//移動経由点の方角と距離で指定する機能
		if( itsThrustMotor ){
			//機体の速度の方角と大きさを求める
			Vector2 wRelativeVelocity = itsTransform.InverseTransformDirection( itsRigidbody.velocity );
			// The Vector2 conversion drops z. Angle gives 0 to 180, and the sign of x extends this
			// to -180 to 180.
			float wVelocityAngle = Vector2.Angle( wRelativeVelocity, Vector2.up ) * Mathf.Sign( wRelativeVelocity.x );
			float wVelocityValue = wRelativeVelocity.magnitude;

			//スラスターの反応を判断する
			float wThrust;
			float wRotate;
			float wFaceAngle;
			bool wBrakeSwitch = itsNavigateMode == (int)EnemyNavigatorMode.SHOOTING1;
			switch( itsNavigateMode ){
			case (int)EnemyNavigatorMode.NORMAL:		//目標点で停止する
				//到達直前に停止する
				if( itsTargetDistance > 1 ){
					//正面で停止するように姿勢を調整する
					wFaceAngle = SetFaceAngle( wVelocityAngle, wVelocityValue, 0 );
					// Thrust falls as heading error grows and reverses past 90 degrees. An error
					// of 30 gives (90-30)*0.01 = 0.6, clamped to 0.5.
					wThrust    = Mathf.Clamp( ( 90 - Mathf.Abs( wFaceAngle ) ) * 0.01f,	-0.5f, 0.5f );
					wRotate    = Mathf.Clamp( wFaceAngle * 0.03f,	-0.5f, 0.5f );
				}else{
					//待機する
					wThrust    = 0.0f;
					wRotate    = 0.0f;
				}
				break;
			case (int)EnemyNavigatorMode.SHOOTING1:		//攻撃始点に移動させながら待機させる
			case (int)EnemyNavigatorMode.SHOOTING2:		//行動開始位置に向かわせる
				if( itsTargetDistance > 50 ){
					//イレギュラーな吹き飛びがない限り前進のみで到着する
					wFaceAngle = SetFaceAngle( wVelocityAngle, wVelocityValue, 10 + itsPersonalValue * 5 );
					wThrust    = Mathf.Clamp( ( 90 - Mathf.Abs( wFaceAngle ) ) * 0.01f,	-0.5f, 0.5f );
					wRotate    = Mathf.Clamp( wFaceAngle * 0.03f,	-0.5f, 0.5f );
				}else{
					//目標点へのアプローチ方向に合わせた減速速度閾値を求める（単純には出来ない）
					float wDangerVelocity = itsTargetSpeed * ( itsTargetDistance / 15 ) * ( ( wBrakeSwitch ? 0.15f : 0.45f ) - itsPersonalValue * 0.1f );	//バックしてブレーキを効かせたほうが、強度は落ちるが速度がつかない

					//極小の減速旋回で目標点に向かって停止する
					wFaceAngle = Mathf.Clamp( itsTargetAngle * 1.5f + wDangerVelocity, -135, 135 );
					// Outside the 7.5 to 12.5 m stop radius, drive depends on whether travel is
					// within 45 degrees of the point and whether the point lies beyond the gunner
					// range. Inside the radius, thrust reverses while the point is ahead.
					if( 7.5f + itsPersonalValue * 5 < itsTargetDistance ){
						if( Mathf.Abs( Mathf.DeltaAngle( wVelocityAngle, itsTargetAngle ) ) < 45 ){
							if( itsGunnerRange + itsPersonalValue * 5 < itsTargetDistance){
								wThrust = Mathf.Clamp(  90 - Mathf.Abs( itsTargetAngle ) * 0.01f, -0.5f, 0.5f );
							}else{
								wThrust = Mathf.Clamp( ( Mathf.Abs( itsTargetAngle ) -  90 ) * 0.03f, -0.5f, 0.5f );
							}
						}else{
							wThrust = Mathf.Clamp(  90 - Mathf.Abs( itsTargetAngle ) * 0.03f, -0.5f, 0.5f);
						}
					}else{
						wThrust = Mathf.Clamp( ( Mathf.Abs( itsTargetAngle ) -  90 ) * 0.05f, -0.5f, 0.5f );
					}
					wRotate = Mathf.Clamp( wFaceAngle * 0.03f, -0.7f, 0.7f );
				}
				break;
			case (int)EnemyNavigatorMode.FLYBY:		//停止しながら整端位置に移動する
				//目標点に向かって前進を強めて行く
				if( itsTargetDistance > 50 ){
					wFaceAngle = SetFaceAngle( wVelocityAngle, wVelocityValue, 8 + itsPersonalValue * 2 );
					wThrust    = Mathf.Clamp( ( 90 - Mathf.Abs( wFaceAngle ) ) * 0.01f,	-0.5f, 0.5f );
					wRotate    = Mathf.Clamp( wFaceAngle * 0.03f,	-0.5f, 0.5f );
				}else{
					//目標点に向かって停止する
					wFaceAngle = Mathf.Clamp( itsTargetAngle * 1.5f, -135, 135 );
					// Outside the 8 to 10 m radius the ship drives at 0.5 and turns gently away
					// from the point, capped at 0.2. Inside that radius it brakes and turns toward
					// the point.
					if( 8 + itsPersonalValue * 2 < itsTargetDistance ){
						wThrust = 0.5f;
						wRotate = Mathf.Clamp( wFaceAngle * -0.01f, -0.2f, 0.2f );
					}else{
						wThrust = Mathf.Clamp( ( Mathf.Abs( itsTargetAngle ) -  90 ) * 0.05f, -0.5f, 0.5f );
						wRotate = Mathf.Clamp( wFaceAngle * 0.03f, -0.7f, 0.7f );
					}
				}
				break;
			case (int)EnemyNavigatorMode.DISTANCE:		//目標点に正対する
				if( itsTargetDistance > 200 ){
					wThrust = Mathf.Clamp( ( 90 - Mathf.Abs( itsTargetAngle ) ) * 0.02f,	 	-0.5f, 0.5f );
					wRotate = Mathf.Clamp( itsTargetAngle * 0.1f,	-0.5f, 0.5f );
				}else{
					// Within 200 m the ship turns its tail to the point and moves off. For angle
					// 10, thrust is (10-60)*0.02 = -1, clamped to -0.5. Rotation is (370 mod 360 -
					// 180)*0.1 = -17, clamped to -0.5.
					wThrust = Mathf.Clamp( ( Mathf.Abs( itsTargetAngle ) - 60 ) * 0.02f,		-0.5f, 0.5f );
					wRotate = Mathf.Clamp( ( Mathf.Repeat( itsTargetAngle + 360, 360 ) - 180 ) * 0.1f, -0.5f, 0.5f);
				}
				break;
			case (int)EnemyNavigatorMode.ESCAPE:		//目標点に正対する
				wThrust = Mathf.Clamp( ( Mathf.Abs( itsTargetAngle ) - 60 ) * 0.02f,	 		-0.5f, 0.5f );
				wRotate = Mathf.Clamp( ( Mathf.Repeat( itsTargetAngle + 360, 360 ) - 180 ) * 0.1f, 	-0.5f, 0.5f );
				break;
			case (int)EnemyNavigatorMode.FREE:		//前進させる
				wThrust = 0.5f;
				wRotate = 0.0f;
				break;
			case (int)EnemyNavigatorMode.FACE:		//旋回させる
				wThrust = 0.0f;
				wRotate = Mathf.Clamp( itsTargetAngle * 0.1f, -0.5f, 0.5f );
				break;
			case (int)EnemyNavigatorMode.STOP:		//停止させる
				// Travel within 10 degrees of straight back gets forward thrust, and travel within
				// 10 degrees of straight ahead gets reverse thrust, each opposing the motion.
				// Between those cones thrust is zero.
				if(    170 < Mathf.Abs( wVelocityAngle ) )	wThrust =  0.5f;
				else if( 10 > Mathf.Abs( wVelocityAngle ) )	wThrust = -0.5f;
				else							wThrust =  0.0f;
				wRotate = Mathf.Clamp( ( Mathf.Repeat( wVelocityAngle + 180, 180 ) - 90 ) * 0.1f, -0.5f, 0.5f );
				break;
			case (int)EnemyNavigatorMode.LEFT:	//左方向に旋回させる
				wThrust = 0.0f;
				wRotate = -1.0f;
				break;
			case (int)EnemyNavigatorMode.RIGHT:	//右方向に旋回させる
				wThrust = 0.0f;
				wRotate =  1.0f;
				break;
			case (int)EnemyNavigatorMode.LEFTS:	//到達直前に停止する（左旋回版）
				if( itsTargetDistance > 1 ){
					wFaceAngle = SetFaceAngle( wVelocityAngle, wVelocityValue, 0 );
					// The cubic makes thrust drop sharply with heading error. Error 0 gives
					// 729000*1.5e-6 = 1.09, clamped to 0.5, while error 60 gives 27000*1.5e-6,
					// about 0.04.
					wThrust    = Mathf.Clamp( Mathf.Pow( 90 - Mathf.Abs( wFaceAngle ), 3 ) * 1.5e-6f, -0.5f, 0.5f );
					wRotate    = -1;
				}else{
					//旋回命令だけ残る
					wThrust    = 0.0f;
					wRotate    = -1;
				}
				break;
			case (int)EnemyNavigatorMode.RIGHTS:	//到達直前に停止する（右旋回版）
				if( itsTargetDistance > 1 ){
					wFaceAngle = SetFaceAngle( wVelocityAngle, wVelocityValue, 0 );
					wThrust    = Mathf.Clamp( Mathf.Pow( 90 - Mathf.Abs( wFaceAngle ), 3 ) * 1.5e-6f, -0.5f, 0.5f );
					wRotate    = 1;
				}else{
					//旋回命令だけ残る
					wThrust    = 0.0f;
					wRotate    = 1;
				}
				break;
			default:	//動作をしない
				wThrust = 0.0f;
				wRotate = 0.0f;
				break;
			}

			//スラスターの制御を実行する
			itsThrustMotor.SetThrust( wThrust );
			itsThrustMotor.SetRotate( wRotate );
		}

		//フレーム単位の変数の初期化
		itsTargetAngle    = 0;
		itsTargetDistance = 0;
		itsNavigateMode   = (int)EnemyNavigatorMode.IDLE;
	}

	float SetFaceAngle( float theVelocityAngle, float theVelocityValue, float theGap ){
		//目標点の横に隙間を空けて通過する方角を求め、速度の向きのずれを補正した機首の方角を返す
		float wFaceAngle;
		if( theGap > 0 ){
			//目標点が後方にある場合は、通過する側を目標点の反対側に切り替える
			if( Mathf.Abs( itsTargetAngle ) > 90 ){
				// When the point is behind, the gap side is set opposite to the point's side. The
				// choice stays in the field for later calls.
				itsGapSign = -Mathf.Sign( itsTargetAngle );
			}
			// Aim is shifted off the point by the gap's angle at the current distance, then
			// normalized to -180 to 180. A 10 m gap at 50 m shifts aim by atan2(10,50), about 11.3
			// degrees.
			wFaceAngle = Mathf.Repeat( itsTargetAngle - Mathf.Atan2( theGap, itsTargetDistance ) * Mathf.Rad2Deg * itsGapSign + 540, 360 ) - 180;
		}else{
			//隙間がない場合は目標点の方角とする
			wFaceAngle = itsTargetAngle;
		}

		//速度の向きと目的方向のずれを補正する
		float wDeltaAngle = Mathf.Repeat( theVelocityAngle - wFaceAngle + 540, 360 ) - 180;
		float wCorrectAngle;
		if( Mathf.Abs( wDeltaAngle ) < 90 ){
			if( Mathf.Abs( wDeltaAngle ) < 3 ){
				wCorrectAngle = wDeltaAngle * -29;
			}else{
				wCorrectAngle = Mathf.Clamp( Mathf.Repeat( wDeltaAngle - Mathf.Sign( wDeltaAngle ) * 180 + 540, 360 ) - 180, -87, 87 );
			}
		}else{
			wCorrectAngle = ( wDeltaAngle - Mathf.Sign( wDeltaAngle ) * 180 ) * 0.983f;
		}
		// The correction applies only above speed 8 and grows by 0.02 per unit to a 0.95 cap.
		// Speed 18 applies 20 percent of it.
		return Mathf.Repeat( wFaceAngle + wCorrectAngle * Mathf.Clamp( ( theVelocityValue - 8 ) * 0.02f, 0, 0.95f ) + 540, 360 ) - 180;
	}

	//戦闘スラスターやガンナーの参照を設定する機能
	public virtual void SetupComponents( ThrustMotor theThrustMotor, EnemyGunner theEnemyGunner ){
		//目標点に接近するときのスラスター使用と減速度の閾値を決定する
		itsThrustMotor = theThrustMotor;
		itsGunner      = theEnemyGunner;
		if( itsGunner ){
			// Approach threshold is 70 percent of the gun range, kept between 10 and 20. Range 20
			// gives 14 and range 40 gives 20; without a gunner it stays 15.
			itsGunnerRange  = Mathf.Clamp( itsGunner.GetActionRangeD() * 0.7f, 10, 20 );
		}
	}

	//標的の方向と距離を設定する機能
	public virtual void MoveDirection( float theAngle, float theDistance, float theSpeed, int theNavigateMode ){
		//目標経由点の方角と距離を保持して運動を制御する方法を選択する
		itsTargetAngle    = theAngle;
		itsTargetDistance = theDistance;
		itsTargetSpeed    = theSpeed;
		itsNavigateMode   = theNavigateMode;
	}

	//行動範囲の中心点の周囲を巡回する機能
	public virtual void ProwlAround(){
		Vector2 wRelativeCenter = itsTransform.InverseTransformPoint( itsProwlCenter );
		float wCenterAngle = Vector2.Angle( wRelativeCenter, Vector2.up ) * Mathf.Sign( wRelativeCenter.x );
		float wCenterValue = wRelativeCenter.magnitude;
		// A centre within 75 degrees of the nose is approached in NORMAL mode, aimed 10 percent
		// short inside half the range. A centre further round triggers ESCAPE inside the range and
		// NORMAL outside it.
		if( Mathf.Abs( wCenterAngle ) < 75 ){
			if( wCenterValue < itsProwlRange * 0.5f ){
				itsTargetAngle    = wCenterAngle * 0.9f;
				itsTargetDistance = wCenterValue;
				itsNavigateMode   = (int)EnemyNavigatorMode.NORMAL;
			}else{
				itsTargetAngle    = wCenterAngle;
				itsTargetDistance = wCenterValue;
				itsNavigateMode   = (int)EnemyNavigatorMode.NORMAL;
			}
		}else{
			if( wCenterValue < itsProwlRange ){
				itsTargetAngle    = wCenterAngle;
				itsTargetDistance = wCenterValue;
				itsNavigateMode   = (int)EnemyNavigatorMode.ESCAPE;
			}else{
				itsTargetAngle    = wCenterAngle;
				itsTargetDistance = wCenterValue;
				itsNavigateMode   = (int)EnemyNavigatorMode.NORMAL;
			}
		}
	}

	//行動範囲の中心点の周囲を周回する機能
	//theHandで旋回方向を指定する
	public virtual void PatrolAround( int theHand ){
		// Ranges under 30, and ships within 20 m of the centre, fall back to ProwlAround instead
		// of circling.
		if( itsProwlRange < 30 ){
			//立ち回りの範囲が小さい場合は周回移動はしない
			ProwlAround();
		}else{
			Vector2 wRelativeCenter = itsTransform.InverseTransformPoint( itsProwlCenter );
			if( wRelativeCenter.magnitude < 20 ){
				//立ち回りの範囲に近いときは基準点に戻る
				ProwlAround();
			}else{
				//回転方向
				int wHand;
				if( theHand == 0 ){
					// Hand 0 picks the direction from the side the centre lies on; any other value
					// uses its sign.
					wHand = wRelativeCenter.x >= 0 ? 1 : -1;
				}else{
					wHand = theHand >= 0 ? 1 : -1;
				}

				//移動の基準とする位置
				Vector2 wBasePoint = wRelativeCenter.normalized * itsProwlRange * -1;
				
				//移動の基準位置
				float wBaseX = wBasePoint.x;
				float wBaseY = wBasePoint.y;
				
				//回転方向に応じて移動の基準位置の方角を求める
				float wRotateX = wBaseX * itsUnitXX + wBaseY * itsUnitYX *  wHand;
				float wRotateY = wBaseX * itsUnitXY *  wHand + wBaseY * itsUnitYY;
				
				//回転方向に移動する経由点を求める
				Vector2 wWayPoint = wRelativeCenter + new Vector2( wRotateX, wRotateY );
				
				//回転方向移動点の距離と方角でスラスターを制御する
				itsTargetAngle    = Vector2.Angle( wWayPoint, Vector2.up ) * Mathf.Sign( wWayPoint.x );
				itsTargetDistance = wWayPoint.magnitude;
				itsNavigateMode   = (int)EnemyNavigatorMode.NORMAL;
			}
		}
	}

	//行動範囲の中心点と行動範囲の範囲を設定する機能
	public virtual void SetProwlArea( Vector2 theCenter, float theRange ){
		itsProwlCenter = theCenter;
		itsProwlRange  = theRange;

		//旋回移動の補正値を求める
		float wRotate = 30.0f / itsProwlRange;
		itsUnitXX     =  Mathf.Cos( wRotate );
		itsUnitXY     = -Mathf.Sin( wRotate );
		itsUnitYX     =  Mathf.Sin( wRotate );
		itsUnitYY     =  Mathf.Cos( wRotate );
	}

	//行動範囲の中心点からの距離を行動範囲との比で返す機能
	public virtual float GetProwlError(){
		// Returns 1 on the boundary and below 1 inside the area. It returns infinity when no
		// positive range has been set.
		return itsProwlRange <= 0 ? Mathf.Infinity : itsTransform.InverseTransformPoint( itsProwlCenter ).magnitude / itsProwlRange;
	}

	//停止命令を設定する機能
	public virtual void GoIdle(){
		//待機命令
		itsTargetAngle    = 0;
		itsTargetDistance = 0;
		itsNavigateMode   = (int)EnemyNavigatorMode.IDLE;
	}

	//前進命令を設定する機能
	public virtual void GoFree(){
		//前進命令
		itsTargetAngle    = 0;
		itsTargetDistance = 0;
		itsNavigateMode   = (int)EnemyNavigatorMode.FREE;
	}

	//制動命令を設定する機能
	public virtual void StopMove(){
		//急停止命令
		itsTargetAngle    = 0;
		itsTargetDistance = 0;
		itsNavigateMode   = (int)EnemyNavigatorMode.STOP;
	}

	//左旋回命令を設定する機能
	public virtual void TurnLeft(){
		//左旋回命令
		itsTargetAngle    = 0;
		itsTargetDistance = 0;
		itsNavigateMode   = (int)EnemyNavigatorMode.LEFT;
	}

	//右旋回命令を設定する機能
	public virtual void TurnRight(){
		//右旋回命令
		itsTargetAngle    = 0;
		itsTargetDistance = 0;
		itsNavigateMode   = (int)EnemyNavigatorMode.RIGHT;
	}
}
