/*
 * Fires one spherebuster per trigger. TriggerOn starts a coroutine that raises itsFireTrigger.
 * FixedUpdate consumes that flag on the next physics step: it instantiates the prefab at this
 * transform, parents it here, copies this object's layer to it and to its "Spherebuster" child,
 * and passes the shell and luck levels to its SpherebusterController. isFireActive stays true for
 * 1.95 s and until the flag has been consumed, so further TriggerOn calls are ignored until then.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class ArmSpherebusterAction : ArmamentAction {
   
	public GameObject itsSpherebuster;
	
	private Transform itsTransform;
	private int itsShellLevel;
	private int itsLuckLevel;
	private bool itsFireTrigger;
	private bool isFireActive;
	
	
	public override void Awake() {
		itsTransform = transform;
		// This is the default until Start replaces it with the runtime level.
		itsShellLevel = 1;
		itsLuckLevel = 0;
		itsFireTrigger = false;
		isFireActive = false;
	}
	
	public override void Start() {
		itsShellLevel = GetRuntimeLevel();
	}
	
	public override void FixedUpdate() {
		GameObject aBall = null;
		
		if(itsFireTrigger) {
			aBall = Instantiate(itsSpherebuster, itsTransform.position, itsTransform.rotation);
			// Parenting makes the spawned object move with this weapon unless its own code
			// detaches it.
			aBall.transform.parent = itsTransform;
			aBall.layer = gameObject.layer;
			
			aBall.transform.Find("Spherebuster").gameObject.layer = gameObject.layer;
			(aBall.GetComponent(typeof(SpherebusterController)) as SpherebusterController).SetShellLevel(itsShellLevel, itsLuckLevel);
			
			itsFireTrigger = false;
		}
	}
	
	public override void SetLuckLevel(int theLevel) {
		itsLuckLevel = theLevel;
	}
	
	public override void TriggerOn() {
		if(!isFireActive) StartCoroutine(FireSequence());
	}
	
	private IEnumerator FireSequence() {
		isFireActive = true;
		itsFireTrigger = true;
		// This is the cooldown; the loop after it waits out the case where FixedUpdate has not yet
		// consumed the flag.
		yield return new WaitForSeconds(1.95f);
		
		while(itsFireTrigger) yield return null;
		
		isFireActive = false;
	}
	
	public override bool GetStatus() {
		return isFireActive;
	}
	
	public override int GetArmamentId() {
		return 17;
	}
	
	public override string GetDisplayName() {
		return "Spherebuster";
	}
	
	public override bool GetOffsetMode() {
		return false;
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4(18.0f, 180.0f, 0.05f, 2.0f);
	}
	
	/// <summary>
	/// Uses the same thresholds as the other multi-level weapons: 5, 15, 50, 150 and 500 wrecks
	/// give levels 1 to 5.
	/// </summary>
	public override int WreckToLevel(int theWreckCount) {
		int theLevel = 0;
		
		if(theWreckCount < 50) {
			if(theWreckCount < 5) theLevel = 0;
			else if(theWreckCount < 15) theLevel = 1;
			else theLevel = 2;
		}else {
			if(theWreckCount < 150) theLevel = 3;
			else if(theWreckCount < 500) theLevel = 4;
			else theLevel = 5;
		}
		
		return theLevel;
	}
}
