/*
 * Fades a group of child audio sources in and out together by scaling each source's starting
 * volume with one shared rate. Start records the base volumes. PlayAudio and StopAudio only change
 * a phase value (0 idle, 1 fading in, 2 full, 3 fading out) and a speed. The PlaySequence
 * coroutine, started only from idle, plays every source, steps the rate each frame and stops them
 * all once a fade-out reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ConcurrentAudio : MonoBehaviour
{
    private AudioSource[] itsAudioSource;
    /// <summary>
    /// Each source's volume as found in Start, used as its level at rate 1.
    /// </summary>
    private float[] itsBaseVolume;
    private int itsAudioCount;
    private float itsVolumeRate;
    private float itsVolumeSpeed;
    private int itsPhase;
    private bool isActive;

    public virtual void Start()
    {
        int cnt = default(int);
        this.itsAudioSource = gameObject.GetComponentsInChildren<AudioSource>();
        this.itsAudioCount = this.itsAudioSource.Length;
        this.itsBaseVolume = new float[this.itsAudioCount];
        for (cnt = 0; cnt < this.itsAudioCount; cnt++)
        {
            this.itsBaseVolume[cnt] = this.itsAudioSource[cnt].volume;
        }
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
                // The rate climbs from 0 to 1 over theDelay seconds; a 0.5 s delay gives a speed
                // of 2 per second.
                this.itsVolumeSpeed = 1 / theDelay;
            }
            else
            {
                this.itsPhase = 2;
                this.itsVolumeRate = 1;
            }
            SetVolumeLevel();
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
                SetVolumeLevel();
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
                // A zero delay drops the rate to 0 at once. On its next pass the coroutine steps
                // below zero, clamps to 0 and ends.
                this.itsVolumeRate = 0;
                this.itsVolumeSpeed = 1;
            }
        }
    }

    private IEnumerator PlaySequence()
    {
        AudioSource theAudioSource = null;
        IEnumerator enumerator = itsAudioSource.GetEnumerator();
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if (!(current is AudioSource))
            {
                current = RuntimeServices.Coerce(current, typeof(AudioSource));
            }
            theAudioSource = (AudioSource)current;
            theAudioSource.Play();
        }
        isActive = true;
        // The loop yields once per frame and exits only when a fade-out passes below zero. In
        // phase 2 it just waits at full volume.
        while (isActive)
        {
            int num = itsPhase;
            if (num == 1)
            {
                itsVolumeRate += itsVolumeSpeed * Time.deltaTime;
                if (1 < itsVolumeRate)
                {
                    this.itsVolumeRate = 1;
                    this.itsPhase = 2;
                }
                SetVolumeLevel();
            }
            else if (num == 3)
            {
                itsVolumeRate -= itsVolumeSpeed * Time.deltaTime;
                if (!(0 <= itsVolumeRate))
                {
                    this.itsVolumeRate = 0;
                    this.isActive = false;
                }
                SetVolumeLevel();
            }
            if (isActive)
            {
                yield return null;
            }
        }
        enumerator = itsAudioSource.GetEnumerator();
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if (!(current is AudioSource))
            {
                current = RuntimeServices.Coerce(current, typeof(AudioSource));
            }
            theAudioSource = (AudioSource)current;
            theAudioSource.Stop();
        }
        // Back to idle, so the next PlayAudio starts a new coroutine.
        this.itsPhase = 0;
    }

    private void SetVolumeLevel()
    {
        int cnt = default(int);
        for (cnt = 0; cnt < itsAudioCount; cnt++)
        {
            itsAudioSource[cnt].volume = itsBaseVolume[cnt] * itsVolumeRate;
        }
    }

    public virtual void Main()
    {
    }
}
