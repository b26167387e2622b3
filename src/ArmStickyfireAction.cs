/*
 * Fires one stickyfire projectile per trigger, with a 0.45 s cooldown. The coroutine plays the
 * sound and raises itsFireTrigger. FixedUpdate consumes the flag on the next physics step: it
 * instantiates the prefab half a unit below this transform in local space, parents it here, copies
 * the layer and passes the shell and luck levels to its StickyfireController. isFireActive stays
 * true until the wait has passed and the flag is cleared, so TriggerOn is ignored meanwhile.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class ArmStickyfireAction : ArmamentAction {
   
	public GameObject itsStickyfire;
	
	private Transform itsTransform;
	private AudioSource itsAudioSource;
	private int itsShellLevel;
	private int itsLuckLevel;
	private Vector3 itsFireOffset;
	private bool itsFireTrigger;
	private bool isFireActive;
	
	
	public override void Awake() {
		itsTransform = transform;
		itsAudioSource = GetComponent(typeof(AudioSource)) as AudioSource;
		itsShellLevel = 1;
		itsLuckLevel = 0;
		// A local offset, converted to world space when the projectile is spawned, so it follows
		// the weapon's rotation.
		itsFireOffset = new Vector3(0, -0.5f, 0);
		itsFireTrigger = false;
		isFireActive = false;
	}
	
	public override void Start() {
		itsShellLevel = GetRuntimeLevel();
	}
	
	public override void FixedUpdate() {
		GameObject theBullet = null;
		
		if(itsFireTrigger) {
			// Only the root projectile's layer is set; unlike the spherebuster, no child layer is
			// changed here.
			theBullet = Instantiate(itsStickyfire, itsTransform.TransformPoint(itsFireOffset), itsTransform.rotation);
			theBullet.transform.parent = itsTransform;
			theBullet.layer = gameObject.layer;
			
			theBullet.GetComponent<StickyfireController>().SetShellLevel(itsShellLevel, itsLuckLevel);
			
			itsFireTrigger = false;
		}
	}
	
	public override void SetLuckLevel(int theLevel) {
		itsLuckLevel = theLevel;
	}
	
	public override void TriggerOn() {
		// Presses made while a sequence is running are dropped, not queued.
		if(!isFireActive) StartCoroutine(FireSequence());
	}
	
	private IEnumerator FireSequence() {
		isFireActive = true;
		if(itsAudioSource) itsAudioSource.Play();
		itsFireTrigger = true;
		yield return new WaitForSeconds(0.45f);
		
		while(itsFireTrigger) yield return null;
		
		isFireActive = false;
	}
	
	public override bool GetStatus() {
		return isFireActive;
	}
	
	public override int GetArmamentId() {
		return 59;
	}
	
	public override string GetDisplayName() {
		return "Stickyfire";
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4(50.0f, 0.0f, 1.35f, 0.5f);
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
