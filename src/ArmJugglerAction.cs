/*
 * Toggled area effect that, while on, twists other objects' main bodies nearby. TriggerOn switches
 * the sound and particle effect together with the state, and TriggerOut only switches them off.
 * Each frame while active, Update gathers colliders within 25.5 of the weapon and skips those
 * sharing its root. It then applies torque through DamageDetector wherever RefMainBody is truthy,
 * with strength scaled by distance.
 */
using UnityEngine;

[System.Serializable]
public class ArmJugglerAction : ArmamentAction 
{
    private Transform itsTransform;
    private AudioSource itsAudioSource;

    public float itsPower;

    private GameObject itsEmitter;
    private ParticleEmitter itsEmitterComponent;

    private bool isPowerActive = false;

    public override void Awake()
    {
        itsTransform = transform;
        itsAudioSource = GetComponent<AudioSource>();
        isPowerActive = false;
    }
    
    public override void Start()
    {
        itsEmitter = itsTransform.Find("EffectEmitter").gameObject;
        itsEmitterComponent = itsEmitter.GetComponent<ParticleEmitter>();

        // A player-owned weapon plays its sound in 2D instead of positioned in the world.
        if(itsTransform.root.tag == "Player") itsAudioSource.spatialBlend = 0;
    }

    public override void Update()
    {
        Collider[] theTargets = null;
        Transform theRoot = null;
        DamageDetector theDetector = null;
        float theStrength;

        if(isPowerActive) {
            // No layer mask is given, so colliders on every layer are gathered.
            theTargets = Physics.OverlapSphere(itsTransform.position, 25.5f);
            if(theTargets != null)
            {
                theRoot = itsTransform.root;
                foreach(Collider theTarget in theTargets)
                {
                    if(theTarget.transform.root != theRoot)
                    {
                        theDetector = theTarget.GetComponent<DamageDetector>();
                        if(theDetector && theDetector.RefMainBody()) 
                        {
                            // Strength is min(25 − distance, 1): full strength up to 24 away, 0.5
                            // at 24.5, and zero or negative from 25, so colliders between 25 and
                            // 25.5 are gathered but get no torque.
                            theStrength = Mathf.Min(25 - (theTarget.transform.position - itsTransform.position).magnitude, 1);
                            // Every qualifying collider applies its own torque, so a body with
                            // several such colliders is twisted once per collider.
                            if(0 < theStrength) theDetector.HitTorque(theStrength * itsPower, 1);
                        }
                    }
                }
            }
        }
    }

    public override void TriggerOn() 
    {
        if(isPowerActive) {
            isPowerActive = false;
            itsAudioSource.Stop();
            itsEmitterComponent.emit = false;
            itsEmitterComponent.ClearParticles();
        } else {
            isPowerActive = true;
            itsAudioSource.Play();
            itsEmitterComponent.emit = true;
            // Four 0.2 s steps advance the effect by 0.8 s, so it appears already in full flow.
            itsEmitterComponent.Simulate(0.2f);
            itsEmitterComponent.Simulate(0.2f);
            itsEmitterComponent.Simulate(0.2f);
            itsEmitterComponent.Simulate(0.2f);
        }
    }

    public override void TriggerOut() 
    {
        if(isPowerActive) {
            isPowerActive = false;
            itsAudioSource.Stop();
            itsEmitterComponent.emit = false;
            itsEmitterComponent.ClearParticles();
        }
    }

    public override bool GetStatus()             { return isPowerActive;             }

    public override int GetArmamentId()          { return 41;                        }
    public override string GetDisplayName()      { return "Juggler";                 }
    
    public override bool GetOffsetMode()         { return false;                     }

    public override Vector4 GetActionRange()     { return new Vector4(25, 180, 0, -1);    }

    /// <summary>
    /// Fewer than 5 wrecks give level 0; anything more gives 1.
    /// </summary>
    public override int WreckToLevel(int theWreckCount)
    {
        var theLevel = 0;
        if(theWreckCount < 5) theLevel = 0;
        else theLevel = 1;
        
        return theLevel;
    }
}
