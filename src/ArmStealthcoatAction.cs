/*
 * Toggles stealth for the body that carries this armament. If the root is not tagged "EnemyBody",
 * the owner is treated as the player and EnemySentry's static stealth flag is flipped. Otherwise
 * stealth mode is flipped on the BlipPlaneMotor of the root's "BlipPlane" child. TriggerOn
 * toggles, TriggerOut only turns stealth off, and Update does nothing.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ArmStealthcoatAction : ArmamentAction {
   
	private Transform itsTransform;
	private bool itsPlayerMode;
	
	private BlipPlaneMotor itsBlipPlaneMotor;
	private bool isPowerActive;
	
	
	public override void Awake() {
		itsTransform = transform;
		isPowerActive = false;
	}
	
	public override void Start() {
		// Any root tag other than "EnemyBody" counts as player mode.
		itsPlayerMode = itsTransform.root.tag != "EnemyBody";
		// Looked up only for enemies; in player mode this stays null and is not used.
		itsBlipPlaneMotor = (!itsPlayerMode) ? (itsTransform.root.Find("BlipPlane").GetComponent(typeof(BlipPlaneMotor)) as BlipPlaneMotor) : null;
	}
	
	public override void Update() {
		
	}
	
	public override void TriggerOn() {
		if(isPowerActive) {
			isPowerActive = false;
			if(itsPlayerMode) EnemySentry.SetStealthPlayer(false);
			else itsBlipPlaneMotor.SetStealthMode(false);
		}else {
			isPowerActive = true;
			if(itsPlayerMode) EnemySentry.SetStealthPlayer(true);
			else itsBlipPlaneMotor.SetStealthMode(true);
		}
	}
	
	/// <summary>
	/// Each switch-off in the paths shown here goes through the same call as the one that switched
	/// stealth on.
	/// </summary>
	public override void TriggerOut() {
		if(isPowerActive) {
			isPowerActive = false;
			if(itsPlayerMode) EnemySentry.SetStealthPlayer(false);
			else itsBlipPlaneMotor.SetStealthMode(false);
		}
	}
	
	public override bool GetStatus() {
		return isPowerActive;
	}
	
	public override int GetArmamentId() {
		return 15;
	}
	
	public override string GetDisplayName() {
		return "Stealthcoat";
	}
	
	public override bool GetOffsetMode() {
		return false;
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4(300, 180, 0, -1);
	}
	
	public override int WreckToLevel(int theWreckCount) {
		int theLevel = 0;
		
		if(theWreckCount < 5) {
			theLevel = 0;
		}else {
			theLevel = 1;
		}
		
		return theLevel;
	}
}
