/*
 * Animates a two-panel sliding door by scrolling texture coordinates, not by moving geometry.
 * Start takes half of each panel's UV rect as the visible window. Update then runs a four-phase
 * loop driven by the distance to the "PlayerFollower" object: closed, opening, open, closing. Each
 * frame of motion shifts the right window left and the left window right by itsDoorMove times half
 * the original width, then pushes both rects through UnitPlaneUtil.SetUV. Awake must run before
 * Start, and Start before Update, because each reads what the earlier one cached.
 */
using UnityEngine;

[System.Serializable]
public class FieldDoorAction : MonoBehaviour
{
    private Transform itsTransform;

    private AudioSource itsAudio;
    private GameObject itsTarget;
    private Transform itsTargetTransform;

    private UnitPlaneUtil itsUnitPlaneR;
    private UnitPlaneUtil itsUnitPlaneL;

    private Rect itsBaseUvRectR;
    private Rect itsBaseUvRectL;
    private Rect itsCurrentUvRectR;
    private Rect itsCurrentUvRectL;

    private float itsDoorWidthR;
    private float itsDoorWidthL;

    /// <summary>
    /// Phase 0 waits closed, 1 opens, 2 waits open and 3 closes; itsDoorMove runs from 0 (closed)
    /// to 1 (open).
    /// </summary>
    private int itsDoorPhase;
    private float itsDoorMove;

    public FieldDoorAction() { }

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

        itsUnitPlaneR = (UnitPlaneUtil)
            itsTransform.Find("FieldDoorR").GetComponent(typeof(UnitPlaneUtil));

        itsBaseUvRectR = itsUnitPlaneR.itsUvRect;

        // Example: a UV rect at x 0, width 1 gives a door width of 0.5. The right base becomes x
        // 0.5, width 0.5, and the left base x 0, width 0.5. Fully open, the right panel shows 0 to
        // 0.5 and the left shows 0.5 to 1.
        itsDoorWidthR = itsBaseUvRectR.width * 0.5f;
        itsBaseUvRectR.width = itsBaseUvRectR.width - itsDoorWidthR;
        itsBaseUvRectR.x = itsBaseUvRectR.x + itsDoorWidthR;
        itsCurrentUvRectR = itsBaseUvRectR;

        itsUnitPlaneL = (UnitPlaneUtil)
            itsTransform.Find("FieldDoorL").GetComponent(typeof(UnitPlaneUtil));

        itsBaseUvRectL = itsUnitPlaneL.itsUvRect;

        itsDoorWidthL = itsBaseUvRectL.width * 0.5f;
        itsBaseUvRectL.width = itsBaseUvRectL.width - itsDoorWidthL;
        itsCurrentUvRectL = itsBaseUvRectL;

        itsUnitPlaneR.SetUV(itsBaseUvRectR, 0);
        itsUnitPlaneL.SetUV(itsBaseUvRectL, 0);
    }

    public virtual void Update()
    {
        switch (itsDoorPhase)
        {
        case 0:
            // Phase 0 needs a distance under 0.7 and phase 2 needs one over 0.7, so at exactly 0.7
            // the door stays as it is.
            if ((itsTargetTransform.position - itsTransform.position).magnitude < 0.7f)
            {
                itsAudio.Play();
                itsDoorPhase = 1;
            }
            break;

        case 1:
            float theMove = itsDoorMove + (10 * Time.deltaTime);

            // At 10 per second the move takes about a tenth of a second. Clamping to 1 before the
            // UV update puts the panels exactly on their end positions.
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
            itsUnitPlaneR.SetUV(itsCurrentUvRectR, 0);

            itsCurrentUvRectL.x = (itsBaseUvRectL.x + (itsDoorMove * itsDoorWidthL));
            itsUnitPlaneL.SetUV(itsCurrentUvRectL, 0);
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
            itsUnitPlaneR.SetUV(itsCurrentUvRectR, 0);

            itsCurrentUvRectL.x = (itsBaseUvRectL.x + (itsDoorMove * itsDoorWidthL));
            itsUnitPlaneL.SetUV(itsCurrentUvRectL, 0);
            break;
        }
    }
}
