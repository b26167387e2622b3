/*
 * Builds another staged enemy field as a coroutine, centred on (−700, 700). StartEnemies deploys a
 * central unit, then eight small clusters, two staggered rings and four outer units, yielding null
 * between stages. Later stages place units nearer the origin and near (770, −770), and the run
 * ends with the same itsLongLevel and CalenderManager-dependent extras.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyField6 : EnemyFieldDefinition
{
    public EnemyField6()
    {
    }

    public override IEnumerator StartEnemies(EnemyFieldManager theHost)
    {
        int innerIndex;
        float pointX1;
        float pointY1;
        int index;
        float pointX2;
        float pointY2;
        theHost.DeployEnemy(35, new Vector2(-700f, 700f), new Vector3(-700f, 700f, 0f), 0f);
        yield return null;
        index = 0;
        // The eight cluster centres sit 75 from (−700, 700), and each cluster is a ring of eight
        // with radius 15. Index 0 gives the centre (−700, 775), and innerIndex 2 then places an
        // enemy at (−685, 775).
        while (index < 8)
        {
            pointX1 = (Mathf.Sin(index * 0.7854f) * 75) - 700f;
            pointY1 = (Mathf.Cos(index * 0.7854f) * 75) + 700f;
            for (innerIndex = 0; innerIndex < 8; innerIndex++)
            {
                pointX2 = Mathf.Sin(innerIndex * 0.7854f) * 15f + pointX1;
                pointY2 = Mathf.Cos(innerIndex * 0.7854f) * 15f + pointY1;
                theHost.DeployEnemy(22, new Vector2(pointX2, pointY2), new Vector3(pointX2, pointY2, 0f), 0f);
            }
            index++;
        }
        yield return null;
        // innerIndex has to be reset here, because the cluster loop leaves it at 8.
        innerIndex = 0;
        // Each step places one enemy on the 160 ring and one on the 185 ring. The outer ring is
        // turned by half a step (0.098175), so its enemies fall between inner neighbours, 64 in
        // all.
        while (innerIndex < 32)
        {
            pointX1 = (Mathf.Sin(innerIndex * 0.19635f) * 160f) - 700f;
            pointY1 = (Mathf.Cos(innerIndex * 0.19635f) * 160f) + 700f;
            theHost.DeployEnemy(16, new Vector2(pointX1, pointY1), new Vector3(pointX1, pointY1, 0f), 0f);
            pointX2 = (Mathf.Sin((innerIndex * 0.19635f) + 0.098175f) * 185f) - 700f;
            pointY2 = (Mathf.Cos((innerIndex * 0.19635f) + 0.098175f) * 185f) + 700f;
            theHost.DeployEnemy(16, new Vector2(pointX2, pointY2), new Vector3(pointX2, pointY2, 0f), 0f);
            innerIndex++;
        }
        yield return null;
        // The first four sit 520 from (−700, 700) along each axis: −700 + 520 = −180 and 700 + 520
        // = 1220. The last two take a Vector3 that differs from their position.
        theHost.DeployEnemy(84, new Vector2(-700f, 1220f), new Vector3(-700f, 1220f, 0f), 0f);
        theHost.DeployEnemy(84, new Vector2(-1220f, 700f), new Vector3(-1220f, 700f, 0f), 0f);
        theHost.DeployEnemy(84, new Vector2(-700f, 180f), new Vector3(-700f, 180f, 0f), 0f);
        theHost.DeployEnemy(84, new Vector2(-180f, 700f), new Vector3(-180f, 700f, 0f), 0f);
        theHost.DeployEnemy(84, new Vector2(-390f, 100f), new Vector3(-200f, 50f, 100f), 0f);
        theHost.DeployEnemy(84, new Vector2(-350f, 200f), new Vector3(-200f, 150f, 100f), 0f);
        yield return null;
        theHost.DeployEnemy(72, new Vector2(-430f, 450f), new Vector3(-430f, 450f, 0f), 0f);
        theHost.DeployEnemy(72, new Vector2(-450f, 430f), new Vector3(-450f, 430f, 0f), 0f);
        // The units with a nonzero final argument also pass a Vector3 that differs from their
        // position.
        theHost.DeployEnemy(72, new Vector2(-350f, 180f), new Vector3(-100f, 50f, 0f), 5f);
        theHost.DeployEnemy(72, new Vector2(-300f, 250f), new Vector3(-200f, 100f, 100f), 3f);
        theHost.DeployEnemy(72, new Vector2(-250f, 300f), new Vector3(-100f, 200f, 100f), 0f);
        yield return null;
        theHost.DeployEnemy(94, new Vector2(-550f, 200f), new Vector3(-350f, 350f, 100f), 0f);
        theHost.DeployEnemy(94, new Vector2(-50f, 300f), new Vector3(-150f, 150f, 100f), 0f);
        yield return null;
        theHost.DeployEnemy(63, new Vector2(-200f, 200f), new Vector3(-200f, 200f, 0f), 0f);
        yield return null;
        theHost.DeployEnemy(99, RandomOnUnitCircle() * 10000, new Vector3(0f, 0f, 10000f), -30f);
        theHost.DeployEnemy(98, new Vector2(770f, -770f), new Vector3(770f, -770f, 0f), 5f);
        theHost.DeployEnemy(93, new Vector2(650f, -700f), new Vector3(700f, -700f, 50f), 5f);
        if (10 < SortieManager.itsLongLevel)
        {
            // Integer Range gives a scale from 1900 to 3875.
            theHost.DeployEnemy(66, RandomOnUnitCircle() * UnityEngine.Random.Range(1900, 3876), new Vector3(0f, 0f, 10000f), 0f);
        }
        if (CalenderManager.TestDate(CalenderManagerDateType.APRILFOOL))
        {
            theHost.DeployEnemy(3, new Vector2(0f, -390f), new Vector3(0f, 0f, 250f), 1f);
        }
        // The random draw happens only at hour 2 with the minute at most 30, where the chance is
        // 30%.
        if (CalenderManager.RefHour() == 2 && (CalenderManager.RefMinute() <= 30 && UnityEngine.Random.value < 0.3f))
        {
            theHost.DeployEnemy(87, new Vector2(0f, -360f), new Vector3(0f, 0f, 280f), 1f);
        }
    }

    public override string GetFieldName()
    {
        return "Tricky Base";
    }
}
