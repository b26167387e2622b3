/*
 * Maps itsIndex to a cell of a texture grid that is 16 cells wide, and only when a UnitPlaneUtil
 * is present.
 */
using UnityEngine;

/*
  ＵＶインデックス設定
*/
[System.Serializable]
public class UvIndexSetting : MonoBehaviour {

	public int itsIndex;	// ＵＶインデックス
	
	public void SetIndex(){

		// 平面ユーティリティを取得する
		UnitPlaneUtil theUnitPlane;
		theUnitPlane = (UnitPlaneUtil)GetComponent(typeof(UnitPlaneUtil));
	
		// 平面UVユーティリティが登録されている時
		if ( theUnitPlane ) {
	
			// UV矩形を設定する
			float theU = Mathf.Repeat( itsIndex, 16 ) * 1f/16 + 1f/512;
			// Index 18 gives column 2 and row 1, so U = 0.125 + 1/512 and V = 0.125 + 1/512. Rows
			// step by 2/16. The 30/512 size inside a 32/512 cell leaves 1/512 on each side.
			float theV = Mathf.FloorToInt( itsIndex / 16 ) * 1f/16 * 2 + 1f/512;
			theUnitPlane.itsUvRect = new Rect( theU, theV, 30f/512, 30f/512 );
	
		}
	
	}
	
}
