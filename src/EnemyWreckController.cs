/*
 * Runs an enemy wreck through phases: 0 waits for SetWreckId, 1 is live, 2 is inert and 3 is
 * collected. A live wreck expires at a random deadline 30–60 s after SetWreckId, which HoldLife
 * can push back. It can be collected by the player's WreckCatcherP within 3.6 planar units, or by
 * an enemy's WreckCatcherE within 1.5. It is expired at once when the player is 310 or more away.
 * The player object is held in a static field shared by all wrecks. In phases 1 and 2 the
 * ThrustMotor is set to no thrust and constant rotation.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class EnemyWreckController : MonoBehaviour
{
    public GameObject itsPickupEffect;
    public GameObject itsRetrieverEffect;
    /// <summary>
    /// Static, so the first wreck whose Start finds a "Player"-tagged object caches it for every
    /// other wreck.
    /// </summary>
    [NonSerialized] public static GameObject itsTarget;

    Transform itsTransform;
    ThrustMotor itsThrustMotor;

    Transform itsTargetTransform;

    WreckCatcherP itsWreckCatcherP;

    Int32 itsPhase;
    Single itsLifeLimit;
    Int32 itsWreckId;

    Collider[] itsNearEnemies;

    public void Awake()
    {
        itsTransform = transform;

        itsThrustMotor = GetComponent<ThrustMotor>();
        //you need to be attached a ship motor script, otherwise you're gonna die
        itsPhase = 0;
        // Infinite until SetWreckId, so no deadline applies before the wreck is activated.
        itsLifeLimit = Single.PositiveInfinity;
        itsWreckId = 0;

        itsNearEnemies = null;
    }

    public void Start()
    {
        // The tag lookup only runs while the shared reference is null or points to a destroyed
        // object.
        if (!itsTarget)
            itsTarget = GameObject.FindWithTag("Player");

        if (itsTarget)
        {
            itsTargetTransform = itsTarget.transform;
            itsWreckCatcherP = itsTarget.GetComponent<WreckCatcherP>();
        }
    }

    public void Update()
    {
        Single theDistance = 0;
        WreckCatcherE wreckCatcherE = null;

        switch (itsPhase)
        {
            case 1:
                // Moving to phase 2 before SelfDestroy makes sure the destroy request is sent only
                // once.
                if (itsLifeLimit < Time.time)
                {
                    itsPhase = 2;
                    GetComponent<LifeManager>().SelfDestroy();
                }
                else
                {
                    if (itsTarget)
                    {
                        // Vector2.Distance ignores z, so a difference in depth does not count
                        // toward the pickup or range checks.
                        theDistance = Vector2.Distance(itsTargetTransform.position, itsTransform.position);
                        if (theDistance < 3.6f)
                        {
                            // If the catcher refuses the wreck, it stays in phase 1 and pickup is
                            // tried again next frame.
                            if (itsWreckCatcherP.PickupWreck(itsWreckId))
                            {
                                itsPhase = 3;
                                Instantiate(itsPickupEffect, itsTransform.position, itsTransform.rotation);
                                Destroy(gameObject);
                            }
                        }
                        else
                        {
                            if (theDistance < 310)
                            {
                                // Only runs when the player is between 3.6 and 310 units away.
                                itsNearEnemies = Physics.OverlapSphere(itsTransform.position, 2);
                                if (itsNearEnemies != null)
                                {
                                    foreach (Collider theEnemy in itsNearEnemies)
                                    {
                                        // The overlap sphere uses radius 2 but a 1.5 planar check
                                        // filters it further; colliders without a parent transform
                                        // are passed over.
                                        if (theEnemy.transform.parent && Vector2.Distance(theEnemy.transform.position, itsTransform.position) < 1.5f)
                                        {
                                            wreckCatcherE = theEnemy.transform.parent.GetComponent<WreckCatcherE>();
                                            if (wreckCatcherE)
                                            {
                                                if (wreckCatcherE.PickupWreck())
                                                {
                                                    itsPhase = 3;
                                                    Instantiate(itsRetrieverEffect, itsTransform.position, itsTransform.rotation);
                                                    Destroy(gameObject);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Setting the deadline to now makes the check above pass on the
                                // next frame, so the wreck self-destroys one frame later.
                                itsLifeLimit = Time.time;
                            }
                        }
                    }
                    else
                    {
                        // With the player gone, the wreck stays in phase 2 and keeps spinning;
                        // this script does not destroy it.
                        itsPhase = 2;
                    }
                }

                break;

            case 2:
                break;

            default:
                // Phases 0 and 3 return before the motor calls, so an unactivated wreck gets no
                // thrust or rotation commands.
                return;
        }

        itsThrustMotor.SetThrust(0);
        itsThrustMotor.SetRotate(1);
    }

    public void SetWreckId(Int32 theWreckId)
    {
        // Only the first call takes effect; later ids and deadlines are ignored.
        if (itsPhase < 1)
        {
            itsPhase = 1;
            itsWreckId = theWreckId;
            itsLifeLimit = Time.time + Random.Range(30f, 60f);
        }
    }

    public void HoldLife()
    {
        // Only extends, never shortens: with the deadline at 10 and the time at 9, the new
        // deadline is 12.
        if (itsPhase == 1)
            itsLifeLimit = Mathf.Max(itsLifeLimit, Time.time + 3);
    }

}
