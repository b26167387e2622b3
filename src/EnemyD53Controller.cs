/*
 * Plays a flap cycle on the D53 child's Animation while steering in NORMAL mode at targets within
 * 300 units, otherwise prowling or roaming free. After the first open finishes, it switches the
 * armament on and closes. From then on the flap opens while the target is under 30 and closes at
 * 30 or more.
 */
using UnityEngine;

[System.Serializable]
public class EnemyD53Controller : EnemyMainController
{
	private Animation itsAnimation;
	private int itsFlapPhase;
	
	public override void StartControll()
	{
		itsAnimation = itsTransform.Find("D53").GetComponent<Animation>();
		itsFlapPhase = 0;
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		switch (itsFlapPhase)
		{
		case 0:
			itsFlapPhase = 1;
			itsAnimation.Play("D53_anim_open");
			break;
		case 1:
			// Each phase waits for isPlaying to turn false, so a target crossing 30 mid-clip only
			// changes the flap after the clip ends.
			if (!itsAnimation.isPlaying)
			{
				itsArmSwitcher.SwitchArmament(true);
				itsFlapPhase = 2;
				itsAnimation.Play("D53_anim_close");
			}
			break;
		case 2:
			if (!itsAnimation.isPlaying && theTargetDistance < 30)
			{
				itsFlapPhase = 3;
				itsAnimation.Play("D53_anim_open");
			}
			break;
		case 3:
			if (!itsAnimation.isPlaying && 30 <= theTargetDistance)
			{
				itsFlapPhase = 2;
				itsAnimation.Play("D53_anim_close");
			}
			break;
		}
		
		if (theTargetDistance < 300)
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
		else if (0 <= itsProwlRange)
			itsNavigator.ProwlAround();
		else
			itsNavigator.GoFree();
	}
	
	
	public override int GetEnemyId()
	{
		return 53;
	}
}
