/*
 * Repairs the parent's LifeManager continuously while toggled on. Start looks up the LifeManager
 * on the parent and sets the repair rate from the runtime level. Update then adds rate times frame
 * time on each frame that the power is active. TriggerOn toggles the power, and TriggerOut only
 * turns it off.
 */
using System;
using Boo.Lang;


[Serializable]
public class ArmQuickrepairAction : ArmamentAction
{
	private UnityEngine.Transform itsTransform;

	private LifeManager itsLifeManager;

	private float itsRepairRate;

	private float itsLuckShift;

	/// <summary>
	/// Repair per second, kept equal to itsRepairRate times itsLuckShift; both setters recompute
	/// it, so their call order does not matter.
	/// </summary>
	private float itsActualRepair;

	private bool isPowerActive;

	public ArmQuickrepairAction()
	{
	}

	public override void Awake()
	{
		itsTransform = transform;
		itsRepairRate = 1;
		itsLuckShift = 1;
		itsActualRepair = 1;
		isPowerActive = false;
	}

	public override void Start()
	{
		// With no parent, or no LifeManager on it, Update does nothing even while active.
		itsLifeManager = ((itsTransform.parent == null) ? null : ((LifeManager)itsTransform.parent.GetComponent(typeof(LifeManager))));
		SetRepairRate(GetRuntimeLevel());
	}

	public override void Update()
	{
		if (isPowerActive && itsLifeManager)
		{
			// Level 2 with luck level 4 gives 2 × 1.2 = 2.4 repair per second, split across frames
			// by deltaTime.
			itsLifeManager.AddExternalRepair(itsActualRepair * UnityEngine.Time.deltaTime);
		}
	}

	private void SetRepairRate(float theValue)
	{
		// The level is held within 0.5 to 10, so a runtime level of 0 still repairs at 0.5 per
		// second.
		itsRepairRate = UnityEngine.Mathf.Clamp(theValue, 0.5f, 10);
		itsActualRepair = itsRepairRate * itsLuckShift;
	}

	public override void SetLuckLevel(int theLevel)
	{
		itsLuckShift = 1.0f + theLevel * 0.05f;
		itsActualRepair = itsRepairRate * itsLuckShift;
	}

	public override void TriggerOn()
	{
		if (isPowerActive)
		{
			isPowerActive = false;
		}
		else
		{
			isPowerActive = true;
		}
	}

	public override void TriggerOut()
	{
		if (isPowerActive)
		{
			isPowerActive = false;
		}
	}

	public override bool GetStatus()
	{
		return isPowerActive;
	}

	public override int GetArmamentId()
	{
		return 46;
	}

	public override string GetDisplayName()
	{
		return "Quickrepair";
	}

	public override bool GetOffsetMode()
	{
		return false;
	}

	public override UnityEngine.Vector4 GetActionRange()
	{
		return new UnityEngine.Vector4(0, 180, 0, -1);
	}

	/// <summary>
	/// The cut points 5, 15, 50, 150 and 500 map wreck counts to levels 0 through 5.
	/// </summary>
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
