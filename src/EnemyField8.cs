/*
 * Scripts one enemy field as a coroutine: StartEnemies places fixed groups of enemies through
 * theHost.DeployEnemy and pauses with yield return null between groups, so placement is spread
 * across several resumptions. Two loops place points on circles, while the other batches use
 * literal coordinates. The last step adds entries that depend on SortieManager.itsLongLevel, the
 * CalenderManager clock and Unity's random generator. GetFieldName supplies the field's display
 * name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class EnemyField8 : EnemyFieldDefinition
{
    public EnemyField8() : base()
    {
    }
    /// <summary>
    /// Each yield return null ends one deployment batch, and when the host runs this as a Unity
    /// coroutine the next batch follows on a later frame. Most calls pass the same x and y in both
    /// the Vector2 and the Vector3, with z set to 0.
    /// </summary>
    public override System.Collections.IEnumerator StartEnemies(EnemyFieldManager theHost)
    {
        int theIndex;
        float thePointX1;
        float thePointY1;
        float thePointX2;
        float thePointY2;
        float thePointX3;
        float thePointY3;
        theHost.DeployEnemy(35, new Vector2(-1000f, 1000f), new Vector3(-1000f, 1000f, 0f), 0f);
        yield return null;
        // Builds three rings around (-1000, 1000) with radii 160, 185 and 210. Since 0.19635 is
        // about pi/16, 32 steps cover a full turn and place 96 enemies. At index 0, sin is 0 and
        // cos is 1, giving (-1000, 1160) on the inner ring; at index 8 the angle is about pi/2,
        // giving (-840, 1000).
        theIndex = 0;
        while (theIndex < 32)
        {
            thePointX1 = Mathf.Sin(theIndex * 0.19635f) * 160 - 1000;
            thePointY1 = Mathf.Cos(theIndex * 0.19635f) * 160 + 1000;
            theHost.DeployEnemy(19, new Vector2(thePointX1, thePointY1), new Vector3(thePointX1, thePointY1, 0f), 0f);
            // The middle ring adds 0.098175, half an angle step, so its points fall between those
            // of the inner and outer rings.
            thePointX2 = Mathf.Sin(theIndex * 0.19635f + 0.098175f) * 185 - 1000;
            thePointY2 = Mathf.Cos(theIndex * 0.19635f + 0.098175f) * 185 + 1000;
            theHost.DeployEnemy(19, new Vector2(thePointX2, thePointY2), new Vector3(thePointX2, thePointY2, 0f), 0f);
            thePointX3 = Mathf.Sin(theIndex * 0.19635f) * 210 - 1000;
            thePointY3 = Mathf.Cos(theIndex * 0.19635f) * 210 + 1000;
            theHost.DeployEnemy(19, new Vector2(thePointX3, thePointY3), new Vector3(thePointX3, thePointY3, 0f), 0f);
            theIndex++;
        }
        yield return null;
        // Places four points around the ring centre (-1000, 1000): 500 units to the left and top,
        // and 300 units to the right and bottom.
        theHost.DeployEnemy(88, new Vector2(-1500f, 1000f), new Vector3(-1500f, 1000f, 0f), 0f);
        theHost.DeployEnemy(88, new Vector2(-1000f, 1500f), new Vector3(-1000f, 1500f, 0f), 0f);
        theHost.DeployEnemy(88, new Vector2(-700f, 1000f), new Vector3(-700f, 1000f, 0f), 0f);
        theHost.DeployEnemy(88, new Vector2(-1000f, 700f), new Vector3(-1000f, 700f, 0f), 0f);
        yield return null;
        theHost.DeployEnemy(77, new Vector2(-800f, 750f), new Vector3(-800f, 750f, 0f), 0f);
        theHost.DeployEnemy(77, new Vector2(-650f, 700f), new Vector3(-650f, 700f, 0f), 0f);
        theHost.DeployEnemy(77, new Vector2(-600f, 550f), new Vector3(-600f, 550f, 0f), 0f);
        theHost.DeployEnemy(77, new Vector2(-450f, 500f), new Vector3(-450f, 500f, 0f), 0f);
        yield return null;
        // Places eight points in mirrored pairs, where each point (x, y) has a partner at (-y,
        // -x), its reflection across the line y = -x.
        theHost.DeployEnemy(61, new Vector2(-1000f, 500f), new Vector3(-1000f, 500f, 0f), 0f);
        theHost.DeployEnemy(61, new Vector2(-500f, 1000f), new Vector3(-500f, 1000f, 0f), 0f);
        theHost.DeployEnemy(61, new Vector2(-800f, 400f), new Vector3(-800f, 400f, 0f), 0f);
        theHost.DeployEnemy(61, new Vector2(-400f, 800f), new Vector3(-400f, 800f, 0f), 0f);
        theHost.DeployEnemy(61, new Vector2(-600f, 300f), new Vector3(-600f, 300f, 0f), 0f);
        theHost.DeployEnemy(61, new Vector2(-300f, 600f), new Vector3(-300f, 600f, 0f), 0f);
        theHost.DeployEnemy(61, new Vector2(-400f, 100f), new Vector3(-400f, 100f, 0f), 0f);
        theHost.DeployEnemy(61, new Vector2(-100f, 400f), new Vector3(-100f, 400f, 0f), 0f);
        yield return null;
        // Builds eight small clusters of 8 points each with radius 15. Since 0.7854 is about pi/4,
        // 8 steps make one turn and the loop places 64 enemies. The set of centres is symmetric
        // across y = -x, for example (-250, 400) and (-400, 250), and thePointX1/Y1 and X2/Y2 are
        // reused for every pair.
        theIndex = 0;
        while (theIndex < 8)
        {
            thePointX1 = Mathf.Sin(theIndex * 0.7854f) * 15 - 250;
            thePointY1 = Mathf.Cos(theIndex * 0.7854f) * 15 + 400;
            theHost.DeployEnemy(22, new Vector2(thePointX1, thePointY1), new Vector3(thePointX1, thePointY1, 0f), 0f);
            thePointX2 = Mathf.Sin(theIndex * 0.7854f) * 15 - 400;
            thePointY2 = Mathf.Cos(theIndex * 0.7854f) * 15 + 250;
            theHost.DeployEnemy(22, new Vector2(thePointX2, thePointY2), new Vector3(thePointX2, thePointY2, 0f), 0f);
            thePointX1 = Mathf.Sin(theIndex * 0.7854f) * 15 - 1750;
            thePointY1 = Mathf.Cos(theIndex * 0.7854f) * 15 + 400;
            theHost.DeployEnemy(22, new Vector2(thePointX1, thePointY1), new Vector3(thePointX1, thePointY1, 0f), 0f);
            thePointX2 = Mathf.Sin(theIndex * 0.7854f) * 15 - 1600;
            thePointY2 = Mathf.Cos(theIndex * 0.7854f) * 15 + 250;
            theHost.DeployEnemy(22, new Vector2(thePointX2, thePointY2), new Vector3(thePointX2, thePointY2, 0f), 0f);
            thePointX1 = Mathf.Sin(theIndex * 0.7854f) * 15 - 250;
            thePointY1 = Mathf.Cos(theIndex * 0.7854f) * 15 + 1600;
            theHost.DeployEnemy(22, new Vector2(thePointX1, thePointY1), new Vector3(thePointX1, thePointY1, 0f), 0f);
            thePointX2 = Mathf.Sin(theIndex * 0.7854f) * 15 - 400;
            thePointY2 = Mathf.Cos(theIndex * 0.7854f) * 15 + 1750;
            theHost.DeployEnemy(22, new Vector2(thePointX2, thePointY2), new Vector3(thePointX2, thePointY2, 0f), 0f);
            thePointX1 = Mathf.Sin(theIndex * 0.7854f) * 15 - 1750;
            thePointY1 = Mathf.Cos(theIndex * 0.7854f) * 15 + 1600;
            theHost.DeployEnemy(22, new Vector2(thePointX1, thePointY1), new Vector3(thePointX1, thePointY1, 0f), 0f);
            thePointX2 = Mathf.Sin(theIndex * 0.7854f) * 15 - 1600;
            thePointY2 = Mathf.Cos(theIndex * 0.7854f) * 15 + 1750;
            theHost.DeployEnemy(22, new Vector2(thePointX2, thePointY2), new Vector3(thePointX2, thePointY2, 0f), 0f);
            theIndex++;
        }
        yield return null;
        // Unlike the earlier batches, the Vector3 here differs from the Vector2 and has a nonzero
        // z, and some calls pass a nonzero last argument (5 or 3).
        theHost.DeployEnemy(59, new Vector2(-150f, 310f), new Vector3(-50f, 350f, 50f), 0f);
        theHost.DeployEnemy(59, new Vector2(-200f, 310f), new Vector3(-150f, 350f, 50f), 0f);
        theHost.DeployEnemy(59, new Vector2(-300f, 200f), new Vector3(-100f, -50f, 100f), 5f);
        theHost.DeployEnemy(59, new Vector2(-300f, 150f), new Vector3(-100f, 0f, 100f), 3f);
        theHost.DeployEnemy(59, new Vector2(-300f, 100f), new Vector3(-100f, 50f, 100f), 0f);
        yield return null;
        theHost.DeployEnemy(94, new Vector2(-250f, 600f), new Vector3(-750f, 750f, 100f), 0f);
        theHost.DeployEnemy(94, new Vector2(-550f, 200f), new Vector3(-450f, 450f, 150f), 0f);
        theHost.DeployEnemy(94, new Vector2(-50f, 300f), new Vector3(-150f, 150f, 100f), 0f);
        yield return null;
        theHost.DeployEnemy(63, new Vector2(-200f, 200f), new Vector3(-200f, 200f, 0f), 0f);
        yield return null;
        // In this closing batch, the first call scales the RandomOnUnitCircle() result by 10000
        // and passes -30 as the last argument.
        theHost.DeployEnemy(99, RandomOnUnitCircle() * 10000f, new Vector3(0f, 0f, 10000f), -30f);
        theHost.DeployEnemy(98, new Vector2(770f, -770f), new Vector3(770f, -770f, 0f), 5f);
        theHost.DeployEnemy(93, new Vector2(650f, -700f), new Vector3(700f, -700f, 50f), 5f);
        // Added only when SortieManager.itsLongLevel exceeds 10. The int overload of Random.Range
        // excludes its maximum, so the scale runs from 2800 to 4799.
        if (10 < SortieManager.itsLongLevel)
        {
            theHost.DeployEnemy(66, RandomOnUnitCircle() * UnityEngine.Random.Range(2800, 4800), new Vector3(0f, 0f, 10000f), 0f);
        }
        if (CalenderManager.TestDate(CalenderManagerDateType.APRILFOOL))
        {
            theHost.DeployEnemy(3, new Vector2(0f, -390f), new Vector3(0f, 0f, 250f), 1f);
        }
        // Requires the CalenderManager hour to be 2 and the minute to be at most 30. Random.value
        // must then be below 0.3, so within that window the deploy happens about 30% of the time.
        // The && short-circuit skips the random draw outside the window.
        if (CalenderManager.RefHour() == 2 && CalenderManager.RefMinute() <= 30 && !(UnityEngine.Random.value >= 0.3f))
        {
            theHost.DeployEnemy(87, new Vector2(0f, -360f), new Vector3(0f, 0f, 280f), 1f);
        }
        // Ends the coroutine, and no further batches follow.
        yield break;
    }
    /// <summary>
    /// Returns a fixed display name for this field.
    /// </summary>
    public override string GetFieldName()
    {
        return "Turbulent Path";
    }
}
