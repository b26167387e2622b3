using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Fits a camera's viewport inside the fitted area, keeping its own base rect as a sub-area of it.
/// </summary>
[Serializable]
public class ScreenManagerCamera : MonoBehaviour
{
    private Camera itsCamera;
    private Rect itsCameraRect;
    private Rect itsBaseRect;
    private float itsAspectScale;

    public virtual void Awake()
    {
        itsCamera = ((UnityEngine.Component)(gameObject.GetComponent<Camera>()) as Camera);
        itsCameraRect = (Rect)itsCamera.rect;
        // The inspector rect is the base rect, relative to the fitted area.
        itsBaseRect = (Rect)itsCameraRect;
    }

    public virtual void Start()
    {
        // Static scale from ScreenManager; 0 if no ScreenManager has run Awake yet.
        itsAspectScale = (float)ScreenManager.GetAspectScale();
        ChangeAspect((float)itsAspectScale);
    }

    public virtual void ChangeRect(Rect theValue)
    {
        itsBaseRect = (Rect)theValue;
        ChangeAspect((float)itsAspectScale);
    }

    public virtual void ChangeAspect(float theScale)
    {
        this.itsAspectScale = (float)theScale;
        if (itsAspectScale == 1)
        {
            itsCameraRect = (Rect)itsBaseRect;
        }
        else
        {
            if (1 < itsAspectScale)
            {
                this.itsCameraRect.y = (float)0;
                this.itsCameraRect.height = (float)1;
                // A scale of 1.5 gives width 0.667 centred at x 0.167.
                this.itsCameraRect.width = (float)(1 / itsAspectScale);
                this.itsCameraRect.x = (float)((1 - itsCameraRect.width) / 2);
            }
            else
            {
                this.itsCameraRect.x = (float)0;
                this.itsCameraRect.width = (float)1;
                this.itsCameraRect.height = (float)itsAspectScale;
                this.itsCameraRect.y = (float)((1 - itsCameraRect.height) / 2);
            }
            // A full-screen base rect needs no mapping; others are placed proportionally inside
            // the fitted area.
            if (itsBaseRect != new Rect((float)0, (float)0, (float)1, (float)1))
            {
                this.itsCameraRect.x += (float)(itsBaseRect.x * itsCameraRect.width);
                this.itsCameraRect.y += (float)(itsBaseRect.y * itsCameraRect.height);
                this.itsCameraRect.width *= (float)itsBaseRect.width;
                this.itsCameraRect.height *= (float)itsBaseRect.height;
            }
        }
        itsCamera.rect = (Rect)itsCameraRect;
    }

    public virtual void Main()
    {
    }
}
