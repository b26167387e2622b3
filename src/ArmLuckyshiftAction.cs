/*
 * Toggles an external luck bonus on the parent's LuckManager. Each TriggerOn flips the active flag
 * and sends either the level read once in Start or 0. TriggerOut only switches the bonus off.
 */
using UnityEngine;

[System.Serializable]
public class ArmLuckyshiftAction : ArmamentAction
{
	private Transform itsTransform;
	private LuckManager itsLuckManager;
	private int itsLuckLevel;
	private bool isPowerActive;
	
	public override void Awake()
	{
		itsTransform = transform;

		isPowerActive = false;
	}
	
	public override void Start()
	{
		Transform theOwner = null;

		theOwner = itsTransform.parent;
		// With no parent, or no LuckManager on it, toggling still flips the status but sends no
		// luck value.
		if (theOwner)
			itsLuckManager = theOwner.GetComponent(typeof(LuckManager)) as LuckManager;
		
		itsLuckLevel = GetRuntimeLevel();
	}

	public override void TriggerOn()
	{
		if (isPowerActive)
		{
			isPowerActive = false;
		
			if (itsLuckManager)
				itsLuckManager.SetExternalLuck(0);
		}
		else
		{
			isPowerActive = true;
		
			if (itsLuckManager)
				itsLuckManager.SetExternalLuck(itsLuckLevel);
		}
	}

	/// <summary>
	/// Unlike TriggerOn this never switches the bonus on, so repeated calls are harmless.
	/// </summary>
	public override void TriggerOut()
	{
		if (isPowerActive)
		{
			isPowerActive = false;
		
			if (itsLuckManager)
				itsLuckManager.SetExternalLuck(0);
		}
	}
	
	// Query the state.
	public override bool GetStatus()
	{
		return isPowerActive;
	}
		
	// Query the palette ID.
	public override int GetArmamentId()
	{
		return 0x07;
	}
	
	// Query the display name.
	public override string GetDisplayName()
	{
		return "Luckyshift";
	}

	// Query the offset mode.
	public override bool GetOffsetMode()
	{
		return false;
	}
	
	// Query the affecting range parameter.
	public override Vector4 GetActionRange()
	{
		return new Vector4(0.0f, 180.0f, 0.0f, -1.0f); 
	}

	// Query the equivalent method level against wreck count:
	//  0: < 3
	//  1: < 10
	//  2: >= 10
	public override int WreckToLevel(int theWreckCount)
	{
		if (theWreckCount < 3) 
			return 0;
		else 
		{
			return (theWreckCount < 10) ? 1 : 2;
		}
	}
}
