/*
 * Every 0.2 seconds, tests the target's position against a fixed area and turns the light on or
 * off only when the result changes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WarehouseLightController : MonoBehaviour {

	public Transform itsTarget;	// ターゲット
	
	Light itsLight;	// ライト
	bool isInArea;
	
	public IEnumerator Start(){
		
		itsLight = GetComponent<Light>();
		// Starting true means the light is left as it is until a test first fails.
		isInArea = true;

		while( true ){
			
			yield return new WaitForSeconds( 0.2f );
			
			// 対象が要件を満たしている時
			if ( AreaTest() ) {
			
				// 定位置にいない時
				if ( !isInArea ) {
					isInArea = true;
					itsLight.enabled = true;
				}
			
			}else{
				
				// 定位置にいる時
				if ( isInArea ) {
  					isInArea = false;
					itsLight.enabled = false;
				}
			
			}
			
		}
		
	}

	// [単体]エリア判定を行う
	bool AreaTest(){
		
		Vector3 thePosition;
		float theZ;
		bool ret;
		
		ret = false;
		thePosition = itsTarget.position;
		theZ = thePosition.z;
		
		// The area is z from -8 up to 9 with x below -2, or z between -15 and -8 with x below 0.
		// For example, (-1, 0, -10) passes and (-1, 0, 0) fails.
		if ( -8 <= theZ ) {
			if ( theZ < 9 && thePosition.x < -2 ) {
				ret = true;
			}
		} else if ( -15 < theZ && thePosition.x < 0 ) {
			ret = true;
		}

		return ret;
	
	}

}
