/*
 * Steers an enemy that homes in on the nearest object tagged WreckBody, and otherwise follows or
 * prowls around its target. StartControll clears itsTargetWreck, switches armament on and starts
 * SearchSequence. Once a second, the coroutine searches only while no wreck is held. MainControll
 * reads the same field on every call to choose a navigator mode. Unity's object test treats a
 * destroyed wreck as false, so searching resumes once the held wreck is gone.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class EnemyE94Controller : EnemyMainController
{
    private GameObject itsTargetWreck;

    public EnemyE94Controller()
    {
    }

    public override void StartControll()
    {
        itsTargetWreck = null;
        itsArmSwitcher.SwitchArmament(true);
        StartCoroutine(SearchSequence());
    }

    private IEnumerator SearchSequence()
    {
        for (;;) {
            yield return new WaitForSeconds(1f);
            if (!itsTargetWreck) {
                GameObject[] array = GameObject.FindGameObjectsWithTag("WreckBody");
                if (array != null && 0 < array.Length) {
                    // Only wrecks under 300 units qualify. Each closer hit lowers the bar, so the
                    // nearest one in range ends up held. If every wreck is 300 or farther, none is
                    // taken.
                    float nearestDistance = 300f;
                    for (IEnumerator enumerator = array.GetEnumerator(); enumerator.MoveNext(); ) {
                        object obj = enumerator.Current;
                        if (!(obj is GameObject))
                            obj = (GameObject)obj;
                        GameObject wreck = (GameObject)obj;
                        // Vector2.Distance receives the positions as Vector2, so z is ignored.
                        float distance = Vector2.Distance(itsTransform.position, wreck.transform.position);
                        if (!(distance >= nearestDistance)) {
                            itsTargetWreck = wreck;
                            nearestDistance = distance;
                        }
                    }
                }
            }
        }
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        Vector2 vector = default(Vector2);
        float wreckAngle = default(float);
        float magnitude = default(float);
        if (itsTargetWreck) {
            vector = itsTransform.InverseTransformPoint(itsTargetWreck.transform.position);
            // The angle from local up is signed by x. For a local offset of (3, 4), Angle gives
            // about 36.9 and Sign(3) keeps it positive, so a wreck to the left gives a negative
            // angle.
            wreckAngle = Vector2.Angle(vector, Vector2.up) * Mathf.Sign(vector.x);
            magnitude = vector.magnitude;
            // Under 5 units the mode is FREE when the wreck is within 15 degrees of ahead and FACE
            // otherwise. At 5 units or more it is NORMAL.
            if (!(magnitude >= 5f)) {
                if (!(Mathf.Abs(wreckAngle) >= 15f))
                    itsNavigator.MoveDirection(wreckAngle, magnitude, 0f, (int)EnemyNavigatorMode.FREE);
                else
                    itsNavigator.MoveDirection(wreckAngle, magnitude, 0f, (int)EnemyNavigatorMode.FACE);
            }
            else {
                itsNavigator.MoveDirection(wreckAngle, magnitude, 0f, (int)EnemyNavigatorMode.NORMAL);
            }
        } else if (!(theTargetDistance >= 300f)) {
            // With no wreck and the target under 300 units, DISTANCE mode is used while
            // GetProwlError is below 2. From 2 up it prowls instead, unless itsProwlRange is
            // negative.
            if (!(itsNavigator.GetProwlError() >= 2)) {
                itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.DISTANCE);
            }
            else if (!(0f > itsProwlRange)) {
                itsNavigator.ProwlAround();
            }
            else {
                itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.DISTANCE);
            }
        }
        else if (!(0f > itsProwlRange)) {
            itsNavigator.ProwlAround();
        }
        else {
            itsNavigator.GoFree();
        }
    }

    public override int GetEnemyId()
    {
        return 94;
    }
}
