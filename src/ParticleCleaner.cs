/*
 * Lets a particle effect finish on its own. The first of LifeOver, BombActivate or PortalActivated
 * detaches the object, stops emission and sets the animator to destroy the object once its
 * particles die. The flag makes later calls do nothing.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ParticleCleaner : MonoBehaviour
{
    private bool isCleanerActive;

    public virtual void Awake()
    {
        isCleanerActive = false;
    }

    public virtual void LifeOver()
    {
        if (!isCleanerActive)
        {
            isCleanerActive = true;
            ParticleClean();
        }
    }

    public virtual void BombActivate()
    {
        if (!isCleanerActive)
        {
            isCleanerActive = true;
            ParticleClean();
        }
    }

    public virtual void PortalActivated()
    {
        if (!isCleanerActive)
        {
            isCleanerActive = true;
            ParticleClean();
        }
    }

    public virtual void ParticleClean()
    {
        ParticleEmitter theEmitter = null;
        theEmitter = gameObject.GetComponent<ParticleEmitter>();
        // With no emitter or no live particles nothing changes, yet the flag stays set.
        if (theEmitter && 0 < theEmitter.particleCount)
        {
            // Unparenting means destroying the former parent does not take the live particles with
            // it.
            gameObject.transform.parent = null;
            ((ParticleAnimator)gameObject.GetComponent(typeof(ParticleAnimator))).autodestruct = true;
            gameObject.GetComponent<ParticleEmitter>().emit = false;
        }
    }

    public virtual void Main()
    {
    }
}
