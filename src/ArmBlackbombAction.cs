/*
 * Fires a pair of bombs, one up-left and one up-right, each time TriggerOn is accepted.
 * FireSequence raises itsFireTrigger, and FixedUpdate launches the pair on the first physics step
 * in which two diagonal raycasts across the launcher hit nothing, then clears the trigger. The
 * coroutine keeps isFireActive set for at least 0.7 seconds and until that launch happens, so
 * TriggerOn cannot queue a second pair. Each bomb gets the runtime shell level and the current
 * luck level.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ArmBlackbombAction : ArmamentAction
{
    public GameObject itsBlackbomb;
    /// <summary>
    /// Local corners of a 2 by 2 square around the launcher's origin in the XY plane, used as ray
    /// starts, ray directions and spawn offsets.
    /// </summary>
    [NonSerialized] private static Vector3 itsVectorUL =
        new Vector3(-1f, 1f, 0f);
    [NonSerialized] private static Vector3 itsVectorUR =
        new Vector3(1f, 1f, 0f);
    [NonSerialized] private static Vector3 itsVectorDL =
        new Vector3(-1f, -1f, 0f);
    [NonSerialized] private static Vector3 itsVectorDR =
        new Vector3(1f, -1f, 0f);
    /// <summary>
    /// Local launch velocities: 150 units up and 40 sideways, mirrored for the two bombs.
    /// </summary>
    [NonSerialized] private static Vector3 itsFireVelocityL =
        new Vector3(-40f, 150f, 0f);
    [NonSerialized] private static Vector3 itsFireVelocityR =
        new Vector3(40f, 150f, 0f);
    private Transform itsTransform;
    private Rigidbody itsRootRigidbody;
    private AudioSource itsAudioSource;
    private int itsShellLevel;
    private int itsLuckLevel;
    private bool itsFireTrigger;
    private bool isFireActive;

    public override void Awake()
    {
        itsTransform = transform;
        itsAudioSource = GetComponent<AudioSource>();
        itsShellLevel = 1;
        itsLuckLevel = 0;
        itsFireTrigger = false;
        isFireActive = false;
    }

    public override void Start()
    {
        itsRootRigidbody =
            itsTransform.root.GetComponent<Rigidbody>();
        itsShellLevel = GetRuntimeLevel();
    }

    public override void FixedUpdate()
    {
        GameObject goL = null;
        GameObject goR = null;
        // Rays start at the lower-right and lower-left corners and run toward the opposite upper
        // corners for 2.26 units; a hit on either blocks the launch for this step, and it is tried
        // again on the next.
        if (itsFireTrigger &&
            !Physics.Raycast(
                    itsTransform.TransformPoint(itsVectorDR),
                    itsTransform.TransformDirection(itsVectorUL),
                    2.26f
                ) &&
            !Physics.Raycast(
                    itsTransform.TransformPoint(itsVectorDL),
                    itsTransform.TransformDirection(itsVectorUR),
                    2.26f
                ))
        {
            if (itsAudioSource)
                itsAudioSource.Play();
            // Spawn points are halfway to the upper corners, local (-0.5, 0.5) and (0.5, 0.5).
            goL = Instantiate(
                    itsBlackbomb,
                    itsTransform.TransformPoint(itsVectorUL * 0.5f),
                    itsTransform.rotation
                );
            goL.layer = gameObject.layer;
            goL.GetComponent<BlackbombController>().SetShellLevel(
                itsShellLevel,
                itsLuckLevel
            );
            goR = Instantiate(
                    itsBlackbomb,
                    itsTransform.TransformPoint(itsVectorUR * 0.5f),
                    itsTransform.rotation
                );
            goR.layer = gameObject.layer;
            goR.GetComponent<BlackbombController>().SetShellLevel(
                itsShellLevel,
                itsLuckLevel
            );
            if (itsRootRigidbody)
            {
                // The holder's velocity is doubled before the launch velocity is added; with the
                // root moving at (10, 0, 0) and no rotation, the left bomb starts at (-20, 150,
                // 0).
                goL.GetComponent<Rigidbody>().velocity =
                    itsRootRigidbody.velocity *
                    2f +
                    itsTransform.TransformDirection(itsFireVelocityL);
                goR.GetComponent<Rigidbody>().velocity =
                    itsRootRigidbody.velocity *
                    2f +
                    itsTransform.TransformDirection(itsFireVelocityR);
            }
            else
            {
                goL.GetComponent<Rigidbody>().velocity =
                    itsTransform.TransformDirection(itsFireVelocityL);
                goR.GetComponent<Rigidbody>().velocity =
                    itsTransform.TransformDirection(itsFireVelocityR);
            }
            // Clearing the trigger both stops repeat launches and lets FireSequence finish.
            itsFireTrigger = false;
        }
    }

    public override void SetLuckLevel(int theLevel)
    {
        itsLuckLevel = theLevel;
    }

    public override void TriggerOn()
    {
        if (!isFireActive)
            StartCoroutine(FireSequence());
    }

    private IEnumerator FireSequence()
    {
        isFireActive = true;
        itsFireTrigger = true;
        yield return new WaitForSeconds(0.7f);
        // If the launch is still blocked after 0.7 seconds, the sequence waits frame by frame
        // until FixedUpdate clears the trigger.
        while (itsFireTrigger)
            yield return null;
        isFireActive = false;
    }

    public override bool GetStatus()
    {
        return isFireActive;
    }

    public override int GetArmamentId()
    {
        return 84;
    }

    public override string GetDisplayName()
    {
        return "Blackbomb";
    }

    public override Vector4 GetActionRange()
    {
        return new Vector4(50f, 15f, 0.4f, 0.75f);
    }

    public override int WreckToLevel(int theWreckCount)
    {
        int level = default(int);
        // Six levels split at 5, 15, 50, 150 and 500 wrecks; 15 gives 2.
        if (theWreckCount < 50)
            if (theWreckCount < 5)
                level = 0;
            else if (theWreckCount < 15)
                level = 1;
            else
                level = 2;
        else if (theWreckCount < 150)
            level = 3;
        else if (theWreckCount < 500)
            level = 4;
        else
            level = 5;
        return level;
    }
}
