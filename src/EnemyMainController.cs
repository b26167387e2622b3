/*
 * Base enemy behaviour. Awake caches the sibling sentry, navigator, gunner, arm switcher and
 * thrust motor. The Start coroutine creates the optional armament, warhead and wreck-releaser
 * prefabs as children. After 0.1 s it wires the target and these components together and calls
 * StartControll; 0.2 s later Update begins passing sentry readings to MainControll every frame.
 * Subclasses add behaviour by overriding StartControll, MainControll, GetEnemyId and the empty
 * hooks.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class EnemyMainController : MonoBehaviour
{
	public GameObject itsArmament;
	public float itsArmamentOffset;
	public GameObject itsWarhead;
	public GameObject itsWreckReleaser;
	public float itsWreckReleaseRate;
	[NonSerialized]
	public static GameObject itsTarget;
	protected Transform itsTransform;
	private EnemySentry itsSentry;
	protected EnemyNavigator itsNavigator;
	protected EnemyGunner itsGunner;
	protected EnemyArmSwitcher itsArmSwitcher;
	protected ThrustMotor itsThrustMotor;
	private ArmamentAction itsArmamentAction;
	protected WarheadAction itsWarheadAction;
	protected WreckReleaserController itsWreckReleaserController;
	/// <summary>
	/// 0 until setup, 1 once StartControll has run, and 2 when Update starts calling MainControll.
	/// </summary>
	private int itsPhase;
	protected Vector2 itsProwlCenter;
	/// <summary>
	/// A negative value means no prowl area is set; subclasses prowl only when this is 0 or more.
	/// </summary>
	protected float itsProwlRange;
	
	public virtual void Awake ()
	{
		itsTransform = transform;
		itsSentry = (EnemySentry)GetComponent(typeof(EnemySentry));
		itsNavigator = (EnemyNavigator)GetComponent(typeof(EnemyNavigator));
		itsGunner = (EnemyGunner)GetComponent(typeof(EnemyGunner));
		itsArmSwitcher = (EnemyArmSwitcher)GetComponent(typeof(EnemyArmSwitcher));
		itsThrustMotor = (ThrustMotor)GetComponent(typeof(ThrustMotor));
		itsPhase = 0;
		itsProwlCenter = Vector2.zero;
		itsProwlRange = -1;
	}
	
	public virtual IEnumerator Start ()
	{
		GameObject theArmament = null;
		GameObject theWarhead = null;
		GameObject theWreckReleaser = null;
		Component[] theTransforms = null;
		Component theTransform = null;
		if (!itsTarget) {
			itsTarget = GameObject.FindWithTag("Player");
		}
		if (itsArmament) {
			// Placed itsArmamentOffset units along the enemy's local up axis, then made a child of
			// it.
			theArmament = Instantiate(itsArmament, itsTransform.position + itsTransform.up * itsArmamentOffset, itsTransform.rotation);
			theArmament.transform.parent = itsTransform;
			itsArmamentAction = (ArmamentAction)theArmament.GetComponent(typeof(ArmamentAction));
			itsArmamentAction.SetLayer(gameObject.layer);
		} else {
			itsArmamentAction = null;
		}
		if (itsWarhead) {
			theWarhead = Instantiate(itsWarhead, itsTransform.position, itsTransform.rotation);
			theWarhead.transform.parent = itsTransform;
			itsWarheadAction = (WarheadAction)theWarhead.GetComponent(typeof(WarheadAction));
		} else {
			itsWarheadAction = null;
		}
		if (itsWreckReleaser) {
			theWreckReleaser = Instantiate(itsWreckReleaser, itsTransform.position, itsTransform.rotation);
			theWreckReleaser.transform.parent = itsTransform;
			itsWreckReleaserController = (WreckReleaserController)theWreckReleaser.GetComponent(typeof(WreckReleaserController));
			// GetEnemyId is virtual, so the subclass's own id is passed to the wreck releaser.
			itsWreckReleaserController.SetupWreck(GetEnemyId(), itsWreckReleaseRate);
		} else {
			itsWreckReleaserController = null;
		}
		// Includes inactive children; any object still on layer 0 takes this enemy's layer,
		// including the prefabs just spawned.
		theTransforms = GetComponentsInChildren(typeof(Transform) , true);
		if (theTransforms != null) {
			IEnumerator theIterator = theTransforms.GetEnumerator();
			while (theIterator.MoveNext()) {
				theTransform = (Component)theIterator.Current;
				if (theTransform.gameObject.layer == 0) {
					theTransform.gameObject.layer = gameObject.layer;
				}
			}
		}
		yield return new WaitForSeconds(0.1f);
		if (itsSentry) {
			itsSentry.SetTarget(itsTarget);
		}
		if (itsNavigator) {
			itsNavigator.SetupComponents(itsThrustMotor, itsGunner);
		}
		if (itsArmamentAction) {
			if (itsGunner) {
				itsGunner.SetupArmament(itsArmamentAction);
			}
			if (itsArmSwitcher) {
				itsArmSwitcher.SetupArmament(itsArmamentAction);
			}
		}
		// Phase 1 keeps Update from calling MainControll until a further 0.2 s has passed after
		// StartControll.
		itsPhase = 1;
		StartControll();
		yield return new WaitForSeconds(0.2f);
		itsPhase = 2;
	}
	
	public virtual void Update ()
	{
		if (itsPhase == 2) {
			MainControll(itsSentry.GetAngle(), itsSentry.GetDistance(), itsSentry.GetSpeed(), itsSentry.GetCameraDistance());
		}
	}
	
	public virtual void LifeCritical () {}
	public virtual void DockingAction (bool theStatus) {}
	public virtual void ImpactOccurred () {}
	
	public virtual void StartControll ()
	{
	}
	
	/// <summary>
	/// The base version prints the enemy id and pauses the editor, so each enemy that reaches phase
	/// 2 needs its own override.
	/// </summary>
	public virtual void MainControll (float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		print("error on enemy " + GetEnemyId());
		Debug.Break();
	}
	
	public virtual int GetEnemyId ()
	{
		return 0;
	}
	
	/// <summary>
	/// x and y give the prowl centre and z gives the range; for example, (10, 20, 50) passes centre
	/// (10, 20) and range 50 to the navigator.
	/// </summary>
	public virtual void SetProwlArea (Vector3 theProwlArea)
	{
		itsProwlCenter = theProwlArea;
		itsProwlRange = theProwlArea.z;
		itsNavigator.SetProwlArea(itsProwlCenter, itsProwlRange);
	}
}
