/*
 * Fades one AudioSource on this object in and out, with phase 0 idle, 1 fading in, 2 full and 3
 * fading out. PlayAudio from idle sets the starting rate and launches PlaySequence. That coroutine
 * plays the source, steps the rate by speed times frame time each frame, and stops the source when
 * a fade-out crosses zero. StopAudio and a repeated PlayAudio only switch the phase and speed that
 * the coroutine reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LoopAudio : MonoBehaviour
{
    private AudioSource itsAudioSource;
    /// <summary>
    /// Volume found in Start and treated as the level at rate 1. Every volume write in this class
    /// is this base times the rate.
    /// </summary>
    private float itsBaseVolume;
    private float itsVolumeRate;
    private float itsVolumeSpeed;
    private int itsPhase;
    private bool isActive;

    public virtual void Start()
    {
        this.itsAudioSource = gameObject.GetComponent<AudioSource>();
        this.itsBaseVolume = this.itsAudioSource.volume;
        this.itsPhase = 0;
    }

    public virtual void PlayAudio(float theDelay)
    {
        int num = this.itsPhase;
        if (num == 0)
        {
            if (0 < theDelay)
            {
                this.itsPhase = 1;
                this.itsVolumeRate = 0;
                // theDelay is the fade time in seconds; a delay of 2 gives speed 0.5, so the rate
                // reaches 1 after two seconds of frames.
                this.itsVolumeSpeed = 1 / theDelay;
            }
            else
            {
                this.itsPhase = 2;
                this.itsVolumeRate = 1;
            }
            this.itsAudioSource.volume = this.itsBaseVolume * this.itsVolumeRate;
            StartCoroutine(PlaySequence());
        }
        else if (num == 3)
        {
            if (0 < theDelay)
            {
                this.itsPhase = 1;
                this.itsVolumeSpeed = 1 / theDelay;
            }
            else
            {
                this.itsPhase = 2;
                this.itsVolumeRate = 1;
                this.itsAudioSource.volume = this.itsBaseVolume * this.itsVolumeRate;
            }
        }
    }

    public virtual void StopAudio(float theDelay)
    {
        int num = this.itsPhase;
        if (num == 2 || num == 1)
        {
            this.itsPhase = 3;
            if (0 < theDelay)
            {
                this.itsVolumeSpeed = 1 / theDelay;
            }
            else
            {
                this.itsVolumeRate = 0;
                this.itsVolumeSpeed = 1;
            }
        }
    }

    private IEnumerator PlaySequence()
    {
        itsAudioSource.Play();
        isActive = true;
        while (isActive)
        {
            int num = itsPhase;
            if (num == 1)
            {
                itsVolumeRate += itsVolumeSpeed * Time.deltaTime;
                if (1 < itsVolumeRate)
                {
                    // The rate clamps to 1 and settles in phase 2, where the loop keeps yielding
                    // without touching the volume.
                    this.itsVolumeRate = 1;
                    this.itsPhase = 2;
                }
                this.itsAudioSource.volume = this.itsBaseVolume * this.itsVolumeRate;
            }
            else if (num == 3)
            {
                itsVolumeRate -= itsVolumeSpeed * Time.deltaTime;
                if (!(0 <= itsVolumeRate))
                {
                    this.itsVolumeRate = 0;
                    this.isActive = false;
                }
                this.itsAudioSource.volume = this.itsBaseVolume * this.itsVolumeRate;
            }
            if (isActive)
            {
                yield return null;
            }
        }
        this.itsAudioSource.Stop();
        this.itsPhase = 0;
    }

    public virtual void Main()
    {
    }
}
