/*
 * Picks this plane's sprite frame every frame from a 1024-pixel texture: the facing direction
 * chooses one of four columns, and the shared static itsPhase chooses the row.
 */
using UnityEngine;

[System.Serializable]
public class BillboardPlaneController : MonoBehaviour {
	[System.NonSerialized] public static int		itsPhase;
	private UnitPlaneUtil	itsUnitPlaneUtil;
	private int			itsDirection;
	private float		itsBaseX;
	private float		itsBaseY;
	private float		itsBaseWidth;
	private float		itsBaseHeight;

	
	public virtual void Awake(){
		itsDirection = 0;
		itsBaseX = 32.0f / 1024.0f;
		itsBaseY = 64.0f / 1024.0f;
		itsBaseWidth = 192.0f / 1024.0f;
		itsBaseHeight = 384.0f / 1024.0f;
	}
	// end of Awake
	
	public virtual void Start(){
		itsUnitPlaneUtil = (UnitPlaneUtil)GetComponent (typeof (UnitPlaneUtil));
	}
	// end of Start

	public virtual void Update(){
		itsUnitPlaneUtil.SetUV (new Rect (
			itsBaseX + Mathf.Repeat(6 - itsDirection, 4) * 0.25f,
			itsBaseY + itsPhase * 0.5f,
			itsBaseWidth,
			itsBaseHeight), 0);
	}
	// end of Update

	public virtual void SetDirection(int theDirection){
		itsDirection = theDirection;
	}
	// end of SetDirection

	public virtual void Main(){}
}
// end of BillboardPlaneController
