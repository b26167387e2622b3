/*
 * Carries six docked children and drops them all when a target comes close. StartControll fills
 * itsChildInstance. MainControll turns left while the camera is within 45 units and calls
 * ReleaseBomb once the target is under 28 units. ReleaseBomb and ChildLost both set isChildLost,
 * which ends all steering.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemyM19aController : EnemyMainController
{
    public GameObject itsChild;

    private GameObject[] itsChildInstance;

    private bool isChildLost;

    public EnemyM19aController()
    {
    }

    public override void StartControll()
    {
        GameObject child = null;
        int num = default(int);
        itsChildInstance = new GameObject[6];
        num = 5;
        // Indices 5 down to 1 spawn 0.64 units above the center and are rotated about it by num *
        // 60 degrees. Index 0 is added unrotated after the loop, placing six children 60 degrees
        // apart.
        for (; 0 < num; num--) {
            child = UnityEngine.Object.Instantiate<GameObject>(itsChild, itsTransform.position + Vector3.up * 0.64f, Quaternion.identity);
            child.transform.RotateAround(itsTransform.position, -Vector3.forward, num * 60);
            child.transform.parent = itsTransform;
            itsChildInstance[num] = child;
        }
        child = UnityEngine.Object.Instantiate<GameObject>(itsChild, itsTransform.position + Vector3.up * 0.64f, Quaternion.identity);
        child.transform.parent = itsTransform;
        itsChildInstance[0] = child;
        isChildLost = false;
        itsArmSwitcher.SwitchArmament(true);
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        if (!isChildLost && !(theCameraDistance >= 45f)) {
            if (!(theTargetDistance >= 28f)) {
                ReleaseBomb();
            }
            else {
                itsNavigator.TurnLeft();
            }
        }
    }

    private void ReleaseBomb()
    {
        GameObject child = null;
        IEnumerator enumerator = itsChildInstance.GetEnumerator();
        while (enumerator.MoveNext()) {
            object obj = enumerator.Current;
            if (!(obj is GameObject))
                obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(GameObject));
            child = (GameObject)obj;
            // Unity's object test skips children that were already destroyed, so only survivors
            // are undocked.
            if (child) {
                child.GetComponent<DockingController>().DockOff();
                child = null;
            }
        }
        isChildLost = true;
        itsWarheadAction.UnlockFuse();
    }

    /// <summary>
    /// Called when a docked child dies. The first call destroys this enemy, and any call after a
    /// release is ignored.
    /// </summary>
    public virtual void ChildLost()
    {
        if (!isChildLost) {
            isChildLost = true;
            GetComponent<LifeManager>().SelfDestroy();
        }
    }

    /// <summary>
    /// Releases whatever children remain, whether or not a release already happened.
    /// </summary>
    public override void LifeCritical()
    {
        ReleaseBomb();
    }

    public override int GetEnemyId()
    {
        return 19;
    }
}
