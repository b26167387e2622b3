/*
 * Builds an enemy field as a coroutine. StartEnemies asks the host EnemyFieldManager to deploy
 * enemies and obstacles in stages, and it yields null between stages so each batch goes out on a
 * separate resume. The stages are concentric rings around (800, 800), then a randomized obstacle
 * grid, fixed guards, a sparse obstacle spiral, units along the edges and single placements. Last
 * come extras that depend on SortieManager.itsLongLevel and CalenderManager.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyField5 : EnemyFieldDefinition
{
    public EnemyField5()
    {
    }

    /// <summary>
    /// For stationary units the Vector3 repeats the position with z 0. The field is complete only
    /// after the caller has advanced the enumerator to its end.
    /// </summary>
    public override IEnumerator StartEnemies(EnemyFieldManager theHost)
    {
        int index;
        int indexY;
        float pointX;
        float pointY;
        theHost.DeployEnemy(35, new Vector2(800f, 800f), new Vector3(800f, 800f, 0f), 0f);
        yield return null;
        index = 0;
        // Each ring's angle step times its count makes one full turn (8 × 0.7854 ≈ 2π), and rings
        // gain eight enemies per 40 of radius. For index 2 the angle is 1.5708, so the enemy lands
        // at (840, 800).
        while (index < 8)
        {
            pointX = Mathf.Sin(index * 0.7854f) * 40 + 800;
            pointY = Mathf.Cos(index * 0.7854f) * 40 + 800;
            theHost.DeployEnemy(14, new Vector2(pointX, pointY), new Vector3(pointX, pointY, 0f), 0f);
            index++;
        }
        yield return null;
        index = 0;
        while (index < 16)
        {
            pointX = Mathf.Sin(index * 0.3927f) * 80 + 800;
            pointY = Mathf.Cos(index * 0.3927f) * 80 + 800;
            theHost.DeployEnemy(14, new Vector2(pointX, pointY), new Vector3(pointX, pointY, 0f), 0f);
            index++;
        }
        yield return null;
        index = 0;
        while (index < 24)
        {
            pointX = Mathf.Sin(index * 0.2618f) * 120 + 800;
            pointY = Mathf.Cos(index * 0.2618f) * 120 + 800;
            theHost.DeployEnemy(14, new Vector2(pointX, pointY), new Vector3(pointX, pointY, 0f), 0f);
            index++;
        }
        yield return null;
        index = 0;
        while (index < 32)
        {
            pointX = Mathf.Sin(index * 0.19635f) * 160 + 800;
            pointY = Mathf.Cos(index * 0.19635f) * 160 + 800;
            theHost.DeployEnemy(16, new Vector2(pointX, pointY), new Vector3(pointX, pointY, 0f), 0f);
            index++;
        }
        yield return null;
        indexY = 0;
        // The 40 × 40 grid runs from 212.5 to 1187.5 in steps of 25 and is centred on (700, 700).
        // Cells within 200 of (800, 800) are skipped. Elsewhere an obstacle appears with chance of
        // about 1 − d/450, where d is the distance to (700, 700), so none appear beyond 450. At
        // (587.5, 587.5), d ≈ 159, which gives about 65%.
        while (indexY < 40)
        {
            float gridY;
            gridY = indexY * 25 + 212.5f;
            index = 0;
            while (index < 40)
            {
                float gridX;
                gridX = index * 25 + 212.5f;
                if (200 < new Vector2(gridX - 800, gridY - 800).magnitude)
                {
                    if (new Vector2(gridX - 700, gridY - 700).magnitude / 450f < UnityEngine.Random.value)
                    {
                        // Integer Random.Range excludes its maximum, so the jitter runs from −10
                        // to 9 on each axis.
                        theHost.DeployObstacle(1, new Vector2(gridX + UnityEngine.Random.Range(-10, 10), gridY + UnityEngine.Random.Range(-10, 10)), 0f);
                    }
                }
                index++;
            }
            // Yielding once per row spreads the 1,600 cell checks over 40 resumes.
            yield return null;
            indexY++;
        }
        yield return null;
        theHost.DeployEnemy(60, new Vector2(475f, 800f), new Vector3(475f, 800f, 0f), 0f);
        theHost.DeployEnemy(60, new Vector2(575f, 575f), new Vector3(575f, 575f, 0f), 0f);
        theHost.DeployEnemy(60, new Vector2(575f, 1025f), new Vector3(575f, 1025f, 0f), 0f);
        theHost.DeployEnemy(60, new Vector2(800f, 475f), new Vector3(800f, 475f, 0f), 0f);
        theHost.DeployEnemy(60, new Vector2(800f, 1125f), new Vector3(800f, 1125f, 0f), 0f);
        theHost.DeployEnemy(60, new Vector2(1025f, 575f), new Vector3(1025f, 575f, 0f), 0f);
        theHost.DeployEnemy(60, new Vector2(1025f, 1025f), new Vector3(1025f, 1025f, 0f), 0f);
        theHost.DeployEnemy(60, new Vector2(1125f, 800f), new Vector3(1125f, 800f, 0f), 0f);
        yield return null;
        index = 0;
        while (index < 40)
        {
            // Each point gets an obstacle with 10% chance, about four out of 40 on average. The
            // radius grows from 580 by 2 per step around (700, 700), so index 10 sits at radius
            // 600 and angle 10.1.
            if (UnityEngine.Random.value < 0.1f)
            {
                pointX = Mathf.Sin(index * 1.01f) * (580 + index * 2) + 700;
                pointY = Mathf.Cos(index * 1.01f) * (580 + index * 2) + 700;
                theHost.DeployObstacle(1, new Vector2(pointX + UnityEngine.Random.Range(-5, 5), pointY + UnityEngine.Random.Range(-5, 5)), 0f);
            }
            index++;
        }
        yield return null;
        // These ten start on or near the outer edge and share the Vector3 (800, 800, 1000) and a
        // final argument of −1.
        theHost.DeployEnemy(32, new Vector2(5f, 475f), new Vector3(800f, 800f, 1000f), -1f);
        theHost.DeployEnemy(32, new Vector2(5f, 1125f), new Vector3(800f, 800f, 1000f), -1f);
        theHost.DeployEnemy(32, new Vector2(475f, 5f), new Vector3(800f, 800f, 1000f), -1f);
        theHost.DeployEnemy(32, new Vector2(475f, 1595f), new Vector3(800f, 800f, 1000f), -1f);
        theHost.DeployEnemy(32, new Vector2(1125f, 5f), new Vector3(800f, 800f, 1000f), -1f);
        theHost.DeployEnemy(32, new Vector2(1125f, 1595f), new Vector3(800f, 800f, 1000f), -1f);
        theHost.DeployEnemy(32, new Vector2(1595f, 475f), new Vector3(800f, 800f, 1000f), -1f);
        theHost.DeployEnemy(32, new Vector2(1595f, 1125f), new Vector3(800f, 800f, 1000f), -1f);
        theHost.DeployEnemy(32, new Vector2(10f, 380f), new Vector3(800f, 800f, 1000f), -1f);
        theHost.DeployEnemy(32, new Vector2(350f, 0f), new Vector3(800f, 800f, 1000f), -1f);
        yield return null;
        theHost.DeployEnemy(63, new Vector2(200f, 200f), new Vector3(200f, 200f, 0f), 0f);
        yield return null;
        theHost.DeployEnemy(99, RandomOnUnitCircle() * 10000, new Vector3(0f, 0f, 10000f), -30f);
        if (10 < SortieManager.itsLongLevel)
        {
            // Integer Range gives a scale from 2604 to 4595.
            theHost.DeployEnemy(66, RandomOnUnitCircle() * UnityEngine.Random.Range(2604, 4596), new Vector3(0f, 0f, 10000f), 0f);
        }
        if (CalenderManager.TestDate(CalenderManagerDateType.APRILFOOL))
        {
            theHost.DeployEnemy(3, new Vector2(0f, -390f), new Vector3(0f, 0f, 250f), 1f);
        }
        // Because && short-circuits, Random.value is drawn only at hour 2 with the minute at most
        // 30, and the spawn then has a 30% chance.
        if (CalenderManager.RefHour() == 2 && (CalenderManager.RefMinute() <= 30 && UnityEngine.Random.value < 0.3f))
        {
            theHost.DeployEnemy(87, new Vector2(0f, -360f), new Vector3(0f, 0f, 280f), 1f);
        }
    }

    public override string GetFieldName()
    {
        return "Asterold Belt";
    }
}
