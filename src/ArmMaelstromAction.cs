/*
 * Drops a maelstrom shell below the object, then holds a cooldown. TriggerOn starts FireSequence,
 * which raises itsFireTrigger. FixedUpdate spawns the prefab once a downward ray finds clear space
 * and then lowers the trigger. The coroutine then waits 9.95 s before reporting idle. The runtime
 * level and the luck level are handed to the shell's MaelstromController.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ArmMaelstromAction : ArmamentAction
{
	private Transform itsTransform;
	private AudioSource itsAudioSource;
	private int itsShellLevel;
	private int itsLuckLevel;
	private bool itsFireTrigger;
	private bool isFireActive;

	public GameObject itsMaelstrom;
	
	public override void Awake()
	{
		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();

		itsShellLevel = 1;
		itsLuckLevel = 0;
		itsFireTrigger = false;
		isFireActive = false;
	}
	
	public override void Start()
	{	
		itsShellLevel = GetRuntimeLevel();
	}
	
	public override void FixedUpdate()
	{
		float yOffset;
		float height;
		Vector3 vector;
		GameObject theAmmo = null;
	
		if (itsFireTrigger)
		{
			// With yOffset 1, the ray starts at local y −1 and checks 1.85 units downward, and the
			// shell spawns at local y −2.75.
			yOffset = itsTransform.localPosition.y;
			height = yOffset * 1.75f + 0.1f;
			vector = Vector3.up * yOffset * -2.75f;
			
			// If the space below is blocked, the trigger stays set and the spawn is retried on
			// each physics step while the coroutine keeps waiting.
			if (!Physics.Raycast(itsTransform.TransformPoint(new Vector3(0.0f, -yOffset, 0.0f)), itsTransform.up * -1, height))
			{
				theAmmo = Instantiate(itsMaelstrom, itsTransform.TransformPoint(vector), itsTransform.rotation);
				theAmmo.layer = gameObject.layer;
				
				theAmmo.GetComponent<MaelstromController>().SetShellLevel(itsShellLevel, itsLuckLevel);
				
				// The shell is launched at 10 units per second along the object's local down axis.
				theAmmo.GetComponent<Rigidbody>().velocity = itsTransform.up * -10.0f;
				itsFireTrigger = false;
			}
		}
	}
	
	public override void SetLuckLevel(int theLevel)
	{
		itsLuckLevel = theLevel;
	}

	public override void TriggerOn()
	{
		// StartCoroutine runs FireSequence up to its first yield at once, so isFireActive is
		// already true when this returns and a second press is ignored.
		if (isFireActive)
			return;
		
		StartCoroutine(FireSequence());
	}
	
	private IEnumerator FireSequence()
	{
		isFireActive = true;
		
		if (itsAudioSource)
			itsAudioSource.Play();
		
		itsFireTrigger = true;
		while (itsFireTrigger)
			yield return null;
		
		// This cooldown starts only after the shell has actually spawned.
		yield return new WaitForSeconds(9.95f);
		
		isFireActive = false;
	}

	// Query the state.
	public override bool GetStatus()
	{
		return isFireActive;
	}
	
	// Query the palette ID.
	public override int GetArmamentId()
	{
		return 0x4D;
	}
	
	// Query the display name.
	public override string GetDisplayName()
	{
		return "Maelstrom";
	}
	
	// Query the affecting range parameter.
	public override Vector4 GetActionRange()
	{
		return new Vector4(10.0f * 10.0f, 180.0f, 5.0f, 10.0f); 
	}
	
	// Query the equivalent method level against wreck count:
	//  0: < 50  & < 5
	//  1: < 50  & < 15
	//  2: < 50  & >= 15
	//  3: < 150
	//  4: < 500
	//  5: >= 500
	public override int WreckToLevel(int theWreckCount)
	{
		if (theWreckCount < 50)	// Less than 50
			return (theWreckCount < 5) ? 0 : ((theWreckCount < 15) ? 1 : 2);
		else
			return (theWreckCount < 150) ? 3 : ((theWreckCount < 500) ? 4 : 5);
	}
}
