/*
 * Spins the object about its local Y axis at itsTurnSpeed degrees per second.
 */
using UnityEngine;


[System.Serializable]
public class Object5Motor : MonoBehaviour {

	public float itsTurnSpeed;	// 回転スピード
	
	Transform itsTransform;	// トランスフォーム
	Vector3 itsRotateSpeed;	// 回転スピード
	
	public void Awake(){

		// 初期化
		itsTransform = transform;
		// Computed once here, so later edits to itsTurnSpeed are ignored.
		itsRotateSpeed = Vector3.up * itsTurnSpeed;
		
	}
	
	public void Update(){
	
		// オブジェクトを回転させる
		itsTransform.Rotate( itsRotateSpeed * Time.deltaTime );

	}
	
}
