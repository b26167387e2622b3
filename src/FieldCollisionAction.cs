/*
 * Decides what happens when a character walks into this cell. Type 0 returns Vector3.up, which the
 * motor treats as an NPC encounter. Types 2 to 5 each turn two approach directions into a diagonal
 * slide, and every other case returns zero, which blocks the move. The last direction is stored so
 * that PlayerCollision can pass it to the NpcController.
 */
using UnityEngine;

[System.Serializable]
public class FieldCollisionAction : MonoBehaviour {
	public int				itsType;
	public NpcController	itsNpcController;
	private int				itsCollisionDirection;


	public virtual void Awake(){
		itsCollisionDirection = -1;
	}
	// end of Awake

	public virtual Vector3 FieldCollision(int theDirection){
		Vector3		theResult;
		Vector3		theNegative;
		
		itsCollisionDirection = theDirection;
		theResult = Vector3.zero;
		theNegative = Vector3.zero;
		if (1 < itsType){
			switch (itsType){
				case 2:
					switch (theDirection){
						case 2:
							theResult = new Vector3 (1, 0, -1);
							theNegative = new Vector3 (1, 0, 0);
							break;
						
						case 3:
							theResult = new Vector3 (-1, 0, 1);
							theNegative = new Vector3 (0, 0, 1);
							break;
					}
					break;
				
				case 3:
					switch (theDirection){
						case 3:
							theResult = new Vector3 (-1, 0, -1);
							theNegative = new Vector3 (0, 0, -1);
							break;
						
						case 0:
							theResult = new Vector3 (1, 0, 1);
							theNegative = new Vector3 (1, 0, 0);
							break;
					}
					break;
				
				case 4:
					switch (theDirection){
						case 0:
							theResult = new Vector3 (-1, 0, 1);
							theNegative = new Vector3 (-1, 0, 0);
							break;
						
						case 1:
							theResult = new Vector3 (1, 0, -1);
							theNegative = new Vector3 (0, 0, -1);
							break;
					}
					break;
				
				case 5:
					switch (theDirection){
						case 1:
							theResult = new Vector3 (1, 0, 1);
							theNegative = new Vector3 (0, 0, 1);
							break;
						
						case 2:
							theResult = new Vector3 (-1, 0, -1);
							theNegative = new Vector3 (-1, 0, 0);
							break;
					}
					break;
			}
			// theNegative is the side the slide passes. For example, type 2 met while moving -z
			// gives (1,0,-1), and the slide is cancelled if anything lies within 1 unit along +x
			// from this object.
			if (theResult != Vector3.zero && Physics.Raycast (transform.position, theNegative, 1.0f)){
				print ("collide!");
				theResult = Vector3.zero;
			}
		}
		if (itsType == 0) theResult = Vector3.up;
		return theResult;
	}
	// end of FieldCollision

	public virtual DialogManager PlayerCollision(Transform theTransform){
		DialogManager	theAgent;
		
		theAgent = null;
		// Returns null when no NpcController is assigned.
		if (itsNpcController) theAgent = itsNpcController.PlayerCollision (theTransform, itsCollisionDirection);
		return theAgent;
	}
	// end of PlayerCollision
	
	public virtual void Main(){}
}
// end of FieldCollisionAction
