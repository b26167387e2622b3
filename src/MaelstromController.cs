using UnityEngine;
using System.Collections;

[System.Serializable]
public class MaelstromController : MonoBehaviour
{
//Defines
	//Enemy Object
	public GameObject itsWarhead;

	//Misc

//Variables
	//Components
	private EnemyNavigator itsNavigator;
	
	//Actions
	private WarheadAction itsWarheadAction;

	//Components 
	//Actions

	//Status
	private int itsShellLebel;
	private int itsLuckLevel;

	//Misc
	private bool isShellActive;


//MonoBehaviour Functions
	public virtual void Awake()
	{
		//Components
		itsNavigator = (EnemyNavigator)GetComponent(typeof(EnemyNavigator));

		//Statas
		isShellActive = false;
	}

	/// <summary>
	/// Spawns the warhead as a child, moves every descendant onto this object's layer, then passes
	/// level and luck to both fire emitters two frames later.
	/// </summary>
	public virtual IEnumerator Start()
	{
		Transform[] theTransforms = null;
		Transform theTransform = null;
		GameObject theWarhead = null;
		CompositeDamage theCompositeDamage = null;

		//Set Parent
		theTransform = transform;
		// The warhead takes this object's position and rotation, so it starts aligned with the
		// body it is parented to.
		theWarhead = Instantiate(itsWarhead, theTransform.position, theTransform.rotation);
		theWarhead.transform.parent = theTransform;

		//Get Self Destruct
		itsWarheadAction = theWarhead.GetComponent<WarheadAction>();

		//Set Layer to Child
		theTransforms = GetComponentsInChildren<Transform>(true);
		// The array includes this object's own transform and inactive children, so the whole tree,
		// warhead included, ends on one layer.
		if (theTransforms != null)
			foreach (Transform theChild in theTransforms)
			{
				theChild.gameObject.layer = this.gameObject.layer;
			}

		//Wait a Frame
		yield return null;

		//Get Parts and Properties
		itsNavigator.SetupComponents((ThrustMotor)GetComponent(typeof(ThrustMotor)), null);

		//Wait a Frame
		yield return null;

		//Get Warheads's States
		theCompositeDamage = theWarhead.transform.Find("FireEmitter1").GetComponent<CompositeDamage>();
		// The level and luck are applied only here, so SetShellLevel must be called before the
		// second frame after Start or the emitters keep their defaults.
		theCompositeDamage.SetPowerRate(itsShellLebel);
		theCompositeDamage.SetLuckLevel(itsLuckLevel);

		theCompositeDamage = theWarhead.transform.Find("FireEmitter2").GetComponent<CompositeDamage>();
		theCompositeDamage.SetPowerRate(itsShellLebel);
		theCompositeDamage.SetLuckLevel(itsLuckLevel);

		//Active
		isShellActive = true;
	}

	public virtual void Update()
	{
		// Navigation waits until the warheads are configured, so the enemy never moves with
		// unconfigured emitters.
		if (isShellActive)
		{
			//Just Go
			itsNavigator.GoIdle();
		}
	}

	/// <summary>
	/// Runs only after Start has set itsWarheadAction; an earlier call has no action to fire.
	/// </summary>
	public virtual void LifeCritical()
	{
		//Fire Recurrently
		itsWarheadAction.SelfFire(0.05f);
	}

	//EnemyShell Functions
	public virtual void SetShellLevel(int theLevel, int theLuck)
	{
		itsShellLebel = theLevel;
		itsLuckLevel = theLuck;
	}
}
