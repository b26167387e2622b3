/*
 * Loops forever, stepping the plane's UV rectangle through the four quarters of its texture in a
 * back-and-forth order. Each frame holds for a set delay, about 0.5 seconds per full cycle.
 */
using UnityEngine;
using System.Collections;

/*
  プロンプト・アニメーション
*/
[System.Serializable]
public class PromptAnimator : MonoBehaviour {

	public IEnumerator Start () {
		
		UnitPlaneUtil theUnitPlane = null;
		theUnitPlane = (UnitPlaneUtil)GetComponent( typeof( UnitPlaneUtil ) );

		while ( true ) {

			theUnitPlane.SetUV( new Rect( 0, 0, 0.5f, 0.5f ), 0 );
			yield return new WaitForSeconds( 0.1f );
			theUnitPlane.SetUV( new Rect( 0.5f, 0, 0.5f, 0.5f ), 0 );
			yield return new WaitForSeconds( 0.05f );
			theUnitPlane.SetUV( new Rect( 0, 0.5f, 0.5f, 0.5f ), 0 );
			yield return new WaitForSeconds( 0.05f );
			theUnitPlane.SetUV( new Rect( 0.5f, 0.5f, 0.5f, 0.5f ), 0 );
			// The last quarter holds longest, at 0.2 seconds. The sequence then steps back through
			// the earlier quarters.
			yield return new WaitForSeconds( 0.2f );
			theUnitPlane.SetUV( new Rect( 0, 0.5f, 0.5f, 0.5f ), 0 );
			yield return new WaitForSeconds( 0.05f );
			theUnitPlane.SetUV( new Rect( 0.5f, 0, 0.5f, 0.5f ), 0 );
			yield return new WaitForSeconds( 0.05f );
		
		}
	}
	
}
