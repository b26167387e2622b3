/*
 * Drives a projectile through a state machine in itsFirePhase, advanced once per FixedUpdate. It
 * first records the root body's velocity, then moves along its up axis while still parented,
 * detaches after 0.07 seconds and flies on with decaying inherited velocity. On a raycast hit it
 * sticks to the struck collider. A struck DamageDetector is pushed every fixed step from then on;
 * with none, the projectile is destroyed 0.5 seconds later, as it is after 1.36 seconds of flight.
 */
using UnityEngine;

[System.Serializable]
public class StickyfireController : MonoBehaviour
{
	public float itsSpeed;
	public float itsPower;

	private Transform itsTransform;
	private AudioSource itsAudioSource;

	private ParticleEmitter itsEffectEmitter;
	private Vector2 itsInitialVelocity;
	private float itsStartTime;
	private DamageDetector itsStickTarget;
	private float itsPowerRate;
	private float itsLuckShift;
	private float itsActualPower;

	private int itsFirePhase;
	private int itsStickMask;

	public virtual void Awake ()
	{
		itsTransform		= transform;
		itsAudioSource		= GetComponent<AudioSource>();
		itsStickTarget		= null;
		itsPowerRate		= 1.0f;
		itsLuckShift		= 1.0f;
		// Starts at base power until SetShellLevel scales it.
		itsActualPower		= itsPower;
		itsFirePhase		= 0;
		// One bit per layer; objects on layer 11 leave layer 12 out of the mask used during the
		// attached phase.
		itsStickMask		= (gameObject.layer != 11 ? (1 << 15 | 1 << 14 | 1 << 13 | 1 << 12 | 1 << 11) : (1 << 15 | 1 << 14 | 1 << 13 | 1 << 11));
	}

	public virtual void Start ()
	{
		itsEffectEmitter	= itsTransform.Find("EffectEmitter").GetComponent<ParticleEmitter>();
		itsEffectEmitter.gameObject.layer = gameObject.layer;
	}

	public virtual void FixedUpdate ()
	{
		Rigidbody theBody		= null;
		RaycastHit theHit;
		switch(itsFirePhase){
		case 0:		// フライング
			theBody			= itsTransform.root.GetComponent<Rigidbody>();
			if(theBody){
				itsInitialVelocity	= theBody.velocity;
			}else{
				itsInitialVelocity	= Vector2.zero;
			}
			itsStartTime	= Time.time;
			itsEffectEmitter.Simulate(0.1f);
			itsFirePhase		= 1;
			break;
		case 1:		// パンチン
			// Looks ahead three steps of travel, and only this phase limits hits to itsStickMask,
			// since phase 2 raycasts against every layer.
			if(Physics.Raycast(itsTransform.position, itsTransform.up, out theHit, itsSpeed * 3 * Time.deltaTime, itsStickMask)){
				itsStickTarget		= theHit.collider.GetComponent(typeof(DamageDetector)) as DamageDetector;
				itsAudioSource.Play();
				itsTransform.position	= theHit.point;
				itsTransform.parent		= theHit.collider.transform;
				itsFirePhase			= 3;
			}else{
				itsTransform.Translate(0, itsSpeed * Time.deltaTime, 0);
				if(0.07f < Time.time - itsStartTime){
					itsTransform.parent		= null;
					itsFirePhase			= 2;
				}
			}
			break;
		case 2:		// フリーザン
			if(Physics.Raycast(itsTransform.position, itsTransform.up, out theHit, itsSpeed * 3 * Time.deltaTime)){
				itsStickTarget		= theHit.collider.GetComponent(typeof(DamageDetector)) as DamageDetector;
				itsAudioSource.Play();
				itsTransform.position	= theHit.point;
				itsTransform.parent		= theHit.collider.transform;
				itsFirePhase			= 3;
			}else{
				// Inherited velocity shrinks as 1/(1+5t): halved after 0.2 seconds, one sixth
				// after 1 second.
				itsTransform.Translate((itsTransform.up * itsSpeed + (Vector3)(itsInitialVelocity / (1 + (Time.time - itsStartTime) * 5))) * Time.deltaTime, Space.World);
				if(1.36f < Time.time - itsStartTime){
					itsFirePhase			= 8;
				}
			}
			break;
		case 3:		// ヒットン
			if(itsStickTarget){
				itsFirePhase			= 4;
			}else{
				itsStartTime		= Time.time;
				itsFirePhase		= 5;
			}
			break;
		case 4:		// ダメージ
			// Pushes the target away from the stick point at full power on every fixed step while
			// staying in this phase.
			itsStickTarget.HitRadius(itsActualPower * (itsStickTarget.transform.position - itsTransform.position).normalized, 1, true);
			break;
		case 5:		// スティック
			if(0.5f < Time.time - itsStartTime){
				itsFirePhase			= 8;
			}
			break;
		case 8:		// 完了
			Destroy(gameObject);
			// Phase 9 has no case, so nothing runs before the destroy completes.
			itsFirePhase		= 9;
			break;
		}
	}

	public virtual void SetShellLevel(int theLevel, int theLuck)
	{
		// Power is itsPower * level * (1 + luck/100); for example, level 2 with luck 10 gives
		// itsPower * 2.2.
		itsPowerRate	= theLevel;
		itsLuckShift	= 1.0f + theLuck * 0.01f;
		itsActualPower	= itsPower * itsPowerRate * itsLuckShift;
	}

}
