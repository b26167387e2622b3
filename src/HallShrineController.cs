/*
 * Watches for the target circling this object; after enough turning it sets a luck flag on
 * LuckyShrine and fades itsObject5 to orange. Start waits 3 s. If the flag is already set, it only
 * runs the fade. Otherwise it alternates between a slow check for the target coming close and a
 * fast check that sums how far the target moves around. SetObject5 runs as its own coroutine
 * alongside.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class HallShrineController : MonoBehaviour
{
    public GameObject itsTarget;
    public GameObject itsObject5;
    public LuckyShrine itsLuckyShrine;

    private Transform itsTransform;
    private Transform itsTargetTransform;

    public HallShrineController() { }

    public virtual void Awake()
    {
        itsTransform = transform;
        itsTargetTransform = itsTarget.transform;
    }

    public virtual IEnumerator Start()
    {
        Vector3 theTargetDirection;
        Vector3 theLastTargetDirection;
        float theAngle;
        bool isActive;

        yield return new WaitForSeconds(3);

        if ((itsLuckyShrine.RefLuck(1)))
        {
            StartCoroutine(SetObject5());
            isActive = false;
        }
        else
        {
            isActive = true;
        }

        while ((isActive))
        {
            while (true)
            {
                // The target is measured in local space before LookAt turns toward it, so each
                // sample shows how far the target moved since the last turn.
                theTargetDirection = itsTransform.InverseTransformPoint(itsTargetTransform.position);
                itsTransform.LookAt(itsTargetTransform, Vector3.up);

                if ((theTargetDirection.magnitude < 2.1f))
                {
                    break;
                }

                yield return new WaitForSeconds(1);
            }

            yield return null;

            theLastTargetDirection = theTargetDirection;
            theAngle = 0;

            while (true)
            {
                theTargetDirection = itsTransform.InverseTransformPoint(itsTargetTransform.position);
                itsTransform.LookAt(itsTargetTransform, Vector3.up);

                // Leaving needs more than 2.3 while entering needed less than 2.1, so small moves
                // near the edge do not end the pass.
                if ((2.3f < theTargetDirection.magnitude))
                {
                    break;
                }

                // Moving more than 0.3 to the left ends the pass; the outer loop then waits for
                // the target to come close again, with theAngle reset to 0.
                if ((theTargetDirection.x < -0.3f))
                {
                    break;
                }

                // Only moves to the right are counted; 1780 degrees is just under five full turns
                // of 360.
                if ((0 < theTargetDirection.x))
                {
                    theAngle = (theAngle + Vector3.Angle(theTargetDirection, Vector3.forward));

                    if ((1780 < theAngle))
                    {
                        GetComponent<AudioSource>().Play();
                        StartCoroutine(SetObject5());
                        itsLuckyShrine.SetLuck(1);
                        isActive = false;
                        break;
                    }
                }

                theLastTargetDirection = theTargetDirection;
                yield return new WaitForSeconds(0.1f);
            }
        }

        yield break;
    }

    private IEnumerator SetObject5()
    {
        Material theMaterial = null;
        float theStartTime;
        float theFadeRate;
        Color theStartColor;
        Color theEndColor;

        theMaterial = itsObject5.GetComponent<Renderer>().material;

        theStartTime = Time.time;
        theFadeRate = 0;
        theStartColor = theMaterial.color;
        // Fades linearly from the current colour over one second. The first change comes a frame
        // after the call, and the last frame sets the end colour exactly.
        theEndColor = new Color(1, 0.6f, 0);

        while (true)
        {
            yield return null;

            theFadeRate = Time.time - theStartTime;

            if ((theFadeRate < 1))
            {
                theMaterial.color = Color.Lerp(theStartColor, theEndColor, theFadeRate);
            }
            else
            {
                theMaterial.color = theEndColor;
                break;
            }
        }
    }
}
