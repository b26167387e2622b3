using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Fades a black plane and the listener volume together through phases: 0 shown and muted, 1 fading
/// in, 2 clear, 3 fading out.
/// </summary>
[Serializable]
public class FaderPlaneController : MonoBehaviour
{
    public float itsFadeSpeed;

    private Renderer itsRenderer;
    private Material itsFadeMaterial;
    private int itsPhase = (int)0;
    private float itsFadeAlpha = (float)0;
    private float itsFullVolume = (float)0;
    private float itsFadeVolume = (float)0;

    public virtual void Awake()
    {
        // The plane starts shown and all audio paused, so the scene opens black and silent until
        // FadeIn is called.
        itsRenderer = ((UnityEngine.Component)(gameObject.GetComponent<Renderer>()) as Renderer);
        itsRenderer.enabled = true;
        AudioListener.pause = true;
        itsPhase = (int)0;
        itsFadeAlpha = (float)1;
    }

    public virtual void Start()
    {
        // Renderer.material yields this renderer's own material instance, so changing its color
        // does not touch other objects sharing the asset.
        itsFadeMaterial = (Material)itsRenderer.material;
    }

    public virtual void Update()
    {
        int num = itsPhase;
        if (num == 1)
        {
            itsFadeAlpha -= itsFadeSpeed * Time.deltaTime;
            if (0 < itsFadeAlpha)
            {
                itsFadeMaterial.color = (Color)new Color(((float)(0)), ((float)(0)), ((float)(0)), itsFadeAlpha);
                // Volume rises as alpha falls; with a full volume of 0.8 and alpha 0.25 the
                // listener plays at 0.6.
                AudioListener.volume = (float)(itsFullVolume * (1 - itsFadeAlpha));
            }
            else
            {
                itsFadeAlpha = (float)0;
                itsFadeMaterial.color = (Color)new Color(((float)(0)), ((float)(0)), ((float)(0)), ((float)(0)));
                itsRenderer.enabled = false;
                // The last step restores the exact stored volume instead of the last interpolated
                // one.
                AudioListener.volume = (float)itsFullVolume;
                itsPhase = (int)2;
            }
        }
        else if (num == 3)
        {
            itsFadeAlpha += itsFadeSpeed * Time.deltaTime;
            if (itsFadeAlpha < 1)
            {
                itsFadeMaterial.color = (Color)new Color(((float)(0)), ((float)(0)), ((float)(0)), itsFadeAlpha);
                AudioListener.volume = (float)(itsFullVolume * (1 - itsFadeAlpha));
            }
            else
            {
                itsFadeAlpha = (float)1;
                itsFadeMaterial.color = (Color)new Color(((float)(0)), ((float)(0)), ((float)(0)), ((float)(1)));
                // Pausing before restoring the volume keeps the restored level inaudible until the
                // next FadeIn.
                AudioListener.pause = true;
                AudioListener.volume = (float)itsFullVolume;
                itsPhase = (int)0;
            }
        }
    }

    /// <summary>
    /// Only acts from phase 0; the volume read here becomes the target the fade climbs to.
    /// </summary>
    public virtual void FadeIn()
    {
        if (itsPhase == 0)
        {
            itsFullVolume = (float)AudioListener.volume;
            AudioListener.volume = (float)0;
            AudioListener.pause = false;
            itsPhase = (int)1;
        }
    }

    /// <summary>
    /// Only acts once a fade-in has finished; calls during a fade are ignored.
    /// </summary>
    public virtual void FadeOut()
    {
        if (itsPhase == 2)
        {
            itsRenderer.enabled = true;
            itsFullVolume = (float)AudioListener.volume;
            itsPhase = (int)3;
        }
    }

    public virtual int GetPhase()
    {
        return (int)itsPhase;
    }

    public virtual void Main()
    {
    }
}
