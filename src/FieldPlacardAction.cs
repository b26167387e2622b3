/*
 * Pops up a picture on the GUI when the player stands near a placard with the motor's RefDirection
 * at 0. It hides the picture when the player leaves, turns or drops below y -1. Update scales
 * itsPlacardSize up to 1 and back to 0 through a four-phase loop, and OnGUI draws the texture
 * through a GUI matrix that ScreenManager builds from that size. The follower, player and motor
 * references are static, so all placards share the lookup done by the first Start.
 */
using UnityEngine;

[System.Serializable]
public class FieldPlacardAction : MonoBehaviour
{
    public Texture2D itsPlacardPicture;
    public Texture2D itsPlacardAplPicture;

    [System.NonSerialized]
    private static GameObject itsTarget;
    [System.NonSerialized]
    private static Transform itsTargetTransform;
    [System.NonSerialized]
    private static GameObject itsPlayer;

    [System.NonSerialized]
    private static Transform itsPlayerTransform;
    [System.NonSerialized]
    private static BillboardCharacterMotor itsPlayerMotor;

    private Transform itsTransform;

    private AudioSource itsAudio;
    private Texture2D itsPicture;

    private int itsPlacardPhase;
    private float itsPlacardSize;

    private int itsPlacardWidth;
    private int itsPlacardHeight;
    private Vector2 itsPlacardPosition;
    private Rect itsPlacardRect;
    private Matrix4x4 itsGuiMatrix;

    public FieldPlacardAction() { }

    static FieldPlacardAction()
    {
        itsTarget = null;
        itsTargetTransform = null;
        itsPlayer = null;

        itsPlayerTransform = null;
        itsPlayerMotor = null;
    }

    public virtual void Awake()
    {
        itsTransform = transform;

        itsAudio = GetComponent<AudioSource>();

        itsPlacardPhase = 0;
        itsPlacardSize = 0;
        itsPlacardPosition = new Vector2(0.375f, 0.335f);
    }

    public virtual void Start()
    {
        // Unity's object test is false when the reference is null or destroyed, so this lookup
        // runs again after the shared follower is gone.
        if (!(itsTarget))
        {
            itsTarget = GameObject.Find("PlayerFollower");
            itsTargetTransform = itsTarget.transform;

            itsPlayer = itsTarget.GetComponent<PlayerFollowerMotor>().itsTarget;
            itsPlayerTransform = itsPlayer.transform;

            itsPlayerMotor = itsPlayer.GetComponent<BillboardCharacterMotor>();
        }

        // When the calendar check passes, the alternate picture is used if one is assigned;
        // otherwise the normal one is used.
        if (CalenderManager.TestDate(CalenderManagerDateType.APRILFOOL))
            itsPicture = !itsPlacardAplPicture ? itsPlacardPicture : itsPlacardAplPicture;
        else
            itsPicture = itsPlacardPicture;
        itsPlacardWidth = itsPicture.width;
        itsPlacardHeight = itsPicture.height;
        // The rect ends at the matrix origin. For example, a 256 by 128 texture gives Rect(-128,
        // -128, 256, 128), centred horizontally and drawn above the origin.
        itsPlacardRect = new Rect((itsPlacardWidth * -0.5f), -itsPlacardHeight, itsPlacardWidth,
                                  itsPlacardHeight);

        itsGuiMatrix = ScreenManager.GetGuiMatrix(itsPlacardPosition, 1, 0);
    }

    public virtual void Update()
    {
        switch (itsPlacardPhase)
        {
        case 0:
            // All three tests must hold to open; a player below y -1 never opens the placard, even
            // when close and facing direction 0.
            if ((itsTargetTransform.position - itsTransform.position).magnitude < 0.7f &&
                (0 == itsPlayerMotor.RefDirection()))
                if ((-1 < itsPlayerTransform.position.y))
                {
                    itsAudio.Play();
                    itsPlacardPhase = 1;
                }
            break;

        case 1:
            // Grows at 5 per second (about 0.2 s to full size) and shrinks at 7.5 per second in
            // phase 3.
            float theSize = itsPlacardSize + (5 * Time.deltaTime);

            if ((1 < theSize))
            {
                itsPlacardSize = 1;
                itsPlacardPhase = 2;
            }
            else
            {
                itsPlacardSize = theSize;
            }
            break;

        case 2:
            if ((0.7f < (itsTargetTransform.position - itsTransform.position).magnitude))
                itsPlacardPhase = 3;
            else if (itsPlayerMotor.RefDirection() != 0)
                itsPlacardPhase = 3;
            else if ((itsPlayerTransform.position.y < -1))
                itsPlacardPhase = 3;
            break;

        case 3:
            theSize = itsPlacardSize - (7.5f * Time.deltaTime);

            if ((0 > theSize))
            {
                itsPlacardSize = 0;
                itsPlacardPhase = 0;
            }
            else
            {
                itsPlacardSize = theSize;
            }
            break;
        }
    }

    public virtual void OnGUI()
    {
        // Sizes of 0.05 or less draw nothing, which skips the near-zero frames at the ends of the
        // scale animation.
        if ((0.05f < itsPlacardSize))
        {
            useGUILayout = false;

            // At full size the cached matrix is reused; while growing or shrinking, a scaled
            // matrix is built on every call.
            GUI.matrix = (itsPlacardPhase == 2 ? itsGuiMatrix :
                              ScreenManager.GetGuiMatrix(itsPlacardPosition, itsPlacardSize, 0));

            GUI.DrawTexture(itsPlacardRect, itsPicture);
        }
    }

    public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
    {
        // The argument is not used; the cached full-size matrix is rebuilt from ScreenManager
        // instead.
        itsGuiMatrix = ScreenManager.GetGuiMatrix(itsPlacardPosition, 1, 0);
    }
}
