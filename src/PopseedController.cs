using UnityEngine;
using System.Collections;

[System.Serializable]
public class PopseedController : MonoBehaviour
{
//Defines
	//Enemy Object
	public GameObject itsWarhead;

	//Misc

//Variables
	//Components
	private EnemyNavigator itsNavigator;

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
	/// Same setup as the other controller: spawn the warhead as a child, share the layer, then
	/// after two frames pass level and luck to both emitters.
	/// </summary>
	public virtual IEnumerator Start()
	{
		Transform[] theTransforms = null;
		Transform theTransform = null;
		GameObject theWarhead = null;
		CompositeDamage theCompositeDamage = null;

		//Set Parent
		theTransform = transform;
		theWarhead = Instantiate(itsWarhead, theTransform.position, theTransform.rotation);
		theWarhead.transform.parent = theTransform;

		//Set Layer to Child
		theTransforms = GetComponentsInChildren<Transform>(true);
		// This includes inactive children and this object itself, so the warhead takes this layer
		// as well.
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
		theCompositeDamage = (CompositeDamage)theWarhead.transform.Find("FireEmitter1").GetComponent(typeof(CompositeDamage));
		// SetShellLevel must run before this point, two frames after Start, or the default zero
		// level is passed and later clamped to 0.5 by the emitter.
		theCompositeDamage.SetPowerRate(itsShellLebel);
		theCompositeDamage.SetLuckLevel(itsLuckLevel);
		theCompositeDamage = (CompositeDamage)theWarhead.transform.Find("FireEmitter2").GetComponent(typeof(CompositeDamage));
		theCompositeDamage.SetPowerRate(itsShellLebel);
		theCompositeDamage.SetLuckLevel(itsLuckLevel);

		//Active
		isShellActive = true;
	}

	public virtual void Update()
	{
		// The navigator is driven only once both emitters are configured.
		if (isShellActive)
		{
			//Just Go
			itsNavigator.GoIdle();
		}
	}

	//EnemyShell Functions
	public virtual void SetShellLevel(int theLevel, int theLuck)
	{
		itsShellLebel = theLevel;
		itsLuckLevel = theLuck;
	}
}
