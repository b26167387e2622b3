/*
 * A reactive burst armament: TriggerOn only arms or disarms it, and while armed each
 * ImpactOccurred call releases one particle burst from every cloned emitter. Start clones the
 * FireEmitter child once per mesh of the holder's body and copies that mesh onto the clone, so the
 * burst follows the holder's shape. isFireBusy limits bursts to one per 0.2 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ArmBalsamshotAction : ArmamentAction
{
    private Transform itsTransform;
    private AudioSource itsAudioSource;
    private GameObject[] itsEmitters;
    private ParticleEmitter[] itsEmitterComponents;
    private bool isFireActive;
    private bool isFireBusy;

    public override void Awake()
    {
        itsTransform = transform;
        itsAudioSource = GetComponent<AudioSource>();
        isFireActive = false;
        isFireBusy = false;
    }

    public override void Start()
    {
        ThrustMotor thrustMotor = null;
        GameObject go = null;
        MeshFilter[] filters = null;
        int theSize = default(int);
        int index = default(int);
        // Start requires a parent; its ThrustMotor, if present, supplies every MeshFilter under
        // its itsBody.
        thrustMotor = itsTransform.parent.GetComponent<ThrustMotor>();
        if (thrustMotor)
            filters = thrustMotor.itsBody.GetComponentsInChildren<MeshFilter>();
        else
        {
            // Without a thrust motor only the parent's own mesh is used; with none the emitter
            // keeps its own.
            filters = new MeshFilter[1];
            filters[0] = itsTransform.parent.GetComponent<MeshFilter>();
        }
        theSize = filters.Length;
        // The length is zero when itsBody has no MeshFilter children; then no clones are made.
        if (theSize > 0)
        {
            go = itsTransform.Find("FireEmitter").gameObject;
            itsEmitters = new GameObject[theSize];
            itsEmitterComponents = new ParticleEmitter[theSize];
            index = 0;
            while (index < theSize)
            {
                // Each clone starts at this position and rotation and is parented to this
                // transform so it moves with the holder; the template child itself is left in
                // place.
                itsEmitters[index] = Instantiate(
                    go,
                    itsTransform.position,
                    itsTransform.rotation
                );
                itsEmitters[index].transform.parent = itsTransform;
                // A clone does not keep the power rate, so each takes the level itself.
                itsEmitters[index].GetComponent<BalsamshotDamage>().SetPowerRate(
                    GetRuntimeLevel()
                );
                // For a body with three MeshFilters, indices 0 to 2 each get one clone carrying
                // the matching mesh.
                if (filters[index])
                    itsEmitters[index].GetComponent<MeshFilter>().mesh =
                        filters[index].mesh;
                itsEmitterComponents[index] =
                    itsEmitters[index].GetComponent<ParticleEmitter>();
                index++;
            }
        }
    }

    public override void TriggerOn()
    {
        // Only the armed flag changes here; nothing fires until an impact is reported.
        if (isFireActive)
            isFireActive = false;
        else
            isFireActive = true;
    }

    public override void TriggerOut()
    {
        if (isFireActive)
            isFireActive = false;
    }

    public override void ImpactOccurred()
    {
        // Impacts while disarmed are ignored.
        if (isFireActive)
            StartCoroutine(FireSequence());
    }

    private IEnumerator FireSequence()
    {
        ParticleEmitter theEmitterComponent = null;
        // While an earlier burst is still inside its 0.2 second window this coroutine ends at
        // once, so rapid impacts collapse into one burst.
        if (!isFireBusy)
        {
            isFireBusy = true;
            itsAudioSource.Play();
            foreach (var item in itsEmitterComponents)
            {
                theEmitterComponent = item;
                // The parameterless Emit releases a random count between the emitter's minimum and
                // maximum emission.
                theEmitterComponent.Emit();
            }
            yield return new WaitForSeconds(0.2f);
            isFireBusy = false;
        }
    }

    public override bool GetStatus()
    {
        return isFireActive;
    }

    public override int GetArmamentId()
    {
        return 89;
    }

    public override string GetDisplayName()
    {
        return "Balsamshot";
    }

    public override bool GetOffsetMode()
    {
        return false;
    }

    public override Vector4 GetActionRange()
    {
        return new Vector4(10f, 180f, 0f, -1f);
    }

    public override int WreckToLevel(int theWreckCount)
    {
        int level = default(int);
        // Six levels split at 5, 15, 50, 150 and 500 wrecks; 499 gives 4 and 500 gives 5.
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
