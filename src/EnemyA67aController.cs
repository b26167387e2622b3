/*
 * Steers in SHOOTING mode at targets within 300 units, otherwise prowls or roams free. Once child
 * EnemyA67bL or EnemyA67bR is gone, or ImpactOccurred has been called, it calls
 * LifeManager.SelfDestroy instead.
 */
using UnityEngine;

[System.Serializable]
public class EnemyA67aController : EnemyMainController
{
	private GameObject itsBodyL;
	private GameObject itsBodyR;
	private bool isImpactOccurred;
	private bool isBodyLost;
	
	public override void StartControll()
	{
		itsBodyL = itsTransform.Find("EnemyA67bL").gameObject;
		itsBodyR = itsTransform.Find("EnemyA67bR").gameObject;
		isImpactOccurred = false;
		isBodyLost = false;
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		// isBodyLost limits SelfDestroy to one call, and Unity's overloaded null comparison also
		// treats a destroyed child as null.
		if (!isBodyLost)
			if (itsBodyL != null && itsBodyR != null && !isImpactOccurred)
				if (theTargetDistance < 300)
					itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.SHOOTING);
				else if (0 <= itsProwlRange)
					itsNavigator.ProwlAround();
				else
					itsNavigator.GoFree();
			else
			{
				isBodyLost = true;
				GetComponent<LifeManager>().SelfDestroy();
			}
	}
	
	public override void ImpactOccurred()
	{
		isImpactOccurred = true;
	}
	
	public override int GetEnemyId()
	{
		return 67;
	}
}
