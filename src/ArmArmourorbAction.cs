/*
 * Spawns and removes a shield orb around its holder. TriggerOn toggles: switching on instantiates
 * itsBody at this position, hands it the owner, the shield and luck levels and a layer, and
 * registers it with the parent's ThrustMotor as its shield object; switching off, or TriggerOut,
 * destroys it and clears that registration. Update watches for the orb vanishing by other means,
 * and SetLuckLevel passes later luck changes to a live orb.
 */
using System;
using UnityEngine;

[Serializable]
public class ArmArmourorbAction : ArmamentAction
{
    public GameObject itsBody;
    private Transform itsTransform;
    private ThrustMotor itsThrustMotor;
    private int itsShieldLevel;
    private int itsLuckLevel;
    private GameObject itsBodyInstance;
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
        itsThrustMotor =
        !itsTransform.parent
            ? null
            : itsTransform.parent.GetComponent(typeof(ThrustMotor)) as
                ThrustMotor;
        // Replaces the default shield level of 1 set in Awake, so SetShieldLevel on a new orb uses
        // the runtime level.
        itsShieldLevel = GetRuntimeLevel();
    }

    public override void Update()
    {
        // The orb can be destroyed elsewhere; Unity's destroyed-object check then reads as false,
        // and the armament drops back to inactive so the next TriggerOn spawns a new orb.
        if (isPowerActive && !itsBodyInstance)
            isPowerActive = false;
    }

    public override void SetLuckLevel(int theLevel)
    {
        itsLuckLevel = theLevel;
        // Luck set while no orb exists is kept and applied when the next orb is spawned.
        if (itsBodyInstance)
            (
                itsBodyInstance.GetComponent(typeof(ArmourorbController)) as
                    ArmourorbController
            ).SetShieldLevel(itsShieldLevel, itsLuckLevel);
    }

    public override void TriggerOn()
    {
        ArmourorbController controller = null;
        if (isPowerActive)
        {
            isPowerActive = false;
            if (itsBodyInstance)
                Destroy(itsBodyInstance);
            if (itsThrustMotor)
                itsThrustMotor.SetShieldObject(null);
        }
        else
        {
            isPowerActive = true;
            itsBodyInstance =
                Instantiate(
                    itsBody,
                    itsTransform.position,
                    Quaternion.identity
                );
            controller =
            itsBodyInstance.GetComponent(typeof(ArmourorbController)) as
                ArmourorbController;
            controller.SetOwner(gameObject);
            controller.SetShieldLevel(itsShieldLevel, itsLuckLevel);
            // Layer 11 maps to 12 and 13 to 14; any other layer is given to the orb unchanged.
            if (gameObject.layer == 11)
                (
                    itsBodyInstance.GetComponent(
                        typeof(ArmourorbController)
                    ) as
                        ArmourorbController
                ).SetLayer(12);
            else if (gameObject.layer == 13)
                (
                    itsBodyInstance.GetComponent(
                        typeof(ArmourorbController)
                    ) as
                        ArmourorbController
                ).SetLayer(14);
            else
                (
                    itsBodyInstance.GetComponent(
                        typeof(ArmourorbController)
                    ) as
                        ArmourorbController
                ).SetLayer(
                    gameObject.layer
                );
            // Without a motor the orb is still spawned but not registered as the shield object.
            if (itsThrustMotor)
                itsThrustMotor.SetShieldObject(itsBodyInstance);
        }
    }

    public override void TriggerOut()
    {
        if (isPowerActive)
        {
            isPowerActive = false;
            if (itsBodyInstance)
                Destroy(itsBodyInstance);
            if (itsThrustMotor)
                itsThrustMotor.SetShieldObject(null);
        }
    }

    public override bool GetStatus()
    {
        return isPowerActive;
    }

    public override int GetArmamentId()
    {
        return 21;
    }

    public override string GetDisplayName()
    {
        return "Armourorb";
    }

    public override bool GetOffsetMode()
    {
        return false;
    }

    public override Vector4 GetActionRange()
    {
        return new Vector4(30f, 180f, 0f, -1f);
    }

    public override int WreckToLevel(int theWreckCount)
    {
        int level = default(int);
        // Four levels: under 5 gives 0, 5 to 14 gives 1, 15 to 49 gives 2, 50 and above gives 3;
        // for example 20 wrecks gives 2.
        if (theWreckCount < 15)
            if (theWreckCount < 5)
                level = 0;
            else
                level = 1;
        else if (theWreckCount < 50)
            level = 2;
        else
            level = 3;
        return level;
    }
}
