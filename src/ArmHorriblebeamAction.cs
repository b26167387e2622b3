/*
 * Drives a fan of line-renderer beams whose lifetime follows one play-through of the attached
 * audio clip. Start clones the "BeamRenderer" child into 1 + 2×level beams, each tilted by its own
 * Z angle, and sets power from the runtime level. When the trigger is on, Update starts the clip.
 * Each frame after that it sphere-casts along every beam, pushes any DamageDetector it hits, and
 * fades colour and force as the clip advances. Once the clip wraps back to its start while the
 * trigger is off, the beams are hidden and reset. SetPowerRate and SetLuckLevel share one power
 * formula.
 */
using UnityEngine;

[System.Serializable]
public class ArmHorriblebeamAction : ArmamentAction
{
    /// <summary>
    /// Tilts in the order 0, -1, +1, -2, +2, -3, +3 degrees about Z, so each added beam alternates
    /// sides of the centre one; Start indexes this by beam number, so the seven entries match the 7
    /// beams of level 3.
    /// </summary>
    private Quaternion[] itsRendererAngle;

    private Transform itsTransform;
    private AudioSource itsAudioSource;
    /// <summary>
    /// itsAudioSize is the clip's total sample count and is the fade divisor; itsAudioCurrent is
    /// the sample position seen last frame, and Update compares against it.
    /// </summary>
    private int itsAudioSize;
    private int itsAudioCurrent;

    public float itsBeamRange;
    public float itsBeamPower;
    /// <summary>
    /// Length used both for casting and for drawing an unobstructed beam.
    /// </summary>
    private float itsActualBeamRange;
    private int itsBeamMask;

    private GameObject itsRenderer;
    private Transform[] itsRendererTransform;
    private LineRenderer[] itsRendererComponent;

    private Vector3 itsLocalOrigin;
    private Transform[] itsHitTransform;
    private ParticleEmitter[] itsHitEmitter;
    /// <summary>
    /// Per-beam state: 0 reset and not yet drawn, 1 drawn at full length with no hit, 2 touching
    /// something with its hit emitter running.
    /// </summary>
    private int[] itsBeamPhase;

    private float itsPowerRate;
    private float itsLuckShift;
    private int itsBeamCount;
    private float itsActualPower;

    private bool isFireActive;
    private bool isBeamActive;

    public override void Awake()
    {
        if(itsRendererAngle == null)
        {
            itsRendererAngle = new Quaternion[7];
            itsRendererAngle[0] = Quaternion.Euler(0, 0, 0);
            itsRendererAngle[1] = Quaternion.Euler(0, 0, -1);
            itsRendererAngle[2] = Quaternion.Euler(0, 0, 1);
            itsRendererAngle[3] = Quaternion.Euler(0, 0, -2);
            itsRendererAngle[4] = Quaternion.Euler(0, 0, 2);
            itsRendererAngle[5] = Quaternion.Euler(0, 0, -3);
            itsRendererAngle[6] = Quaternion.Euler(0, 0, 3);
        }

        itsTransform = transform;
        itsAudioSource = GetComponent<AudioSource>();
        itsAudioSize = itsAudioSource.clip.samples;
        
        // Half a unit longer than itsBeamRange, matching the 0.5 downward offset of itsLocalOrigin
        // set on the next line.
        itsActualBeamRange = itsBeamRange + 0.5f;
        itsLocalOrigin = new Vector3(0, -0.5f, 0);
        
        itsPowerRate = 1;
        itsLuckShift = 1;
        itsBeamCount = 3;
        itsActualPower = itsBeamPower;
        
        isFireActive = false;
        isBeamActive = false;
    }

    public override void Start()
    {
		Vector3 theOriginPosition = new Vector3();
		int level = GetRuntimeLevel();
		int i = 0;
		
		// Level 0 gives 1 beam, level 1 gives 3, level 2 gives 5 and level 3 gives 7.
		itsBeamCount = 1 + (level * 2);
		
		itsRenderer = itsTransform.Find("BeamRenderer").gameObject;
		itsRendererTransform = new Transform[itsBeamCount];
		itsRendererComponent = new LineRenderer[itsBeamCount];
		
		itsHitTransform = new Transform[itsBeamCount];
		itsHitEmitter = new ParticleEmitter[itsBeamCount];
		itsBeamPhase = new int[itsBeamCount];
		
		theOriginPosition = itsTransform.TransformPoint(itsLocalOrigin);
		
		for(i = 0; i < itsBeamCount; ++i)
		{
			// Each copy spawns at the beam origin and is parented to the weapon so it follows it,
			// then takes its tilt from itsRendererAngle.
			itsRendererTransform[i] = Object.Instantiate(itsRenderer, theOriginPosition, Quaternion.identity).transform;
			itsRendererTransform[i].parent = itsTransform;
			itsRendererTransform[i].localRotation = itsRendererAngle[i];
			itsRendererComponent[i] = itsRendererTransform[i].GetComponent<LineRenderer>();

			itsHitTransform[i] = itsRendererTransform[i].Find("HitEmitter");
			itsHitEmitter[i] = itsHitTransform[i].GetComponent<ParticleEmitter>();
			itsBeamPhase[i] = 0;
		}
		
		// Hit layer mask chosen from this object's own layer; casts in Update use it.
		itsBeamMask = ((gameObject.layer == 11) ? 59392 : 63488);
    	
    	// Level 0 gives -0.5, which the clamp raises to 0.5; level 1 gives 1.0 and level 3 gives
    	// 4.0.
    	SetPowerRate(level * 1.5f - 0.5f);
	}
	
	public override void Update()
	{
		if(isBeamActive) {
			var theTimeSamples = itsAudioSource.timeSamples;
			
			// A sample position below last frame's means playback has wrapped to the start. The
			// beam shuts down only then and only if the trigger is off, so releasing the trigger
			// lets the current cycle finish.
			if(theTimeSamples < itsAudioCurrent && !isFireActive) {
				isBeamActive = false;
				itsAudioSource.Stop();
				
				for(int i = 0; i < itsBeamCount; ++i) {
					itsRendererComponent[i].enabled = false;
					// Shrinks the line to a short stub so the next activation does not flash the
					// old length.
					itsRendererComponent[i].SetPosition(1, Vector3.up * 0.1f);
					
					if(itsBeamPhase[i] == 2) {
						itsHitEmitter[i].emit = false;
						itsHitEmitter[i].ClearParticles();
					}
					
					itsBeamPhase[i] = 0;
				}
			}
			
			itsAudioCurrent = theTimeSamples;
			
			if(isBeamActive) {
				// Alpha falls linearly from 1 at the clip start to 0.2 at its end; for example,
				// halfway through gives 0.6, and the force becomes power × 0.6 × 1.67.
				var theColorRate = 1 - (0.8f * itsAudioCurrent / itsAudioSize);
				var theColor = new Color(1, 0.8f, 0, theColorRate);
				var theForce = itsActualPower * theColorRate * 1.67f;
				var theSource = itsTransform.TransformPoint(itsLocalOrigin);
				var theMask = itsBeamMask;
				
				RaycastHit theHit;
				DamageDetector theBody;
				for(int i = 0; i < itsBeamCount; ++i) {
					itsRendererComponent[i].startColor = theColor;
					itsRendererComponent[i].endColor = theColor;
					// Casts a 0.15-radius sphere along each beam's own tilted up axis, so the
					// tilted beams sweep a spread of directions.
					if(Physics.SphereCast(theSource, 0.15f, itsRendererTransform[i].up, out theHit, itsActualBeamRange, theMask)) {
						theBody = theHit.collider.GetComponent<DamageDetector>();
						if(theBody) theBody.HitRadius((theHit.point - theSource).normalized * theForce, 1, false);
						
						// The line ends at the hit distance plus the cast radius, so it reaches
						// the surface the sphere touched.
						itsRendererComponent[i].SetPosition(1, Vector3.up * (theHit.distance + 0.15f));
						itsHitTransform[i].position = theHit.point;
						// The emitter is switched on only on entering the hit state, and Simulate
						// pre-advances it 0.1 s so the sparks show at once.
						if(itsBeamPhase[i] < 2) {
							itsHitEmitter[i].emit = true;
							itsHitEmitter[i].Simulate(0.1f);
							itsBeamPhase[i] = 2;
						}
					} else {
						// Phase 1 needs nothing, because the line is already at full length.
						switch(itsBeamPhase[i]) {
							case 2:
								itsHitEmitter[i].emit = false;
								itsHitEmitter[i].ClearParticles();
								itsRendererComponent[i].SetPosition(1, Vector3.up * itsActualBeamRange);
								itsBeamPhase[i] = 1;
								break;
							
							case 0:
								itsRendererComponent[i].SetPosition(1, Vector3.up * itsActualBeamRange);
								itsBeamPhase[i] = 1;
								break;
						}
					}
				}
			}
			
		} else if(isFireActive) {
			// Resets itsAudioCurrent to 0 so the first wrap check starts from the clip's start.
			isBeamActive = true;
			itsAudioSource.Play();
			itsAudioCurrent = 0;
			
			for(int i = 0; i < itsBeamCount; ++i) itsRendererComponent[i].enabled = true;
		}
	}
	
	private void SetPowerRate(float theValue)
	{
		itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);
		itsActualPower = itsBeamPower * itsPowerRate * itsLuckShift;
	}
	
	public override void SetLuckLevel(int theLevel)
	{
		// Each luck level adds 1% power; for example, level 10 gives a factor of 1.1.
		itsLuckShift = 1.0f + theLevel * 0.01f;
		itsActualPower = itsBeamPower * itsPowerRate * itsLuckShift;
	}
	
	public override void TriggerOn() 			{ isFireActive = true; 				}
	public override void TriggerOff() 			{ isFireActive = false; 			}
	public override bool GetStatus() 			{ return isFireActive;				}
	
	public override int GetArmamentId() 		{ return 74;						}
	public override string GetDisplayName() 	{ return "Horriblebeam";			}
	
	public override Vector4 GetActionRange() 	{ return new Vector4(itsBeamRange, 1, 0, 0);}
	
	/// <summary>
	/// 0–4 wrecks give level 0, 5–14 give 1, 15–49 give 2 and 50 or more give 3.
	/// </summary>
	public override int WreckToLevel(int theWreckCount) 
	{
		var theLevel = 0;
		if(theWreckCount < 15) {
			if(theWreckCount < 5) theLevel = 0;
			else theLevel = 1;
		} else {
			if(theWreckCount < 50) theLevel = 2;
			else theLevel = 3;
		}
		return theLevel;
	}
}
