/*
 * Fire emitter that runs while the trigger is toggled on and the parent rigidbody is moving fast
 * enough roughly along this weapon's up axis. Start places the emitter child at −1.5 times this
 * transform's local y and sets its damage from the runtime level. Update works out whether firing
 * is wanted and switches audio and emission only when that differs from the current state.
 */
using UnityEngine;

[System.Serializable]
public class ArmItchycomaAction : ArmamentAction 
{
    private Transform itsTransform;
    private AudioSource itsAudioSource;
    private Rigidbody itsRigidbody;
    private ParticleEmitter itsEmitter;

    private bool isFireActive;
    private bool isEmitterActive;

    public override void Awake()
    {
        itsTransform = transform;
        itsAudioSource = GetComponent<AudioSource>();
        isFireActive = false;
        isEmitterActive = false;
    }
    
    public override void Start()
    {
        itsRigidbody = itsTransform.parent.GetComponent<Rigidbody>();
        itsEmitter = itsTransform.Find("FireEmitter").GetComponent<ParticleEmitter>();
        // For example, a local y of 2 puts the emitter at y = −3.
        var thePowerSide = itsTransform.localPosition.y * -1.5f;
        Vector3 theEmitterPosition = itsEmitter.transform.localPosition;
        theEmitterPosition.y = thePowerSide;
        itsEmitter.transform.localPosition = theEmitterPosition;
        itsEmitter.GetComponent<RadiusDamage>().SetPowerRate(GetRuntimeLevel());
    }
    
    public override void Update()
    {
        var isActive = false;
        if(isFireActive)
        {
            // With no parent rigidbody the movement test is skipped, and the emitter fires
            // whenever the trigger is on.
            if(itsRigidbody != null)
            {
                var theVelocity = itsRigidbody.velocity;
                // Requires a speed above 1 and a velocity direction within 105° of the weapon's up
                // axis.
                isActive = 1 < theVelocity.magnitude && Vector3.Angle(theVelocity, itsTransform.up) < 105;
            }
            else isActive = true;
        }
        // Acts only on a change of state, so Play is not restarted every frame.
        if(isActive != isEmitterActive) {
            if(isActive) {
                isEmitterActive = true;
                itsAudioSource.Play();
                itsEmitter.emit = true;
            } else {
                isEmitterActive = false;
                itsAudioSource.Stop();
                itsEmitter.emit = false;
            }
        }
    }

    /// <summary>
    /// Each call flips the trigger.
    /// </summary>
    public override void TriggerOn()             { isFireActive = !isFireActive; }
    public override void TriggerOut()            { if(isFireActive) isFireActive = false; }
    public override bool GetStatus()             { return isFireActive;             }

    public override int GetArmamentId()          { return 29;                        }
    public override string GetDisplayName()      { return "Itchycoma";               }

    public override Vector4 GetActionRange()     { return new Vector4(30, 180, 1, -1);    }

    /// <summary>
    /// Same wreck thresholds as the six-level table: 5, 15, 50, 150 and 500.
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
