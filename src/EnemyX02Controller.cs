/*
 * Runs a four-step gun cycle each frame: the open animation, one shot, a 0.5 s hold, then the
 * close animation, followed by a 5 s cooldown before the next cycle. Within 50 units of the target
 * it also turns left. Withdraw blocks new cycles, waits for the current one to finish, spawns an
 * effect and destroys the enemy.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class EnemyX02Controller : EnemyMainController
{
	public GameObject itsGoawayEffect;
	private Animation itsAnimation;
	private int itsGunPhase;
	private float itsGunPhaseLimit;
	private bool itsGoawayFlag;
	
	public override void StartControll ()
	{
		itsAnimation = itsTransform.Find("X02").GetComponent<Animation>();
		itsGunPhase = 0;
		itsGunPhaseLimit = 0;
		itsGoawayFlag = false;
	}
	
	public override void MainControll (float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		switch (itsGunPhase) {
			case 0:
				// Opens only when the target is between 10 and 25 away, its angle is under 10
				// either way, its speed is under 20, the enemy is not withdrawing and the cooldown
				// has passed; for example, distance 15, angle -5 and speed 8 open the gun.
				if (!itsGoawayFlag && theTargetDistance < 25 && Mathf.Abs(theTargetAngle) < 10 && theTargetSpeed < 20 && theTargetDistance > 10 && itsGunPhaseLimit < Time.time) {
					itsGunPhase = 1;
					itsAnimation.Play("X02_anim_open");
				}
				break;
			case 1:
				if (!itsAnimation.isPlaying) {
					itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
					itsGunPhase = 2;
					itsGunPhaseLimit = Time.time + 0.5f;
				}
				break;
			case 2:
				if (itsGunPhaseLimit < Time.time) {
					itsGunPhase = 3;
					itsAnimation.Play("X02_anim_close");
				}
				break;
			case 3:
				if (!itsAnimation.isPlaying) {
					itsGunPhase = 0;
					itsGunPhaseLimit = Time.time + 5;
				}
				break;
		}
		if (theTargetDistance < 50) {
			itsNavigator.TurnLeft();
		}
	}
	
	public virtual void Withdraw ()
	{
		if (!itsGoawayFlag) {
			StartCoroutine(GoawaySequence());
		}
	}
	
	public virtual IEnumerator GoawaySequence ()
	{
		GameObject theEffectInstance = null;
		itsGoawayFlag = true;
		yield return new WaitForSeconds(0.5f);
		// Waits for phase 0, so a shot already started finishes its close animation first.
		while (0 < itsGunPhase) {
			yield return null;
		}
		theEffectInstance = Instantiate(itsGoawayEffect, itsTransform.position - Vector3.forward, Quaternion.identity);
		theEffectInstance.transform.parent = itsTransform;
		yield return new WaitForSeconds(1);
		// Detached before Destroy so the effect is not destroyed along with the enemy.
		theEffectInstance.transform.parent = null;
		Destroy(gameObject);
	}
	
	public override int GetEnemyId ()
	{
		return 2;
	}
}
