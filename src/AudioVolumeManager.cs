/*
 * Maps an integer position from 0 to 1000 onto the global listener volume along a logarithmic
 * curve. The starting position is loaded from PlayerPrefs when a key is set, and SavePrefs writes
 * it back.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AudioVolumeManager : MonoBehaviour
{
    public string itsPrefsKey;
    public int itsDefaultPosition;

    private int itsCurrentPosition = 0;

    public virtual void Awake()
    {
        if (0 < itsPrefsKey.Length)
        {
            itsCurrentPosition = Mathf.Clamp(PlayerPrefs.GetInt(itsPrefsKey, itsDefaultPosition), 0, 1000);
        }
        else
        {
            itsCurrentPosition = Mathf.Clamp(itsDefaultPosition, 0, 1000);
        }
        SetAudioVolume(itsCurrentPosition);
    }

    public virtual void SetVolumePosition(int thePosition)
    {
        itsCurrentPosition = Mathf.Clamp(thePosition, 0, 1000);
        SetAudioVolume(itsCurrentPosition);
    }

    public virtual int LinearToPosition(float theLinearPosition)
    {
        // This is the inverse of the curve in SetAudioVolume. A linear 0.5 gives log base 101 of
        // 51, about 0.852, so the position is 852.
        return Mathf.RoundToInt(Mathf.Log(theLinearPosition * 100 + 1, 101) * 1000);
    }

    public virtual int RefVolumePosition()
    {
        return itsCurrentPosition;
    }

    public virtual void SavePrefs()
    {
        if (0 < itsPrefsKey.Length)
        {
            PlayerPrefs.SetInt(itsPrefsKey, itsCurrentPosition);
        }
    }

    private void SetAudioVolume(int thePosition)
    {
        // Position 1000 gives (101 - 1) / 100 = 1 and position 0 gives 0, so the clamp only trims
        // rounding.
        AudioListener.volume = Mathf.Clamp01((Mathf.Pow(101, thePosition * 0.001f) - 1) / 100);
    }

    public virtual void Main()
    {
    }
}
