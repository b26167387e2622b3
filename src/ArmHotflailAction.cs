/*
 * A flail-like fire head swung by a coroutine. Start finds Pivot, Turret, FireHead and ExpEmitter,
 * lowers the pivot and head, sets damage from the runtime level, and then loops forever through
 * the phases stored in itsFirePhase. While the trigger is on, each swing waits until no foreign
 * collider is within 2.5 of the weapon. Then it charges for 0.15 s and emits fire while Update
 * spins the turret and extends the head. The swing ends when a foreign collider comes within 5 of
 * the head, or when the trigger is switched off; the parts are then reset.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ArmHotflailAction : ArmamentAction
{
    private Transform itsTransform;
    private Transform itsRoot;
    private AudioSource itsAudio;

    private Transform itsPivot;
    private Transform itsTurret;
    private Transform itsHead;

    private ParticleEmitter itsEffectComponent;
    private ParticleEmitter itsFireComponent;

    private Transform itsExp;
    private ParticleEmitter itsExpComponent;

    private Vector3 itsEmitPoint;
    /// <summary>
    /// Pivot world rotation captured when a swing starts; Update writes it back every frame so the
    /// pivot stays fixed in world space while the body moves.
    /// </summary>
    private Quaternion itsStartRotation;

    private int itsHitMask;
    /// <summary>
    /// 1 waiting for the trigger, 2 armed and checking clearance, 3 charging, 4 swinging, 5 swing
    /// stopped by contact or by the trigger.
    /// </summary>
    private int itsFirePhase;
    private bool isFireActive;

    public override void Awake()
    {
        itsTransform = transform;
        itsFirePhase = 0;
        isFireActive = false;
    }

    /// <summary>
    /// Hides the base Start with an IEnumerator version, which Unity runs as a coroutine.
    /// </summary>
    public new IEnumerator Start()
    {
        Vector3 theHeadPosition = new Vector3();
        Collider[] theTargets = null;

        var theTargetDirection = new Vector3();
        var isReady = false;
        var isExploded = false;

        // 初始化
        itsRoot = itsTransform.root;
        itsPivot = itsTransform.Find("Pivot");
        itsTurret = itsPivot.Find("Turret");
        itsHead = itsTurret.Find("FireHead");
        itsExp = itsTurret.Find("ExpEmitter");
        itsAudio = itsHead.GetComponent<AudioSource>();

        // 记录位置
        var thePivotHeight = itsTransform.localPosition.y * -1;

        // 设置低发射点
        Vector3 thePivotPosition = itsPivot.localPosition;
        thePivotPosition.y = thePivotHeight;
        itsPivot.localPosition = thePivotPosition;
        // The head rests at one tenth of this transform's local offset, and each reset returns it
        // here.
        itsEmitPoint = itsTransform.localPosition * 0.1f;
        itsHead.localPosition = itsEmitPoint;

        itsEffectComponent = itsHead.Find("EffectEmitter").GetComponent<ParticleEmitter>();
        itsFireComponent = itsHead.Find("FireEmitter").GetComponent<ParticleEmitter>();
        itsExpComponent = itsExp.GetComponent<ParticleEmitter>();

        itsFireComponent.GetComponent<RadiusDamage>().SetPowerRate(GetRuntimeLevel());
        itsExpComponent.GetComponent<RadiusDamage>().SetPowerRate(GetRuntimeLevel());

        itsHitMask = ((gameObject.layer == 11) ? 59392 : 63488);

        while(true){
            itsFirePhase = 1;
            while(!isFireActive) yield return new WaitForSeconds(0.1f);

            itsFirePhase = 2;
            while(isFireActive) {
                isReady = true;
                // Any collider in the mask within 2.5 whose root is not this vehicle blocks the
                // swing; the loop then waits 1 s and checks again.
                theTargets = Physics.OverlapSphere(itsTransform.position, 2.5f, itsHitMask);
                if(theTargets != null)
                {
                    foreach(Collider theTarget in theTargets)
                    {
                        if(theTarget.transform.root != itsRoot)
                        {
                            isReady = false;
                            break;
                        }
                    }
                }

                if(isReady)
                {
                    itsStartRotation = itsPivot.rotation;
                    itsEffectComponent.emit = true;
                    itsFirePhase = 3;
                    yield return new WaitForSeconds(0.15f);

                    isExploded = false;
                    itsFireComponent.emit = true;
                    itsFirePhase = 4;

                    // Leaves only when the phase becomes 5, either on contact below or from
                    // TriggerOn/TriggerOut.
                    while(itsFirePhase == 4) {
                        theHeadPosition = itsHead.position;
                        theTargets = Physics.OverlapSphere(theHeadPosition, 5, itsHitMask);
                        if(theTargets != null)
                        {
                            foreach(Collider theTarget in theTargets)
                            {
                                if(theTarget.transform.root != itsRoot)
                                {
                                    theTargetDirection = theTarget.bounds.center - itsHead.position;
                                    // This raycast has no layer mask; the explosion effect and
                                    // sound need it to hit something along the line, but the phase
                                    // moves to 5 on any foreign collider either way.
                                    if(Physics.Raycast(theHeadPosition, theTargetDirection, theTargetDirection.magnitude)) {
                                        itsExp.position = itsHead.position;
                                        itsExp.rotation = itsHead.rotation;
                                        itsExpComponent.Emit();
                                        
                                        itsAudio.Play();
                                    }
                                    isExploded = true;
                                    itsFirePhase = 5;
                                    break;
                                }
                            }
                        }
                        

                        yield return new WaitForSeconds(0.05f);
                    }

                    itsEffectComponent.emit = false;
                    itsFireComponent.emit = false;

                    // A 3 s cooldown follows only a swing that touched something; a swing stopped
                    // by the trigger moves straight on to the reset.
                    if(isExploded) yield return new WaitForSeconds(3);
                } else yield return new WaitForSeconds(1);

                // 挥舞动作终止，重设状态
                itsExp.localPosition = Vector3.zero;
                itsHead.localPosition = itsEmitPoint;
                itsHead.localRotation = Quaternion.identity;
                itsTurret.localRotation = Quaternion.identity;
                itsPivot.localRotation = Quaternion.identity;
            }
        }
    }
    
    public override void Update()
    {
        if(itsFirePhase == 3 || itsFirePhase == 4) {
            itsPivot.rotation = itsStartRotation;
            // The turret spins at up to 90°/s, scaled by Clamp01(y×0.5−1): zero until the head's
            // local y reaches 2, and full speed from 4; at y = 3 it spins at 45°/s.
            itsTurret.Rotate(Vector3.forward * (-90 * Mathf.Clamp01(itsHead.localPosition.y * 0.5f - 1) * Time.deltaTime));
            Vector3 theHeadPosition = itsHead.localPosition;
            // The head's y moves toward 29.5 at up to 20 units/s, slowing only within 20 units of
            // it; from y = 0 it rises 20 per second.
            theHeadPosition.y += Mathf.Clamp(29.5f - itsHead.localPosition.y, -20, 20) * Time.deltaTime;
            itsHead.localPosition = theHeadPosition;
        }
    }

    /// <summary>
    /// Toggles the trigger, and switching it off mid-swing ends the swing at once.
    /// </summary>
    public override void TriggerOn()         
    {
        if(isFireActive) {
            isFireActive = false;
            if(itsFirePhase == 4) itsFirePhase = 5;
        } else isFireActive = true;
    }

    /// <summary>
    /// Only switches off, with the same early end of a swing in progress.
    /// </summary>
    public override void TriggerOut() 
    {
        if(isFireActive) {
            isFireActive = false;
            if(itsFirePhase == 4) itsFirePhase = 5;
        }
    }

    public override bool GetStatus()             { return isFireActive;             }

    public override int GetArmamentId()          { return 10;                       }
    public override string GetDisplayName()      { return "Hotflail";               }

    public override Vector4 GetActionRange()     { return new Vector4(35, 180, 1, -1);  }

    /// <summary>
    /// 0–4 wrecks give level 0, 5–14 give 1, 15–49 give 2, 50–149 give 3, 150–499 give 4, and 500
    /// or more give 5.
    /// </summary>
    public override int WreckToLevel(int theWreckCount) 
    {
        var theLevel = 0;
        if(theWreckCount < 50) {
            if(theWreckCount < 5) theLevel = 0;
            else if(theWreckCount < 15) theLevel = 1;
            else theLevel = 2;
        } else {
            if(theWreckCount < 150) theLevel = 3;
            else if(theWreckCount < 500) theLevel = 4;
            else theLevel = 5;
        }
        return theLevel;
    }
}
