/*
 * Moves a character one grid cell at a time with a billboard sprite child, stepping in lockstep
 * with every other motor through the shared static itsMovePhase. While the phase is positive, a
 * step in progress is interpolated. When it is not, the step is committed, the position is rounded
 * to whole units, and MoveTest, which subclasses override, picks the next direction. A blocked
 * move asks the hit object's FieldCollisionAction for a diagonal slide or an NPC encounter, and
 * Start spends three frames wiring up the BillboardPlane child before Update begins acting.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BillboardCharacterMotor : MonoBehaviour {
	public int			itsInitialDirection;
	[System.NonSerialized] public static float			itsMovePhase;
	protected Transform	itsTransform;
	private Transform	itsBillboardTransform;
	private BillboardPlaneController	itsBillboardController;
	private Vector3		itsBillboardBase;
	private Vector3		itsCurrentPosition;
	private int			itsFaceDirection;
	private Vector3		itsMoveVector;
	/// <summary>
	/// Direction codes 0 to 3 index this table in the order +z, +x, -z, -x.
	/// </summary>
	private Vector3[]	itsMoveVectorTable;
	/// <summary>
	/// A value of 1.0 or more means no jump is running; SetJump lowers it and Update climbs back at
	/// 5 per second, so a full jump lasts 0.2 seconds.
	/// </summary>
	private float		itsJumpPhase;
	private float		itsJumpHeight;
	private bool		isActive;
	private bool		isMoving;
	
	
	public virtual void Awake(){
		itsTransform = transform;
		itsCurrentPosition = itsTransform.position;
		SnapPosition ();
		itsFaceDirection = 0;
		itsMoveVector = Vector3.zero;
		itsMoveVectorTable = new Vector3[4];
		itsMoveVectorTable[0] = Vector3.forward;
		itsMoveVectorTable[1] = Vector3.right;
		itsMoveVectorTable[2] = -Vector3.forward;
		itsMoveVectorTable[3] = -Vector3.right;
		itsJumpPhase = 1.0f;
		itsJumpHeight = 0.5f;
		isActive = false;
		isMoving = false;
	}
	// end of Awake

	public virtual IEnumerator Start(){
		itsBillboardTransform = itsTransform.Find ("BillboardPlane");
		itsBillboardController = itsBillboardTransform.GetComponent<BillboardPlaneController> ();
		itsBillboardBase = itsBillboardTransform.localPosition;
		yield return null;
		SetDirection (itsInitialDirection);
		yield return null;
		Setup ();
		yield return null;
		isActive = true;
	}
	// end of Start

	public virtual void Update(){
		int		theCode;
		RaycastHit	theRaycastHit;
		FieldCollisionAction	theFieldCollisionAction;
		
		if (isActive){
			if (0 < itsMovePhase){
				if (isMoving) itsTransform.position = itsCurrentPosition + itsMoveVector * itsMovePhase;
			}else{
				if (isMoving){
					itsCurrentPosition += itsMoveVector;
					SnapPosition ();
					itsMoveVector = Vector3.zero;
					isMoving = false;
				}
				theCode = MoveTest ();
				if (0 <= theCode){
					// A new direction only turns the character in place; it moves on a later phase
					// if the same direction is still given.
					if (theCode == itsFaceDirection){
						if (Physics.Raycast (itsTransform.position, itsMoveVectorTable [theCode], out theRaycastHit, 1.0f)){
							theFieldCollisionAction = (FieldCollisionAction)theRaycastHit.transform.GetComponent (typeof (FieldCollisionAction));
							itsMoveVector = theFieldCollisionAction.FieldCollision (theCode);
							if (itsMoveVector != Vector3.zero){
								// A vector with a y part, which FieldCollisionAction returns for
								// its type 0, starts an NPC encounter instead of a move.
								if (itsMoveVector.y == 0) isMoving = true;
								else {
									itsMoveVector = Vector3.zero;
									EncounterNpc(theFieldCollisionAction);
								}
							}
						}else{
							itsMoveVector = itsMoveVectorTable[theCode];
							isMoving = true;
						}
					}else{
						itsFaceDirection = theCode;
						itsBillboardController.SetDirection (itsFaceDirection);
					}
				}
			}
			if (itsJumpPhase < 1.0f){
				itsJumpPhase += 5.0f * Time.deltaTime;
				if (itsJumpPhase < 1.0f){
					// PingPong peaks at phase 0.5, so the sprite rises to itsJumpHeight and comes
					// back down by phase 1.
					itsBillboardTransform.localPosition = itsBillboardBase + Vector3.up * Mathf.PingPong (itsJumpPhase, 0.5f) * itsJumpHeight;
				}else{
					itsBillboardTransform.localPosition = itsBillboardBase;
				}
			}
			PostUpdate (isMoving);
		}
	}
	// end of Update
	
	public virtual void PostUpdate(bool theMoving){}
	// end of PostUpdate
	
	public virtual void SetDirection(int theDirection){
		// Wraps any integer into the range 0 to 3, so -1 becomes 3 and 5 becomes 1.
		itsFaceDirection = (int)Mathf.Repeat (theDirection, 4);
		itsBillboardController.SetDirection (itsFaceDirection);
	}
	// end of SetDirection

	public virtual int RefDirection(){
		return itsFaceDirection;
	}
	// end of RefDirection

	public virtual bool RefMoving(){
		return isMoving;
	}
	// end of RefMoving

	public virtual void SetJump(float theHeight){
		if (0.5f < itsJumpPhase){
			itsJumpHeight = theHeight;
			// Mirroring the phase keeps the current height when a jump is retriggered on the way
			// down: 0.7 becomes 0.3, and both give a PingPong of 0.3. An idle 1.0 becomes 0, which
			// starts a full jump.
			itsJumpPhase = 1.0f - itsJumpPhase;
		}
	}
	// end of SetJump

	public virtual void SetPositionXZ(float theValueX, float theValueZ){
		itsCurrentPosition.x = Mathf.Round (theValueX);
		itsCurrentPosition.z = Mathf.Round (theValueZ);
		// During a step the transform is not moved here; the new base takes effect through the
		// interpolation on the next Update.
		if (!isMoving) itsTransform.position = itsCurrentPosition;
	}
	// end of SetPositionXZ

	public virtual void SetPositionY(float theValue){
		itsCurrentPosition.y = Mathf.Round (theValue);
		if (!isMoving) itsTransform.position = itsCurrentPosition;
	}
	// end of SetPositionY

	public virtual void Freeze(){
		isActive = false;
	}
	// end of Freeze

	private void SnapPosition(){
		itsCurrentPosition.x = Mathf.Round (itsCurrentPosition.x);
		itsCurrentPosition.y = Mathf.Round (itsCurrentPosition.y);
		itsCurrentPosition.z = Mathf.Round (itsCurrentPosition.z);
		itsTransform.position = itsCurrentPosition;
	}
	// end of SnapPosition

	public virtual void Setup(){}
	// end of Setup
	
	public virtual int MoveTest(){ return -1; }
	// end of MoveTest

	public virtual void EncounterNpc(FieldCollisionAction theTarget){}
	// end of EncounterNpc

	public virtual void Main(){}
}
// end of BillboardCharacterMotor
