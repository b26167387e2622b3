/*
 * Spawns a warhead as a child of this object, moves every object in its hierarchy onto this
 * object's layer, and then, over the next two frames, sets up the enemy navigator with the local
 * ThrustMotor. It then pushes the stored shell level and luck into the CompositeDamage on the
 * warhead's FireEmitter1 and FireEmitter2 children. Once that is done it flags itself active, and
 * from then on Update keeps the navigator idle every frame. SetShellLevel only stores values, and
 * Start reads them after its second yield.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BlackbombController : MonoBehaviour
{
    public GameObject itsWarhead;

    private EnemyNavigator itsNavigator;

    private int itsShellLebel;

    private int itsLuckLevel;

    /// <summary>
    /// Stays false until Start has finished configuring the warhead, so Update does not idle the
    /// navigator before then.
    /// </summary>
    private bool isShellActive;

    public virtual void Awake()
    {
        itsNavigator = (EnemyNavigator)GetComponent(typeof(EnemyNavigator));
        isShellActive = false;
    }

    public virtual IEnumerator Start()
    {
        Transform[] theTransforms = null;
        Transform theTransform = null;
        GameObject theWarhead = null;
        CompositeDamage theCompositeDamage = null;
        theTransform = transform;
        theWarhead = Instantiate(itsWarhead, theTransform.position, theTransform.rotation);
        theWarhead.transform.parent = theTransform;
        // Passing true includes inactive children, and the result also contains this object's own
        // Transform, so the new warhead ends up on the same layer as everything else.
        theTransforms = GetComponentsInChildren<Transform>(true);
        if (theTransforms != null)
        {
            foreach (Transform item in theTransforms)
            {
                theTransform = (Transform)RuntimeServices.Coerce(item, typeof(Transform));
                theTransform.gameObject.layer = gameObject.layer;
            }
        }
        yield return null;
        itsNavigator.SetupComponents((ThrustMotor)GetComponent(typeof(ThrustMotor)), null);
        yield return null;
        theCompositeDamage = (CompositeDamage)theWarhead.transform.Find("FireEmitter1").GetComponent(typeof(CompositeDamage));
        // The int level is passed as the rate; a level never set stays 0, which CompositeDamage
        // clamps to 0.5.
        theCompositeDamage.SetPowerRate(itsShellLebel);
        theCompositeDamage.SetLuckLevel(itsLuckLevel);
        theCompositeDamage = (CompositeDamage)theWarhead.transform.Find("FireEmitter2").GetComponent(typeof(CompositeDamage));
        theCompositeDamage.SetPowerRate(itsShellLebel);
        theCompositeDamage.SetLuckLevel(itsLuckLevel);
        isShellActive = true;
    }

    public virtual void Update()
    {
        if (isShellActive)
            itsNavigator.GoIdle();
    }

    public virtual void SetShellLevel(int theLevel, int theLuck)
    {
        itsShellLebel = theLevel;
        itsLuckLevel = theLuck;
    }

    public virtual void Main()
    {
    }
}
