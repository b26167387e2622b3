/*
 * Carries a docked head, the child named EnemyM29b, and launches it at a close target. While the
 * head exists, it faces a target under 100 units. It releases the head once the target is under 28
 * units and within 5 degrees of ahead. Otherwise it turns right while the camera is within 150
 * units. Once itsHead is null or destroyed, it idles and unlocks its fuse on the first such call.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyM29aController : EnemyMainController
{
    public GameObject itsReleaseEffect;

    private GameObject itsHead;

    private bool isHeadLost;

    public EnemyM29aController()
    {
    }

    public override void StartControll()
    {
        itsHead = itsTransform.Find("EnemyM29b").gameObject;
        isHeadLost = false;
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        if (itsHead) {
            if (!(theTargetDistance >= 100f)) {
                itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.FACE);
                if (!(theTargetDistance >= 28f) && !(Mathf.Abs(theTargetAngle) >= 5f))
                    ReleaseHead();
            }
            else if (!(theCameraDistance >= 150f)) {
                itsNavigator.TurnRight();
            }
            else {
                itsNavigator.GoIdle();
            }
        }
        else {
            itsNavigator.GoIdle();
            if (!isHeadLost) {
                isHeadLost = true;
                itsWarheadAction.UnlockFuse();
            }
        }
    }

    /// <summary>
    /// Undocks the head and clears the reference, so the next MainControll call takes the headless
    /// branch. It then spawns itsReleaseEffect 0.8 units along local up, with this rotation.
    /// </summary>
    private void ReleaseHead()
    {
        ((DockingController)itsHead.GetComponent(typeof(DockingController))).DockOff();
        itsHead = null;
        UnityEngine.Object.Instantiate<GameObject>(itsReleaseEffect, itsTransform.TransformPoint(Vector3.up * 0.8f), itsTransform.rotation);
    }

    public override void LifeCritical()
    {
        itsWarheadAction.SelfFire(0.05f);
    }

    public override int GetEnemyId()
    {
        return 29;
    }
}
