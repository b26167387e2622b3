/*
 * Builds a ring of eight rim objects parented to this enemy, so they turn with it. The enemy turns
 * left only while the camera is within 55 units.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemyG12aController : EnemyMainController
{
    public GameObject itsRim;

    public EnemyG12aController()
    {
    }

    public override void StartControll()
    {
        Collider collider = null;
        Transform rimTransform = null;
        int num = default(int);
        collider = itsTransform.Find("G12a").Find("G12Body").GetComponent<Collider>();
        num = 7;
        // num runs from 7 down to 0. Each rim spawns 6.2 units above the center and is rotated
        // about it by num * 45 degrees, with num 0 left on top. Each rim's G12b collider then
        // ignores this body's collider.
        for (; 0 <= num; num--) {
            rimTransform = UnityEngine.Object.Instantiate<GameObject>(itsRim, itsTransform.position + Vector3.up * 6.2f, Quaternion.identity).transform;
            if (0 < num)
                rimTransform.RotateAround(itsTransform.position, -Vector3.forward, num * 45);
            rimTransform.parent = itsTransform;
            Physics.IgnoreCollision(collider, rimTransform.Find("G12b").GetComponent<Collider>());
        }
        // Above short level 9, the wreck release rate is set to 0.
        if (9 < SortieManager.itsShortLevel)
            itsWreckReleaserController.SetReleaseRate(0f);
        itsArmSwitcher.SwitchArmament(true);
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        // At 55 units or more, no navigator call is made.
        if (!(theCameraDistance >= 55f))
            itsNavigator.TurnLeft();
    }

    public override int GetEnemyId()
    {
        return 12;
    }
}
