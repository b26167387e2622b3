/*
 * Hands this object's DamageAbsorber to the parent's LifeManager in Start and switches the
 * absorber on and off with the trigger. The value sent to the absorber is 1/(rate × luck + 1), so
 * higher level and luck give a smaller value. For example, level 1 with no luck gives 0.5, and
 * level 3 with a luck factor of 2 gives 1/7.
 */
using System;
using UnityEngine;

using Boo.Lang.Runtime;

[Serializable]
public class ArmDamageabsorbAction : ArmamentAction
{
	private Transform itsTransform;
	private DamageAbsorber itsDamageAbsorber;
	private float itsAbsorbRate;
	private float itsLuckShift;
	private bool isPowerActive;
	
	public override void  Awake ()
	{
		itsTransform = transform;
		itsDamageAbsorber = (DamageAbsorber)GetComponent( typeof(DamageAbsorber) );
		itsAbsorbRate = 1;
		itsLuckShift = 1;
		isPowerActive = false;
	}
	
	public override void Start(){
		Transform airframe = null;
		LifeManager lifeManager = null;
		airframe = itsTransform.parent;
		// Without a parent, or without a LifeManager on it, the absorber is never registered.
		if( airframe ){
			lifeManager = (LifeManager)airframe.GetComponent( typeof(LifeManager) );
			if( lifeManager )
				lifeManager.SetDamageAbsorber( itsDamageAbsorber );
		}
		SetAbsorbRate(GetRuntimeLevel());
	}
	
	private void SetAbsorbRate( float theValue ){
		// Level 0 is clamped to 0.5, giving 1/(0.5 + 1), about 0.667.
		itsAbsorbRate = Mathf.Clamp(theValue, 0.5f, 10);
		itsDamageAbsorber.SetAbsorbRate(1/(itsAbsorbRate*itsLuckShift+1));
	}
	
	public override void SetLuckLevel( int theLevel ){
		// Luck adds 5 percent per level here, against 1 percent in the beam weapons.
		itsLuckShift = 1+theLevel*0.05f;
		itsDamageAbsorber.SetAbsorbRate(1/(itsAbsorbRate*itsLuckShift+1));		
	}
	
	public override void TriggerOn(){
		if(isPowerActive)	isPowerActive = false;
		else				isPowerActive = true;
			itsDamageAbsorber.SetActive(isPowerActive);
	}
	
	public override void TriggerOut(){
		if(isPowerActive){
			isPowerActive = false;
			itsDamageAbsorber.SetActive(false);
		}
	}
	
	public override bool	GetStatus(){ return isPowerActive; }

	public override int	GetArmamentId() { return 14; }
	
	public override string	GetDisplayName() { return "Damageabsorb"; }
	
	public override bool GetOffsetMode() { return false; }
	
	public override Vector4 GetActionRange() { return new Vector4(0,180,0,-1); }

	public override int WreckToLevel( int theWreckCount ) {
		int aLevel;
		// Wreck counts below 5 give level 0, then 15, 50, 150 and 500 mark levels 2 through 5.
		if( theWreckCount < 50 ){
			if( theWreckCount < 5 )		aLevel = 0;
			else if( theWreckCount < 15 ) aLevel = 1;
			else						aLevel = 2;
		} else {
			if( theWreckCount < 150 ) 	aLevel = 3;
			else if( theWreckCount < 500 ) aLevel = 4;
			else						aLevel = 5;
		}
		return aLevel;
	}
}
