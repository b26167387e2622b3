/*
 * Saves PNG screenshots named by frame number under a ScreenShot prefix on the desktop. Capture
 * raises a shared frame counter, and the most recently awakened instance spends one count per
 * LateUpdate, waiting for the end of the frame before writing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ScreenCapture : MonoBehaviour
{
    [NonSerialized]
    private static ScreenCapture itsInstance;
    [NonSerialized]
    private static int itsCaptureCount = 0;
    [NonSerialized]
    private static string itsCapturePath = String.Empty;

    public virtual void Awake()
    {
        if (itsCapturePath == String.Empty)
        {
            itsCapturePath = RuntimeServices.op_Addition(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "/ScreenShot");
        }
        itsInstance = this;
    }

    public virtual void LateUpdate()
    {
        if (itsInstance == this && 0 < itsCaptureCount)
        {
            itsCaptureCount--;
            StartCoroutine(CaptureSequence());
        }
    }

    public virtual IEnumerator CaptureSequence()
    {
        yield return new WaitForEndOfFrame();
        UnityEngine.ScreenCapture.CaptureScreenshot(RuntimeServices.op_Addition(RuntimeServices.op_Addition(itsCapturePath, Time.frameCount.ToString()), ".png"));
    }

    public static void Capture(int theFrames)
    {
        // Requests do not add up: with 3 frames pending, Capture(2) keeps 3 and Capture(5) sets 5.
        itsCaptureCount = Mathf.Max(theFrames, itsCaptureCount);
    }

    public virtual void Main()
    {
    }
}
