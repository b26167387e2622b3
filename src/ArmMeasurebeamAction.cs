using UnityEngine;

/// <summary>
/// Measurebeam is a distance gauge beam: no damage, only colour and length showing how near the
/// obstacle is.
/// </summary>
[System.Serializable]
public class ArmMeasurebeamAction : ArmamentAction
{
	public float itsBeamRange;
	private Transform itsTransform;
	private LineRenderer itsLineRenderer;
	private AudioSource itsAudioSource;
	
	private float itsActualBeamRange;
	private Vector3 itsLocalOrigin;
	private int itsFirePhase;
	private bool isFireActive;
	
	public override void Awake()
	{
		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();
		// The extra half unit offsets the origin set half a unit behind the transform.
		itsActualBeamRange = itsBeamRange + 0.5f;
		itsLocalOrigin = new Vector3(0.0f, -0.5f, 0.0f);
		itsFirePhase = 0;
		isFireActive = false;
	}
	
	public override void Start()
	{
		itsLineRenderer = GetComponent<LineRenderer>();
		// The drawn start differs from the raycast origin, so the visual and the measured length
		// are slightly offset.
		itsLineRenderer.SetPosition(0, new Vector3(0.0f, -0.2f, 0.0f));
	}
	
	public override void Update()
	{
		Vector3 theOrigin;
		RaycastHit theRaycastHit;
		float theBeamLength;
		float theLengthRate;
		
		// Execute according to an internal phase.
		if (isFireActive)
		{
			// Get the raycast origin.
			theOrigin = itsTransform.TransformPoint(itsLocalOrigin);

			if (itsFirePhase < 1)
			{				
				if (itsAudioSource)
					itsAudioSource.Play();
																
				if (Physics.Raycast(theOrigin, itsTransform.up, out theRaycastHit, itsActualBeamRange))
				{
					// Calculate the ended position.
					theBeamLength = theRaycastHit.distance - 0.5f;
					// Example: range 20 and a hit at 10.5 give length 10 and rate 0.5, so end
					// alpha is 0.6.
					theLengthRate = Mathf.Clamp01(theBeamLength / itsBeamRange);
					
					// Adjust the beam path end.
					itsLineRenderer.SetPosition(1, Vector3.up * theBeamLength);
					
					// Decrease alpha value when hit.
					itsLineRenderer.startColor = Color.white;
					itsLineRenderer.endColor = new Color(1.0f, 1.0f, 1.0f, 1.0f - theLengthRate * 0.8f);
					
					// Turn on the beam effect.
					itsLineRenderer.enabled = true;
					
					// Bump internal phase from 0 to 2.
					itsFirePhase = 2;
				}
				else
				{
					// Adjust the beam path end.
					itsLineRenderer.SetPosition(1, Vector3.up * itsBeamRange);
					
					// Make the blue beam effect.
					itsLineRenderer.startColor = Color.blue;
					itsLineRenderer.endColor = new Color(1.0f, 1.0f, 1.0f, 0.2f);

					// Turn on the beam effect.
					itsLineRenderer.enabled = true;
					
					// Bump internal phase from 0 to 1.
					itsFirePhase = 1;
				}
			}
			else
			{
				if (Physics.Raycast(theOrigin, itsTransform.up, out theRaycastHit, itsActualBeamRange))
				{
					// Adjust the beam path end.
					theBeamLength = theRaycastHit.distance - 0.5f;
					theLengthRate = Mathf.Clamp01(theBeamLength / itsBeamRange);
					
					// Adjust the beam path end.
					itsLineRenderer.SetPosition(1, Vector3.up * theBeamLength);
					
					// Make the warning beam effect.
					itsLineRenderer.startColor = Color.Lerp(Color.red, Color.green, theLengthRate);
					itsLineRenderer.endColor = new Color(1.0f, 1.0f, 1.0f, 1.0f - theLengthRate * 0.8f);
					
					// Bump internal phase from 1 to 2.
					if (itsFirePhase < 2)
						itsFirePhase = 2;
				}
				else
				{
					// Restore the original path end.
					if (1 < itsFirePhase)
					{
						itsLineRenderer.SetPosition(1, Vector3.up * itsBeamRange);
						
						// Make the blue beam effect.
						itsLineRenderer.startColor = Color.blue;
						itsLineRenderer.endColor = new Color(1.0f, 1.0f, 1.0f, 0.2f);
						
						// Back from phase 2 to 1.
						itsFirePhase = 1;
					}
				}
			}
		}
		else
		{
			if (0 < itsFirePhase)
			{
				if (itsAudioSource)
					itsAudioSource.Stop();
					
				itsLineRenderer.enabled = false;
				itsFirePhase = 0;
			}
		}
		
		return;
	}
	
	public override void TriggerOn()
	{
		isFireActive = true;
	}

	public override void TriggerOff()
	{
		isFireActive = false;
	}

	public override bool GetStatus()
	{
		return isFireActive;
	}
		
	public override int GetArmamentId()
	{
		return 0x41;
	}
	
	public override string GetDisplayName()
	{
		return "Measurebeam";
	}
		
	public override Vector4 GetActionRange()
	{
		return new Vector4(itsBeamRange, 0.0f, 0.0f, 0.0f); 
	}

	// Query the equivalent method level against wreck count:
	//  0: < 5
	//  1: >= 5
	public override int WreckToLevel(int theWreckCount)
	{
		return (theWreckCount < 5) ? 0 : 1;
	}
}
