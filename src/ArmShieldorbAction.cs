/*
 * Spawns and removes a shield orb. Turning on through TriggerOn creates itsBody at this position
 * and gives it the owner, shield level, luck and a layer, then registers it with the parent's
 * ThrustMotor. A second TriggerOn or a TriggerOut destroys the orb and clears that registration.
 * Update drops the active flag if the orb has been destroyed elsewhere.
 */
using System;
using Boo.Lang;


[Serializable]
public class ArmShieldorbAction : ArmamentAction
{
	public UnityEngine.GameObject itsBody;

	private UnityEngine.Transform itsTransform;

	private ThrustMotor itsThrustMotor;

	private int itsShieldLevel;

	private int itsLuckLevel;

	/// <summary>
	/// The live orb, or null or destroyed when none exists.
	/// </summary>
	private UnityEngine.GameObject itsBodyInstance;

	private bool isPowerActive;

	public override void Awake()
	{
		itsTransform = transform;
		itsShieldLevel = 1;
		itsLuckLevel = 0;
		isPowerActive = false;
	}

	public override void Start()
	{
		itsThrustMotor = ((itsTransform.parent == null) ? null : ((ThrustMotor)itsTransform.parent.GetComponent(typeof(ThrustMotor))));
		// The shield level is read in Start; before that, the level 1 set in Awake is used.
		itsShieldLevel = GetRuntimeLevel();
	}

	public override void Update()
	{
		if (isPowerActive && !itsBodyInstance)
		{
			// This path clears only the flag and does not reset the ThrustMotor's shield object.
			isPowerActive = false;
		}
	}

	public override void SetLuckLevel(int theLevel)
	{
		itsLuckLevel = theLevel;
		// A luck change reaches a live orb at once; otherwise it is stored for the next spawn.
		if (itsBodyInstance)
		{
			((ShieldorbController)itsBodyInstance.GetComponent(typeof(ShieldorbController))).SetShieldLevel(itsShieldLevel, itsLuckLevel);
		}
	}

	public override void TriggerOn()
	{
		ShieldorbController shieldorbController = null;
		if (isPowerActive)
		{
			isPowerActive = false;
			if (itsBodyInstance)
			{
				UnityEngine.Object.Destroy(itsBodyInstance);
			}
			if (itsThrustMotor)
			{
				itsThrustMotor.SetShieldObject(null);
			}
		}
		else
		{
			isPowerActive = true;
			itsBodyInstance = UnityEngine.Object.Instantiate(itsBody, itsTransform.position, UnityEngine.Quaternion.identity);
			shieldorbController = (ShieldorbController)itsBodyInstance.GetComponent(typeof(ShieldorbController));
			shieldorbController.SetOwner(gameObject);
			shieldorbController.SetShieldLevel(itsShieldLevel, itsLuckLevel);
			int layer = gameObject.layer;
			// Layers 11 and 13 map to 12 and 14; any other layer passes through unchanged.
			if (layer == 11)
			{
				((ShieldorbController)itsBodyInstance.GetComponent(typeof(ShieldorbController))).SetLayer(12);
			}
			else if (layer == 13)
			{
				((ShieldorbController)itsBodyInstance.GetComponent(typeof(ShieldorbController))).SetLayer(14);
			}
			else
			{
				((ShieldorbController)itsBodyInstance.GetComponent(typeof(ShieldorbController))).SetLayer(gameObject.layer);
			}
			if (itsThrustMotor)
			{
				itsThrustMotor.SetShieldObject(itsBodyInstance);
			}
		}
	}

	public override void TriggerOut()
	{
		if (isPowerActive)
		{
			isPowerActive = false;
			if (itsBodyInstance)
			{
				UnityEngine.Object.Destroy(itsBodyInstance);
			}
			if (itsThrustMotor)
			{
				itsThrustMotor.SetShieldObject(null);
			}
		}
	}

	public override bool GetStatus()
	{
		return isPowerActive;
	}

	public override int GetArmamentId()
	{
		return 63;
	}

	public override string GetDisplayName()
	{
		return "Shieldorb";
	}

	public override bool GetOffsetMode()
	{
		return false;
	}

	public override UnityEngine.Vector4 GetActionRange()
	{
		return new UnityEngine.Vector4(30, 180, 0, -1);
	}

	public override int WreckToLevel(int theWreckCount)
	{
		int num = default(int);
		if (theWreckCount < 50)
		{
			if (theWreckCount < 5)
			{
				num = 0;
			}
			else if (theWreckCount < 15)
			{
				num = 1;
			}
			else
			{
				num = 2;
			}
		}
		else if (theWreckCount < 150)
		{
			num = 3;
		}
		else if (theWreckCount < 500)
		{
			num = 4;
		}
		else
		{
			num = 5;
		}
		return num;
	}
}
