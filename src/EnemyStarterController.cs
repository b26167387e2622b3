/*
 * Spawns one enemy from a prefab at this object's position and then destroys itself. The Start
 * coroutine cannot get past its wait loop until Setup has supplied a target. Setup also supplies
 * the prefab, the prowl area and a signed wait time whose sign chooses the spawn mode. After the
 * wait, it either spawns at once or checks once per second until the target comes within 400
 * units.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class EnemyStarterController : MonoBehaviour
{
    Transform itsTransform;

    Transform itsTarget;
    GameObject itsEnemy;
    Vector3 itsProwlArea;
    Single itsWaitTime;
    Boolean isImmediate;

    public void Awake()
    {
        itsTransform = transform;

        itsTarget = null;
        itsEnemy = null;
        itsProwlArea = new Vector3(0, 0, -1);
        itsWaitTime = 0;
        isImmediate = false;
    }

    public IEnumerator Start()
    {

        yield return null;

        // Start keeps yielding here until Setup assigns a target; if Setup is never called, the
        // starter stays in the scene doing nothing.
        while (!itsTarget)
            yield return null;

        yield return new WaitForSeconds(itsWaitTime + 0.05f);

        if (isImmediate)
        {
            ((EnemyMainController)Instantiate(itsEnemy, itsTransform.position, Quaternion.identity).GetComponent(typeof(EnemyMainController))).SetProwlArea(itsProwlArea);
        }
        else
        {
            while (true)
            {

                if (itsTarget)
                {
                    // The distance is measured in this transform's local space, so the object's
                    // scale affects the 400 threshold.
                    if (itsTransform.InverseTransformPoint(itsTarget.position).magnitude < 400)
                    {
                        yield return new WaitForSeconds(Random.Range(0.05f, 1.05f));
                        ((EnemyMainController)Instantiate(itsEnemy, itsTransform.position, Quaternion.identity).GetComponent(typeof(EnemyMainController))).SetProwlArea(itsProwlArea);
                        break;
                    }
                }
                else
                {
                    // If the target is destroyed while polling, no enemy spawns and the starter
                    // still removes itself.
                    break;
                }

                yield return new WaitForSeconds(1);
            }
        }

        Destroy(gameObject);
    }

    public void Setup(GameObject theEnemy, GameObject theTarget, Vector3 theProwlArea, Single theWaitTime)
    {
        itsEnemy = theEnemy;
        itsTarget = theTarget.transform;
        itsProwlArea = theProwlArea;

        // Sign selects the mode and magnitude the delay: -2 gives a 2.05 s wait then an immediate
        // spawn, 2 gives the same wait then proximity polling.
        itsWaitTime = Mathf.Abs(theWaitTime);
        isImmediate = theWaitTime < 0;
    }

}
