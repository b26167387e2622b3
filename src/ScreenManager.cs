/*
 * Keeps a fixed design resolution on screen at any window size and records the resulting scale
 * factors in static fields. Awake stores the design size and computes the layout. Start then polls
 * the screen every 0.1 seconds; when the size changes, it recomputes the layout and pushes the
 * aspect scale to every ScreenManagerCamera and a fresh GUI matrix to every ScreenManagerGui.
 * GetGuiMatrix maps a position given as a fraction of the design area into the boxed region of the
 * screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ScreenManager : MonoBehaviour
{
    public int itsStandardWidth;
    public int itsStandardHeight;
    [NonSerialized]
    private static float itsAspectScale = 0;
    [NonSerialized]
    private static float itsGuiScale = 0;
    [NonSerialized]
    private static Vector2 itsGuiOffset = default(Vector2);
    [NonSerialized]
    private static Vector2 itsGuiView = default(Vector2);
    [NonSerialized]
    private static Vector2 itsStandardSize = default(Vector2);
    [NonSerialized]
    private static Vector2 itsCurrentSize = default(Vector2);

    private Camera itsCamera;
    private int itsCurrentWidth = 0;
    private int itsCurrentHeight = 0;
    private float itsCurrentAspect;
    private float itsStandardAspect;

    public virtual void Awake()
    {
        itsCamera = gameObject.GetComponent<Camera>();
        itsStandardSize = new Vector2(itsStandardWidth, itsStandardHeight);
        // The factor 90 appears in both aspects and cancels in their ratio.
        itsStandardAspect = (90f * itsStandardWidth) / itsStandardHeight;
        itsCurrentWidth = itsStandardWidth;
        itsCurrentHeight = itsStandardHeight;
        SetupAspect();
    }

    public virtual IEnumerator Start()
    {
        ScreenManagerCamera[] theScreenManagerCameras = null;
        ScreenManagerCamera theScreenManagerCamera = null;
        ScreenManagerGui[] theScreenManagerGuis = null;
        ScreenManagerGui theScreenManagerGui = null;
        while (true)
        {
            // The sizes start at the design size, so the first poll fires whenever the real screen
            // differs from it.
            if (itsCurrentWidth != UnityEngine.Screen.width || itsCurrentHeight != UnityEngine.Screen.height)
            {
                this.itsCurrentWidth = UnityEngine.Screen.width;
                this.itsCurrentHeight = UnityEngine.Screen.height;
                SetupAspect();
                theScreenManagerCameras = (ScreenManagerCamera[])UnityEngine.Object.FindObjectsOfType(typeof(ScreenManagerCamera));
                if (theScreenManagerCameras != null)
                {
                    IEnumerator enumerator = theScreenManagerCameras.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        object current = enumerator.Current;
                        if (!(current is ScreenManagerCamera))
                        {
                            current = RuntimeServices.Coerce(current, typeof(ScreenManagerCamera));
                        }
                        theScreenManagerCamera = (ScreenManagerCamera)current;
                        theScreenManagerCamera.ChangeAspect(itsAspectScale);
                    }
                }
                theScreenManagerGuis = (ScreenManagerGui[])UnityEngine.Object.FindObjectsOfType(typeof(ScreenManagerGui));
                if (theScreenManagerGuis != null)
                {
                    int cnt = default(int);
                    for (cnt = 0; cnt < theScreenManagerGuis.Length; cnt++)
                    {
                        theScreenManagerGuis[cnt].ChangeMatrix(ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0));
                    }
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void SetupAspect()
    {
        float fit = default(float);
        this.itsCurrentAspect = (90f * itsCurrentWidth) / itsCurrentHeight;
        itsAspectScale = itsCurrentAspect / itsStandardAspect;
        itsCurrentSize = new Vector2(itsCurrentWidth, itsCurrentHeight);
        // With matching aspects the GUI scales uniformly with width over the whole screen, and
        // this object's camera is switched off.
        if (itsAspectScale == 1)
        {
            if (itsCamera)
            {
                itsCamera.enabled = false;
            }
            itsGuiScale = (1f * itsCurrentWidth) / itsStandardWidth;
            itsGuiOffset = Vector2.zero;
            itsGuiView = Vector2.one;
        }
        else
        {
            if (itsCamera)
            {
                itsCamera.enabled = true;
            }
            if (1 < itsAspectScale)
            {
                // For example, an 800x600 design on a 1600x900 screen gives a GUI scale of 900/600
                // = 1.5, a fit of 1200/1600 = 0.75 and a horizontal offset of 0.125 on each side.
                itsGuiScale = (1f * itsCurrentHeight) / itsStandardHeight;
                fit = (itsStandardWidth * itsGuiScale) / itsCurrentWidth;
                itsGuiOffset = new Vector2((1 - fit) / 2, 0);
                itsGuiView = new Vector2(fit, 1);
            }
            else
            {
                itsGuiScale = (1f * itsCurrentWidth) / itsStandardWidth;
                fit = (itsStandardHeight * itsGuiScale) / itsCurrentHeight;
                itsGuiOffset = new Vector2(0, (1 - fit) / 2);
                itsGuiView = new Vector2(1, fit);
            }
        }
    }

    public static float GetAspectScale()
    {
        return itsAspectScale;
    }

    public static Matrix4x4 GetGuiMatrix(Vector2 thePosition, float theSize, float theAngle)
    {
        Vector3 position = default(Vector3);
        Quaternion rotation = default(Quaternion);
        Vector3 scale = default(Vector3);
        if (0 < itsGuiScale)
        {
            // Position is in pixels: the offset plus the point scaled into the visible fraction,
            // times the screen size. In the example above, thePosition x of 0.5 gives (0.125 +
            // 0.375) * 1600 = 800.
            position = Vector3.Scale((Vector3)itsCurrentSize, (Vector3)(itsGuiOffset + Vector2.Scale(thePosition, itsGuiView)));
            rotation = Quaternion.Euler(0, 0, theAngle);
            scale = new Vector3(itsGuiScale, itsGuiScale, 1) * theSize;
        }
        else
        {
            position = Vector3.zero;
            rotation = Quaternion.Euler(0, 0, theAngle);
            // Before any layout exists, GUI content is stretched non-uniformly to the current
            // screen with no offset.
            scale = new Vector3((1f * UnityEngine.Screen.width) / itsStandardSize.x, (1f * UnityEngine.Screen.height) / itsStandardSize.y, 1) * theSize;
        }
        return Matrix4x4.TRS(position, rotation, scale);
    }

    public virtual void Main()
    {
    }
}
