/*
 * Animates a door whose two sides are each made of two planes, sliding them open by scrolling
 * texture coordinates. It opens when the "PlayerFollower" object comes within 0.7 and closes when
 * it moves beyond 0.7. Update runs the same four phases as the single door (closed, opening, open
 * and closing), but writes each side's current UV rect to both of that side's planes.
 */
using UnityEngine;

[System.Serializable]
public class FieldSideDoorAction : MonoBehaviour
{
    private Transform itsTransform;

    private AudioSource itsAudio;
    private GameObject itsTarget;
    private Transform itsTargetTransform;

    private UnitPlaneUtil itsUnitPlaneR1;
    private UnitPlaneUtil itsUnitPlaneR2;
    private UnitPlaneUtil itsUnitPlaneL1;
    private UnitPlaneUtil itsUnitPlaneL2;

    private Rect itsBaseUvRectR;
    private Rect itsBaseUvRectL;
    private Rect itsCurrentUvRectR;
    private Rect itsCurrentUvRectL;

    private float itsDoorWidthR;
    private float itsDoorWidthL;

    /// <summary>
    /// Phase 0 waits closed, 1 opens, 2 waits open and 3 closes; itsDoorMove goes from 0 (closed)
    /// to 1 (open) at 10 per second.
    /// </summary>
    private int itsDoorPhase;
    private float itsDoorMove;

    public FieldSideDoorAction() { }

    public virtual void Awake()
    {
        itsTransform = transform;

        itsAudio = GetComponent<AudioSource>();

        itsDoorPhase = 0;
        itsDoorMove = 0;
    }

    public virtual void Start()
    {
        itsTarget = GameObject.Find("PlayerFollower");
        itsTargetTransform = itsTarget.transform;

        itsUnitPlaneR1 = (UnitPlaneUtil)
            itsTransform.Find("FieldDoorR1").GetComponent(typeof(UnitPlaneUtil));
        itsUnitPlaneR2 = (UnitPlaneUtil)
            itsTransform.Find("FieldDoorR2").GetComponent(typeof(UnitPlaneUtil));

        // Only the first plane of each side supplies the base rect. The second plane is given the
        // same rect, so its own UV setting is overwritten in Start.
        itsBaseUvRectR = itsUnitPlaneR1.itsUvRect;

        // Example: base x 0, width 1 gives a half width of 0.5 and a right window at x 0.5, width
        // 0.5. Fully open, the right window moves to x 0 and the left one moves from x 0 to 0.5.
        itsDoorWidthR = itsBaseUvRectR.width * 0.5f;
        itsBaseUvRectR.width = itsBaseUvRectR.width - itsDoorWidthR;
        itsBaseUvRectR.x = itsBaseUvRectR.x + itsDoorWidthR;
        itsCurrentUvRectR = itsBaseUvRectR;

        itsUnitPlaneL1 = (UnitPlaneUtil)
            itsTransform.Find("FieldDoorL1").GetComponent(typeof(UnitPlaneUtil));
        itsUnitPlaneL2 = (UnitPlaneUtil)
            itsTransform.Find("FieldDoorL2").GetComponent(typeof(UnitPlaneUtil));

        itsBaseUvRectL = itsUnitPlaneL1.itsUvRect;

        itsDoorWidthL = itsBaseUvRectL.width * 0.5f;
        itsBaseUvRectL.width = itsBaseUvRectL.width - itsDoorWidthL;
        itsCurrentUvRectL = itsBaseUvRectL;

        itsUnitPlaneR1.SetUV(itsBaseUvRectR, 0);
        itsUnitPlaneR2.SetUV(itsBaseUvRectR, 0);
        itsUnitPlaneL1.SetUV(itsBaseUvRectL, 0);
        itsUnitPlaneL2.SetUV(itsBaseUvRectL, 0);
    }

    public virtual void Update()
    {
        switch (itsDoorPhase)
        {
        case 0:
            // Opening needs a distance below 0.7 and closing needs one above 0.7, so at exactly
            // 0.7 nothing changes.
            if ((itsTargetTransform.position - itsTransform.position).magnitude < 0.7f)
            {
                itsAudio.Play();
                itsDoorPhase = 1;
            }
            break;

        case 1:
            float theMove = itsDoorMove + (10 * Time.deltaTime);

            // Clamping to 1 and then applying the UV in the same frame leaves the panels exactly
            // at their open position.
            if ((1 < theMove))
            {
                itsDoorMove = 1;
                itsDoorPhase = 2;
            }
            else
            {
                itsDoorMove = theMove;
            }

            itsCurrentUvRectR.x = (itsBaseUvRectR.x - (itsDoorMove * itsDoorWidthR));
            itsUnitPlaneR1.SetUV(itsCurrentUvRectR, 0);
            itsUnitPlaneR2.SetUV(itsCurrentUvRectR, 0);

            itsCurrentUvRectL.x = (itsBaseUvRectL.x + (itsDoorMove * itsDoorWidthL));
            itsUnitPlaneL1.SetUV(itsCurrentUvRectL, 0);
            itsUnitPlaneL2.SetUV(itsCurrentUvRectL, 0);
            break;

        case 2:
            if ((0.7f < (itsTargetTransform.position - itsTransform.position).magnitude))
            {
                itsAudio.Play();
                itsDoorPhase = 3;
            }
            break;

        case 3:
            theMove = itsDoorMove - (10 * Time.deltaTime);

            // Clamping at 0 restores the base rects exactly before the door can open again.
            if ((0 > theMove))
            {
                itsDoorMove = 0;
                itsDoorPhase = 0;
            }
            else
            {
                itsDoorMove = theMove;
            }

            itsCurrentUvRectR.x = (itsBaseUvRectR.x - (itsDoorMove * itsDoorWidthR));
            itsUnitPlaneR1.SetUV(itsCurrentUvRectR, 0);
            itsUnitPlaneR2.SetUV(itsCurrentUvRectR, 0);

            itsCurrentUvRectL.x = (itsBaseUvRectL.x + (itsDoorMove * itsDoorWidthL));
            itsUnitPlaneL1.SetUV(itsCurrentUvRectL, 0);
            itsUnitPlaneL2.SetUV(itsCurrentUvRectL, 0);
            break;
        }
    }
}
