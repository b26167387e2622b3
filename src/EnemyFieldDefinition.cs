/*
 * Serves as the base for enemy fields: a subclass overrides StartEnemies to yield its deployment
 * steps, and by default the field deploys nothing and is named "unknown".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
[Serializable]
public class EnemyFieldDefinition : MonoBehaviour
{
    public virtual System.Collections.IEnumerator StartEnemies(EnemyFieldManager theHost)
    {
        return UnityRuntimeServices.EmptyEnumerator;
    }

    public virtual string GetFieldName()
    {
        return "unknown";
    }

    /// <summary>
    /// Random.Range with ints gives whole degrees from 0 to 359, and sin/cos always yield unit
    /// length; for example, 0 degrees gives (0, 1).
    /// </summary>
    protected virtual Vector2 RandomOnUnitCircle()
    {
        float angle = 0;
        // Mathf.Deg2Rad converts degrees to radians; for example 90 gives about 1.5708.
        angle = UnityEngine.Random.Range(0, 360) * Mathf.Deg2Rad;
        return new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
    }

    public virtual void Main()
    {
    }
}
