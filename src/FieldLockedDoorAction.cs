/*
 * Runs a locked double door that opens and closes only on request, not by proximity. DoorOpen
 * stores a pending request, and Update's eight-phase machine consumes it. Opening swaps the closed
 * model for the two sliding panels and the floor, turns off the wall collider, waits 0.3 s, then
 * slides the panels open by scrolling their UV windows. Closing runs the same steps in reverse.
 * RefDoorStatus reports 1 while closed and idle, 0 while changing, and 2 while fully open.
 */
using UnityEngine;

[System.Serializable]
public class FieldLockedDoorAction : MonoBehaviour
{
    private AudioSource itsAudio;
    private Renderer itsRendererX;
    private Renderer itsRendererR;
    private Renderer itsRendererL;
    private Renderer itsRendererF;
    private Collider itsCollider;

    private UnitPlaneUtil itsUnitPlaneR;
    private UnitPlaneUtil itsUnitPlaneL;

    private Rect itsBaseUvRectR;
    private Rect itsBaseUvRectL;
    private Rect itsCurrentUvRectR;
    private Rect itsCurrentUvRectL;

    private float itsDoorWidthR;
    private float itsDoorWidthL;

    private int itsDoorPhase;
    private float itsDoorMove;
    /// <summary>
    /// Set to 1 in Awake so the door reports closed before any request arrives.
    /// </summary>
    private int itsDoorStatus;
    /// <summary>
    /// 0 means none, 1 close and 2 open; only the most recent DoorOpen call is kept.
    /// </summary>
    private int itsDoorRequest;
    /// <summary>
    /// An absolute Time.time deadline for the 0.3 s pauses in phases 2 and 6.
    /// </summary>
    private float itsWaitTime;

    public FieldLockedDoorAction() { }

    public virtual void Awake()
    {
        itsAudio = GetComponent<AudioSource>();

        itsDoorPhase = 0;
        itsDoorMove = 0;
        itsDoorStatus = 1;
        itsDoorRequest = 0;
        itsWaitTime = 0;
    }

    public virtual void Start()
    {
        Transform theTransform = null;

        theTransform = transform;

        itsRendererX = theTransform.Find("FieldDoorX").GetComponent<Renderer>();

        itsRendererR = theTransform.Find("FieldDoorR").GetComponent<Renderer>();
        itsUnitPlaneR = itsRendererR.GetComponent<UnitPlaneUtil>();

        itsBaseUvRectR = itsUnitPlaneR.itsUvRect;

        // Same split as the plain door: half the original UV width is the visible window, and the
        // right window starts shifted right by that half.
        itsDoorWidthR = itsBaseUvRectR.width * 0.5f;
        itsBaseUvRectR.width = itsBaseUvRectR.width - itsDoorWidthR;
        itsBaseUvRectR.x = itsBaseUvRectR.x + itsDoorWidthR;
        itsCurrentUvRectR = itsBaseUvRectR;

        itsRendererL = theTransform.Find("FieldDoorL").GetComponent<Renderer>();
        itsUnitPlaneL = itsRendererL.GetComponent<UnitPlaneUtil>();

        itsBaseUvRectL = itsUnitPlaneL.itsUvRect;

        itsDoorWidthL = itsBaseUvRectL.width * 0.5f;
        itsBaseUvRectL.width = itsBaseUvRectL.width - itsDoorWidthL;
        itsCurrentUvRectL = itsBaseUvRectL;

        itsUnitPlaneR.SetUV(itsBaseUvRectR, 0);
        itsUnitPlaneL.SetUV(itsBaseUvRectL, 0);

        itsRendererF = theTransform.Find("FloorPlane").GetComponent<Renderer>();
        itsCollider = theTransform.Find("WallCollision").GetComponent<Collider>();
    }

    public virtual void Update()
    {
        switch (itsDoorPhase)
        {
        case 0:
            // Only an open request is taken here. A close request made while closed stays pending
            // until the next open request overwrites it. An open request made during closing waits
            // here and opens the door once phase 7 returns to 0.
            if ((itsDoorRequest == 2))
            {
                itsDoorPhase = 1;
                itsDoorStatus = 0;
                itsDoorRequest = 0;
            }
            break;

        case 1:
            // The swap happens in one frame, so the wall collider is off before the panels start
            // to move.
            itsRendererX.enabled = false;
            itsRendererR.enabled = true;
            itsRendererL.enabled = true;
            itsRendererF.enabled = true;
            itsCollider.enabled = false;

            itsDoorPhase = 2;

            itsWaitTime = (Time.time + 0.3f);
            break;

        case 2:
            if ((itsWaitTime < Time.time))
            {
                itsAudio.Play();
                itsDoorPhase = 3;
            }
            break;

        case 3:
            float theMove = itsDoorMove + (10 * Time.deltaTime);

            if ((1 < theMove))
            {
                itsDoorMove = 1;
                itsDoorPhase = 4;
                itsDoorStatus = 2;
            }
            else
            {
                itsDoorMove = theMove;
            }

            itsCurrentUvRectR.x = (itsBaseUvRectR.x - (itsDoorMove * itsDoorWidthR));
            itsUnitPlaneR.SetUV(itsCurrentUvRectR, 0);

            itsCurrentUvRectL.x = (itsBaseUvRectL.x + (itsDoorMove * itsDoorWidthL));
            itsUnitPlaneL.SetUV(itsCurrentUvRectL, 0);
            break;

        case 4:
            // A close request made while opening (phases 1 to 3) stays pending and is taken here
            // on the first frame the door is fully open.
            if ((itsDoorRequest == 1))
            {
                itsAudio.Play();
                itsDoorPhase = 5;
                itsDoorStatus = 0;
                itsDoorRequest = 0;
            }
            break;

        case 5:
            theMove = itsDoorMove - (10 * Time.deltaTime);

            if ((0 > theMove))
            {
                itsDoorMove = 0;
                itsDoorPhase = 6;

                itsWaitTime = (Time.time + 0.3f);
            }
            else
            {
                itsDoorMove = theMove;
            }

            itsCurrentUvRectR.x = (itsBaseUvRectR.x - (itsDoorMove * itsDoorWidthR));
            itsUnitPlaneR.SetUV(itsCurrentUvRectR, 0);

            itsCurrentUvRectL.x = (itsBaseUvRectL.x + (itsDoorMove * itsDoorWidthL));
            itsUnitPlaneL.SetUV(itsCurrentUvRectL, 0);
            break;

        case 6:
            if ((itsWaitTime < Time.time))
            {
                itsRendererX.enabled = true;
                itsRendererR.enabled = false;
                itsRendererL.enabled = false;
                itsRendererF.enabled = false;

                itsDoorPhase = 7;
            }
            break;

        case 7:
            // The collider comes back one frame after the closed model is shown again, and only
            // then does the status return to 1.
            itsCollider.enabled = true;

            itsDoorPhase = 0;
            itsDoorStatus = 1;
            break;
        }
    }

    /// <summary>
    /// true asks to open (2), false asks to close (1).
    /// </summary>
    public virtual void DoorOpen(bool theStatus) { itsDoorRequest = !theStatus ? 1 : 2; }
    public virtual int RefDoorStatus() { return itsDoorStatus; }
}
