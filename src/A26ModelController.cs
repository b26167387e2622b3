/*
 * Runs a one-shot warp effect on a model. GoWarp flips two lamps, lifts the model 0.2 units along
 * a cosine curve, plays its audio, fades every child material to transparent, then restores the
 * lamps. GoWarp and Update work together through itsWarpMode: GoWarp sets modes 1, 2 and 4 and
 * waits, while Update advances 2 to 3 and 4 to 5. Start must have run first, because the fade
 * writes to the materials it collects.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class A26ModelController : MonoBehaviour {
	public GameObject	itsLampR;
	public GameObject	itsLampL;
	private Material[]	itsMaterials;
	private Transform	itsTransform;
	private Transform	itsLampTransformR;
	private Transform	itsLampTransformL;
	/// <summary>
	/// Once GoWarp has begun this is above zero and never returns to zero, so any later GoWarp call
	/// does nothing.
	/// </summary>
	private int			itsWarpMode;
	private float		itsInitialPosY;
	private float		itsShiftValue;
	private float		itsFadeValue;


	public virtual void Awake(){
		itsWarpMode = 0;
	}
	// end of Awake

	public virtual void Start(){
		Renderer[]	theRenderers;
		int			theRendererCount;
		int			theIndex;
		
		theRenderers = GetComponentsInChildren<Renderer> (true);
		if (theRenderers != null){
			theRendererCount = theRenderers.Length;
			itsMaterials = new Material[theRendererCount];
			for (theIndex = 0; theIndex < theRendererCount; theIndex++){
				// Reading .material gives each renderer its own material instance, so changing
				// alpha leaves shared material assets untouched.
				itsMaterials[theIndex] = theRenderers[theIndex].material;
			}
		}
	}
	// end of Start

	public virtual void Update(){
		Vector3		thePosition;
		
		switch (itsWarpMode){
			case 2:
				itsShiftValue += 5.0f * Time.deltaTime;
				thePosition = itsTransform.position;
				// itsShiftValue grows by 5 per second, so the rise lasts about 0.63 seconds; at
				// 3.14 the cosine term is near -1, and the final offset is set to exactly 0.2.
				if (3.14f < itsShiftValue){
					itsWarpMode = 3;
					thePosition.y = itsInitialPosY + 0.2f;
				}else{
					thePosition.y = itsInitialPosY + 0.1f - Mathf.Cos (itsShiftValue) * 0.1f;
				}
				itsTransform.position = thePosition;
				break;
			
			case 4:
				// Alpha starts at 1.0 and falls by 1 per second, and it is clamped to exactly 0 at
				// the end.
				itsFadeValue -= Time.deltaTime;
				if (0 < itsFadeValue){
					SetMateralAlpha (itsFadeValue);
				}else{
					itsWarpMode = 5;
					SetMateralAlpha (0);
				}
				break;
		}
	}
	// end of Update

	private void SetMateralAlpha(float theValue){
		for (int theIndex = itsMaterials.Length - 1; theIndex >= 0; theIndex--){
			var theColor = itsMaterials[theIndex].color;
			theColor.a = theValue;
			itsMaterials[theIndex].color = theColor;
		}
	}
	// end of SetMateralAlpha

	public virtual IEnumerator GoWarp(){
		if (itsWarpMode < 1){
			itsWarpMode = 1;
			itsTransform = transform;
			itsLampTransformR = itsLampR.transform;
			itsLampTransformL = itsLampL.transform;
			itsInitialPosY = itsTransform.position.y;
			itsShiftValue = 0;
			itsFadeValue = 1.0f;
			yield return new WaitForSeconds (0.1f);
			itsLampTransformR.eulerAngles = Vector3.right * 180.0f;
			itsLampTransformL.eulerAngles = Vector3.right * 180.0f;
			yield return new WaitForSeconds (0.1f);
			itsWarpMode = 2;
			while (itsWarpMode < 3){
				yield return null;
			}
			GetComponent<AudioSource> ().Play ();
			itsWarpMode = 4;
			while (itsWarpMode < 5){
				yield return null;
			}
			yield return new WaitForSeconds (0.3f);
			itsLampTransformR.rotation = Quaternion.identity;
			itsLampTransformL.rotation = Quaternion.identity;
			yield return new WaitForSeconds (0.5f);
		}
	}
	// end of GoWarp

	public virtual void Main(){}
}
// end of A26ModelController
