/*
 * Fades a black renderer out and back in while muting and restoring the global audio listener in
 * step. The plane starts opaque with audio paused. FadeIn works only from phase 0: it unpauses
 * audio at zero volume, and Update then lowers the alpha while raising the volume, ending in phase
 * 2 with the renderer hidden. FadeOut works only from phase 2 and reverses this, ending in phase 0
 * with audio paused.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FaderPlaneController : MonoBehaviour
{
    public float itsFadeSpeed;

    private Renderer itsRenderer;
    private Material itsFadeMaterial;
    private int itsPhase = 0;
    private float itsFadeAlpha = 0;
    /// <summary>
    /// Listener volume captured at the start of each fade and restored when it ends.
    /// </summary>
    private float itsFullVolume = 0;
    private float itsFadeVolume = 0;

    public virtual void Awake()
    {
        itsRenderer = gameObject.GetComponent<Renderer>();
        itsRenderer.enabled = true;
        AudioListener.pause = true;
        itsPhase = 0;
        itsFadeAlpha = 1;
    }

    public virtual void Start()
    {
        itsFadeMaterial = itsRenderer.material;
    }

    public virtual void Update()
    {
        int num = itsPhase;
        if (num == 1)
        {
            itsFadeAlpha -= itsFadeSpeed * Time.deltaTime;
            if (0 < itsFadeAlpha)
            {
                itsFadeMaterial.color = new Color(0, 0, 0, itsFadeAlpha);
                // Volume follows the inverse of alpha; alpha 0.25 with a full volume of 0.8 gives
                // 0.6.
                AudioListener.volume = itsFullVolume * (1 - itsFadeAlpha);
            }
            else
            {
                itsFadeAlpha = 0;
                itsFadeMaterial.color = new Color(0, 0, 0, 0);
                itsRenderer.enabled = false;
                AudioListener.volume = itsFullVolume;
                itsPhase = 2;
            }
        }
        else if (num == 3)
        {
            itsFadeAlpha += itsFadeSpeed * Time.deltaTime;
            if (itsFadeAlpha < 1)
            {
                itsFadeMaterial.color = new Color(0, 0, 0, itsFadeAlpha);
                AudioListener.volume = itsFullVolume * (1 - itsFadeAlpha);
            }
            else
            {
                itsFadeAlpha = 1;
                itsFadeMaterial.color = new Color(0, 0, 0, 1);
                AudioListener.pause = true;
                // The volume is set back to full while paused, so the next FadeIn reads the same
                // level again.
                AudioListener.volume = itsFullVolume;
                itsPhase = 0;
            }
        }
    }

    public virtual void FadeIn()
    {
        if (itsPhase == 0)
        {
            itsFullVolume = AudioListener.volume;
            AudioListener.volume = 0;
            AudioListener.pause = false;
            itsPhase = 1;
        }
    }

    public virtual void FadeOut()
    {
        if (itsPhase == 2)
        {
            itsRenderer.enabled = true;
            itsFullVolume = AudioListener.volume;
            itsPhase = 3;
        }
    }

    public virtual int GetPhase()
    {
        return itsPhase;
    }

    public virtual void Main()
    {
    }
}
