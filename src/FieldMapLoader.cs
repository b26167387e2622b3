/*
 * Defers spawning a map prefab until the target gets close, then replaces itself with that prefab
 * under the same parent.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using System;

[System.Serializable]
public class FieldMapLoader : MonoBehaviour
{
    public GameObject itsMap;
    public GameObject itsTarget;

    [NonSerialized]
    public static int itsPhase;

    public FieldMapLoader() { }

    static FieldMapLoader()
    {
        itsPhase = 0;
    }

    public virtual IEnumerator Start()
    {
        var theTransform = transform;
        var theTargetTransform = itsTarget.transform;

        Vector3 thePosition;
        Vector3 theTargetPosition;
        float theDistance;
        int theLastPhase;

        while (true)
        {
            thePosition = theTransform.position;
            theTargetPosition = theTargetTransform.position;
            // Distance is the larger of the x and z gaps and ignores height; for example, gaps of
            // 3 and 8 give 8.
            theDistance = Mathf.Max(Mathf.Abs((theTargetPosition.x - thePosition.x)),
                                    Mathf.Abs((theTargetPosition.z - thePosition.z)));

            if ((theDistance < 0.7f))
            {
                break;
            }

            if ((5 < theDistance))
            {
                // Far targets are polled less often: at a distance of 10 the extra wait is (10 -
                // 4.5) * 0.2 = 1.1 s.
                yield return new WaitForSeconds((theDistance - 4.5f) * 0.2f);
            }

            yield return null;
        }

        theLastPhase = 0;
        // Because theLastPhase is set to itsPhase each frame, this loop keeps going until the
        // shared static itsPhase is seen lower than it was one frame earlier.
        while ((theLastPhase <= itsPhase))
        {
            theLastPhase = itsPhase;
            yield return null;
        }

        yield return null;

        var theChild = Instantiate(itsMap);
        theChild.transform.parent = transform.parent;

        yield return null;

        if (Application.isEditor)
            print((RuntimeServices.op_Addition(
                       RuntimeServices.op_Addition(
                           RuntimeServices.op_Addition(itsMap.name, " loaded ("), Time.deltaTime.ToString()), ")")));

        Destroy(gameObject);

        yield break;
    }
}
