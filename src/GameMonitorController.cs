/*
 * Runs the player HUD and the low-life alarm. In LateUpdate it follows the target in x and y,
 * copies life and repair rates and ten wreck slots from LifeManager and WreckCatcherP, and steps a
 * life-status state machine. OnGUI draws this state, and a Start coroutine rebuilds the text
 * strings every 0.1 s. A wreck drop clicked in OnGUI is stored in itsDropId and applied in the
 * next Update, not inside OnGUI.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameMonitorController : MonoBehaviour
{
    public GameObject itsTarget;
    public GameObject itsConsole;
    public GUIStyle itsInfoStyleL;
    public GUIStyle itsInfoStyleC;
    public Texture2D itsLifeRedPicture;
    public Texture2D itsLifeGreenPicture;
    public Texture2D itsLifeBluePicture;
    /// <summary>
    /// Indexed by life status minus one, clamped to 0–2.
    /// </summary>
    public Texture2D[] itsLifeStatusPicture = new Texture2D[3];
    public EnemyIconArrey itsEnemyIcons;
    public Texture2D itsEnemyIconArrowPicture;
    public GUIStyle itsWreckButtonStyle;
    public Texture2D itsWreckHoldPicture;
    public Texture2D itsWreckVacantPicture;

    Transform itsTransform;
    Transform itsTargetTransform;
    LifeManager itsLifeManager;

    Boolean isLifeActive;
    Single itsLifeRate;
    Single itsRepairRate;
    Int32 itsLifeStatus;

    WreckCatcherP itsWreckCatcher;
    Int32 itsWreckCount;
    Int32[] itsWreckId;
    Int32 itsDropId;
    Boolean isWreckCatcherBusy;

    BattleFieldManager itsBattleFieldManager;

    String itsPositionString;
    String itsLifeString;
    String itsRepairString;

    Matrix4x4 itsGuiMatrix;

    public void Awake()
    {
        Int32 theCnt;

        itsTransform = transform;

        itsLifeRate = 1;
        itsRepairRate = 1;
        itsLifeStatus = 0;

        itsWreckCount = 0;
        // Ten slots matching the indices 0–9 read from WreckCatcherP; an id of 0 or less is drawn
        // as an empty slot.
        itsWreckId = new Int32[10];
        for (theCnt = 0; theCnt < 10; theCnt++)
            itsWreckId[theCnt] = 0;
        // -1 means no drop is pending.
        itsDropId = -1;
        // Starts busy so slots are not clickable until LateUpdate reads the catcher's real state.
        isWreckCatcherBusy = true;
    }

    public IEnumerator Start()
    {

        // Assumes itsTarget and itsConsole are assigned in the inspector; Start fails here
        // otherwise.
        itsTargetTransform = itsTarget.transform;
        itsLifeManager = itsTarget.GetComponent<LifeManager>();
        itsWreckCatcher = itsTarget.GetComponent<WreckCatcherP>();
        itsBattleFieldManager = itsConsole.GetComponent<BattleFieldManager>();

        itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);

        while (true)
        {
            // Scaled by ten and rounded: at (1.23, 4.5, 0) this gives "12 , 45（47）", since the
            // magnitude is about 4.665. LateUpdate keeps z at 0, so the magnitude is planar.
            itsPositionString =
            (itsTransform.position.x * 10).ToString("F0") + " , " + (itsTransform.position.y * 10).ToString("F0") + "（" + (itsTransform.position.magnitude * 10).ToString("F0") + "）";
            itsLifeString = itsLifeRate.ToString("F2");
            itsRepairString = itsRepairRate.ToString("F2");
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void Update()
    {
        // Applied once, then marked busy until the next LateUpdate reads the catcher's state
        // again.
        if (0 <= itsDropId)
        {
            itsWreckCatcher.DropWreck(itsDropId);
            isWreckCatcherBusy = true;
            itsDropId = -1;
        }
    }

    public void LateUpdate()
    {
        Int32 theCnt;

        if (itsTarget)
        {
            // Copies the target's x and y and forces z to 0.
            itsTransform.position = itsTargetTransform.position - Vector3.forward * itsTargetTransform.position.z;
            isLifeActive = itsLifeManager.GetLifeActive();
            itsLifeRate = itsLifeManager.GetLifeRate();
            itsRepairRate = itsLifeManager.GetRepairRate();
            itsWreckCount = itsWreckCatcher.GetWreckCount();
            for (theCnt = 0; theCnt < 10; theCnt++)
                itsWreckId[theCnt] = itsWreckCatcher.GetWreckId(theCnt);
            isWreckCatcherBusy = itsWreckCatcher.RefBusy();

            // A target at z 50 or beyond counts as off the field and resets the status below.
            if (itsTargetTransform.position.z < 50)
            {
                // Statuses: 0 not arrived, 1 active, 2 below 10% life with the alarm running, 3
                // below 5%, 4 at zero life after PlayerLeave.
                switch (itsLifeStatus)
                {
                    case 0:
                    case 1:
                        // Case 1 shares this branch, so PlayerArrive is sent only on the 0 to 1
                        // step, when life first reports active.
                        if (itsLifeStatus == 0 && isLifeActive)
                        {
                            SendMessage("PlayerArrive");
                            itsLifeStatus = 1;
                        }
                        // Also reachable from status 0, so the alarm can start without
                        // PlayerArrive having been sent.
                        if (itsLifeRate < 0.1f)
                        {
                            StartCoroutine(AlartSequence());
                            itsLifeStatus = 2;
                        }
                        break;

                    case 2:
                        if (itsLifeRate < 0.05f)
                            itsLifeStatus = 3;
                        break;

                    case 3:
                        // Needs exactly zero; a tiny positive rate keeps status 3.
                        if (itsLifeRate == 0)
                        {
                            SendMessage("PlayerLeave");
                            itsLifeStatus = 4;
                        }
                        break;


                }
            }
            else
            {
                // Leaving the field from any positive status sends PlayerLeave once and returns to
                // 0 so arrival can fire again.
                if (0 < itsLifeStatus)
                {
                    SendMessage("PlayerLeave");
                    itsLifeStatus = 0;
                }
            }
        }
        else
        {
            // With the target gone, clearing isLifeActive hides the HUD and ends both
            // AlartSequence loops.
            if (isLifeActive)
                isLifeActive = false;
            if (0 < itsLifeStatus)
            {
                SendMessage("PlayerLeave");
                itsLifeStatus = 0;
            }
        }
    }

    public void OnGUI()
    {
        Int32 theCnt;
        GUI.depth = 5;
        GUI.matrix = itsGuiMatrix;

        if (itsBattleFieldManager.RefConsoleActive() && isLifeActive)
        {
            GUI.BeginGroup(new Rect(600, 0, 200, 600), string.Empty);
            // Statuses 0 and 1 both show the first picture, and status 4 shows the third.
            GUI.DrawTexture(new Rect(14, 512, 24, 24), itsLifeStatusPicture[Mathf.Clamp(itsLifeStatus - 1, 0, 2)]);
            GUI.DrawTexture(new Rect(50, 511, 100, 8), itsLifeRedPicture);
            // Green width is the floored percentage over a 100 px red back: 0.456 draws 45 px.
            GUI.DrawTexture(new Rect(50, 511, Mathf.FloorToInt(itsLifeRate * 100), 8), itsLifeGreenPicture);
            GUI.DrawTexture(new Rect(50, 527, 100, 8), itsLifeRedPicture);
            GUI.DrawTexture(new Rect(50, 527, Mathf.FloorToInt(itsRepairRate * 100), 8), itsLifeBluePicture);
            GUI.Label(new Rect(10, 276, 180, 18), itsPositionString, itsInfoStyleC);
            GUI.Label(new Rect(160, 507, 30, 18), itsLifeString, itsInfoStyleL);
            GUI.Label(new Rect(160, 523, 30, 18), itsRepairString, itsInfoStyleL);

            if (!isWreckCatcherBusy)
            {
                for (theCnt = 0; theCnt < 10; theCnt++)
                {
                    if (0 < itsWreckId[theCnt])
                    {
                        // The tooltip carries the slot index as text so the hovered slot can be
                        // recovered after all buttons are drawn.
                        if (GUI.Button(new Rect(20 + 16 * theCnt, 545, 16, 16), new GUIContent(string.Empty, theCnt.ToString("D")), itsWreckButtonStyle))
                            itsDropId = theCnt;
                    }
                    else
                    {
                        GUI.DrawTexture(new Rect(20 + 16 * theCnt, 545, 16, 16), itsWreckVacantPicture);
                    }
                }

                if (GUI.tooltip != string.Empty)
                {
                    String theTooltip;
                    theTooltip = GUI.tooltip;

                    // Maps "0" to "9" back to a slot index; any other tooltip gives -1, which
                    // draws nothing.
                    if (theTooltip == "0")
                    {
                        theCnt = 0;
                    }
                    else if (theTooltip == "1")
                    {
                        theCnt = 1;
                    }
                    else if (theTooltip == "2")
                    {
                        theCnt = 2;
                    }
                    else if (theTooltip == "3")
                    {
                        theCnt = 3;
                    }
                    else if (theTooltip == "4")
                    {
                        theCnt = 4;
                    }
                    else if (theTooltip == "5")
                    {
                        theCnt = 5;
                    }
                    else if (theTooltip == "6")
                    {
                        theCnt = 6;
                    }
                    else if (theTooltip == "7")
                    {
                        theCnt = 7;
                    }
                    else if (theTooltip == "8")
                    {
                        theCnt = 8;
                    }
                    else if (theTooltip == "9")
                    {
                        theCnt = 9;
                    }
                    else
                    {
                        theCnt = -1;
                    }

                    if (0 <= theCnt)
                    {
                        GUI.DrawTexture(new Rect(24 + 16 * theCnt, 537, 8, 8), itsEnemyIconArrowPicture);
                        // Icon steps 12 px per slot while the arrow steps 16, so the icon overlaps
                        // its neighbours.
                        GUI.DrawTexture(new Rect(14 + 12 * theCnt, 477, 64, 64), itsEnemyIcons.GetIcon(itsWreckId[theCnt]));
                    }
                }
            }
            else
            {
                for (theCnt = 0; theCnt < 10; theCnt++)
                {
                    // While the catcher is busy, slots are plain textures and cannot be clicked.
                    GUI.DrawTexture(new Rect(20 + 16 * theCnt, 545, 16, 16), (0 >= itsWreckId[theCnt] ? itsWreckVacantPicture : itsWreckHoldPicture));
                }
            }
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Needs an AudioSource on this object. It beeps every second until status reaches 3, then
    /// every half second until status 4. Either loop ends early when life goes inactive.
    /// </summary>
    IEnumerator AlartSequence()
    {
        AudioSource theAudio = null;
        theAudio = GetComponent<AudioSource>();

        yield return new WaitForSeconds(0.1f);

        while (itsLifeStatus < 3 && isLifeActive)
        {
            theAudio.Play();
            yield return new WaitForSeconds(1);
        }
        while (itsLifeStatus < 4 && isLifeActive)
        {
            theAudio.Play();
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Replaces the matrix set in Start; the next OnGUI uses it.
    /// </summary>
    public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
    {
        itsGuiMatrix = theGuiMatrix;
    }

}
