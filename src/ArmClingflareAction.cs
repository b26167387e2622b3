/*
 * Fires one Clingflare instance per trigger press. FireSequence raises a flag, and the next
 * FixedUpdate spawns the prefab below the weapon, parents it to the weapon, copies the layer and
 * passes the shell level and luck. The coroutine keeps isFireActive set for at least 0.35 s and
 * until the spawn has happened, which limits the fire rate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Boo.Lang.Runtime;

[Serializable]
public class ArmClingflareAction : ArmamentAction
{
	public  GameObject itsClingflare;
		  
	private Transform itsTransform;
	private AudioSource itsAudioSource;
	private int itsShellLevel;
	private int itsLuckLevel;
	private Vector3 itsFireOffset;
	private bool itsFireTrigger;
	private bool isFireActive;
	
	public override void  Awake ()
	{
		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();
		itsShellLevel = 1;
		itsLuckLevel = 0;
		itsFireOffset = new Vector3( 0, -0.5f, 0 );
		itsFireTrigger = false;
		isFireActive = false;
	}
	
	public override void Start ()
	{
		itsShellLevel = GetRuntimeLevel();
	}
	
	public override void FixedUpdate(){
		GameObject anInstance = null;
		if( itsFireTrigger ){
			anInstance = Instantiate( itsClingflare, 
				itsTransform.TransformPoint(itsFireOffset), 
				itsTransform.rotation );
			// Parenting makes the flare move with the weapon.
			anInstance.transform.parent = itsTransform;
			anInstance.layer = gameObject.layer;
			anInstance.GetComponent<ClingflareController>().SetShellLevel(itsShellLevel, itsLuckLevel );
			itsFireTrigger = false;
		}
	}
	
	public override void SetLuckLevel( int theLevel ){
		itsLuckLevel = theLevel;
	}
	
	public override void TriggerOn(){
		if( !isFireActive )
			StartCoroutine(FireSequence());
	}
	
	private IEnumerator FireSequence(){
		isFireActive = true;
		if( itsAudioSource )	itsAudioSource.Play();
		itsFireTrigger = true;
		yield return new WaitForSeconds( 0.35f );
		// This waits in case no FixedUpdate has consumed the flag yet.
		while( itsFireTrigger )
			yield return null;
		isFireActive = false;
	}
	
	public override bool	GetStatus(){ return isFireActive; }

	public override int	GetArmamentId() { return 87; }
	
	public override string	GetDisplayName() { return "Clingflare"; }

	public override Vector4	GetActionRange() { return new Vector4(45,0,1,0.4f); }

	public override int WreckToLevel( int theWreckCount ) {
		int aLevel;
		// Fewer than 5 wrecks give level 0; any higher count gives level 1.
		if( theWreckCount < 5 )		aLevel = 0;
		else						aLevel = 1;
		return aLevel;
	}
}
