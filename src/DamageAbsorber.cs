/*
 * Reduces incoming damage while switched on. TestDamage multiplies the damage by an absorb rate
 * clamped to 0–1 and returns it unchanged while inactive. The component starts inactive with a
 * rate of 1.
 */
using System;
using UnityEngine;

[Serializable]
public class DamageAbsorber : MonoBehaviour
{
    private float itsAbsorbRate;

    private bool isActive;

    public virtual void Awake()
    {
        itsAbsorbRate = 1;
        isActive = false;
    }

    public virtual void SetAbsorbRate(float theRate)
    {
        itsAbsorbRate = Mathf.Clamp01(theRate);
    }

    public virtual void SetActive(bool theValue)
    {
        isActive = theValue;
    }

    public virtual float TestDamage(float theDamage)
    {
        if (isActive)
            return theDamage * itsAbsorbRate;
        else
            return theDamage;
    }

    public virtual void Main()
    {
    }
}
