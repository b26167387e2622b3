/*
 * Fits a camera's viewport into the design-aspect region of the screen. ChangeAspect centres a
 * full-height or full-width box sized by the aspect scale, then maps the camera's own base rect
 * inside that box.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ScreenManagerCamera : MonoBehaviour
{
    private Camera itsCamera;
    private Rect itsCameraRect;
    private Rect itsBaseRect;
    private float itsAspectScale;

    public virtual void Awake()
    {
        itsCamera = gameObject.GetComponent<Camera>();
        itsCameraRect = itsCamera.rect;
        // The inspector rect is kept as the base, so each aspect change starts from it and not
        // from the previous result.
        itsBaseRect = itsCameraRect;
    }

    public virtual void Start()
    {
        itsAspectScale = ScreenManager.GetAspectScale();
        ChangeAspect(itsAspectScale);
    }

    public virtual void ChangeRect(Rect theBaseRect)
    {
        itsBaseRect = theBaseRect;
        ChangeAspect(itsAspectScale);
    }

    public virtual void ChangeAspect(float theScale)
    {
        this.itsAspectScale = theScale;
        if (itsAspectScale == 1)
        {
            itsCameraRect = itsBaseRect;
        }
        else
        {
            if (1 < itsAspectScale)
            {
                this.itsCameraRect.y = 0;
                this.itsCameraRect.height = 1;
                this.itsCameraRect.width = 1 / itsAspectScale;
                // A scale of 1.333 gives width 0.75 and x 0.125, a box centred horizontally.
                this.itsCameraRect.x = (1 - itsCameraRect.width) / 2;
            }
            else
            {
                this.itsCameraRect.x = 0;
                this.itsCameraRect.width = 1;
                this.itsCameraRect.height = itsAspectScale;
                this.itsCameraRect.y = (1 - itsCameraRect.height) / 2;
            }
            if (itsBaseRect != new Rect(0, 0, 1, 1))
            {
                // A base rect of (0.5, 0, 0.5, 1) inside the box (0.125, 0, 0.75, 1) yields x 0.5
                // and width 0.375, the right half of the box.
                this.itsCameraRect.x += itsBaseRect.x * itsCameraRect.width;
                this.itsCameraRect.y += itsBaseRect.y * itsCameraRect.height;
                this.itsCameraRect.width *= itsBaseRect.width;
                this.itsCameraRect.height *= itsBaseRect.height;
            }
        }
        itsCamera.rect = itsCameraRect;
    }

    public virtual void Main()
    {
    }
}
