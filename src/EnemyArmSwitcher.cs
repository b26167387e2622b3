/*
 * Turns start and stop requests into one-frame trigger pulses for a single armament.
 * SwitchArmament sets a request flag, and Update sends it to the armament's trigger and then
 * clears it. SetupArmament must run before SwitchArmament or GetArmamentStatus, because both use
 * the armament directly.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyArmSwitcher : MonoBehaviour
{
	ArmamentAction itsArmamentAction;
	Vector4 itsActionRange;
	bool isToggleSwitch;
	bool isSwitchRequest;

	public virtual void Awake(){
		//変数を初期化する
		itsArmamentAction = null;
		itsActionRange   = Vector4.zero;
		isToggleSwitch    = false;
		isSwitchRequest  = false;
	}

	public virtual void Update(){
		//武器を切り替える機能
		//設定されている場合のみ、武器の切り替えを要求する
		if( itsArmamentAction ){
			itsArmamentAction.SetTrigger( isSwitchRequest );
			isSwitchRequest = false;
		}
	}

	//武器への参照を設定する機能
	public virtual void SetupArmament( ArmamentAction theArmamentAction ){
		//操作する武器を設定する
		itsArmamentAction = theArmamentAction;
		itsActionRange	 = itsArmamentAction.GetActionRange();
		// A negative w in the action range marks a toggle armament, which is the only kind a stop
		// request switches off.
		isToggleSwitch	 = itsActionRange.w < 0;
	}

	//武器の起動と停止を切り替える機能
	public virtual void SwitchArmament( bool theValue ){
		//起動要求では武器が停止している場合に、停止要求ではトグル式の武器が起動している場合に切り替えを要求する
		if( theValue ){
			if( !itsArmamentAction.GetStatus() ){
				isSwitchRequest = true;
			}
		}else{
			if( isToggleSwitch && itsArmamentAction.GetStatus() ){
				isSwitchRequest = true;
			}
		}
	}

	//武器の状態を返す
	public virtual bool GetArmamentStatus(){
		return itsArmamentAction.GetStatus();
	}
}
