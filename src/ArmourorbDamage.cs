/*
 * Pushes a struck object that has a DamageDetector away from the orb, scaled by the thorn rate of
 * the ArmourorbController two levels up the hierarchy.
 */
using UnityEngine;

[System.Serializable]

public class ArmourorbDamage : MonoBehaviour{
	public float itsPower;



	public virtual void SetImpactTarget(GameObject theTarget){
		DamageDetector theDetector = theTarget.GetComponent<DamageDetector>();
		if(theDetector){	//ダメージ判定があれば
			Transform theTransform = transform;

			float thePower = itsPower*theTransform.parent.parent.GetComponent<ArmourorbController>().RefThornRate();	//衝突部分のシールドレベル係数
			theDetector.HitRadius(thePower*(theTarget.transform.position-theTransform.position).normalized ,0 ,false);	//対象への衝撃(方向、威力、エフェクトの有無)
		}
	}
}
