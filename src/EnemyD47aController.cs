/*
 * Builds five petals from itsPetal around its body at start, then steers in NORMAL mode at targets
 * within 250 units, otherwise prowling or roaming free. It calls LifeManager.SelfDestroy once any
 * petal is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class EnemyD47aController : EnemyMainController
{
	public GameObject itsPetal;
	private GameObject[] itsPetalInstance;
	private bool isBodyLost;
	
	public override void StartControll()
	{
		Collider col = itsTransform.Find("D47a").GetComponent<Collider>();
		
		itsPetalInstance = new GameObject[5];
		Collider[] subcolliders = new Collider[5];
		// n = 1 to 4 rotate the petals by 72, 144, 216 and 288 degrees about the body, and n = 0
		// stays unrotated, spacing all five evenly. Each petal's D47b collider is set to ignore
		// the body's D47a collider.
		for (int n = 4; 0 <= n; n--)
		{
			GameObject obj = MonoBehaviour.Instantiate(itsPetal, itsTransform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
			
			Transform tran = obj.transform;
			if (0 < n)
				tran.RotateAround(itsTransform.position, Vector3.back, n * 72);
			tran.parent = itsTransform;

			itsPetalInstance[n] = obj;
			subcolliders[n] = tran.Find("D47b").GetComponent<Collider>();
			
			Physics.IgnoreCollision(col, subcolliders[n]);
		}
		
		isBodyLost = false;
	}

	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 250)
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
		else if (0 <= itsProwlRange)
			itsNavigator.ProwlAround();
		else
			itsNavigator.GoFree();
			
		if (!isBodyLost)
			if (!itsPetalInstance[0] || !itsPetalInstance[1] || !itsPetalInstance[2] || !itsPetalInstance[3] || !itsPetalInstance[4])
			{
				isBodyLost = true;
				GetComponent<LifeManager>().SelfDestroy();
			}	
	}
	
	public override int GetEnemyId()
	{
		return 47;
	}
}
