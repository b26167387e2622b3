/*
 * Builds a second enemy field as a coroutine that deploys enemies in batches separated by yield
 * return null. It places one enemy at (-700,700) and then four concentric rings around that point,
 * drawn with sine and cosine. After the rings come fixed placements and then random and
 * condition-gated extras, in the same pattern EnemyField1 uses. GetFieldName returns the display
 * string.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyField2 : EnemyFieldDefinition
{
    public override IEnumerator StartEnemies(EnemyFieldManager theHost)
    {
        // This point, (-700,700), is the shared centre of all four rings that follow.
        theHost.DeployEnemy(35, new Vector2(-700, 700), new Vector3(-700, 700, 0), 0);
        yield return null;
        var theIndex = 0;
        for ( ; theIndex < 16; theIndex++ )
        {
            // The step 0.3927 is about pi/8, so 16 steps make a full circle of radius 100. Sin
            // drives x and Cos drives y, so index 0 lands at (-700,800) and index 4 at about
            // (-600,700).
            var thePointX = Mathf.Sin(theIndex * 0.3927f) * 100 - 700;
            var thePointY = Mathf.Cos(theIndex * 0.3927f) * 100 + 700;
            theHost.DeployEnemy(55, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0), 0);
        }
        yield return null;
        theIndex = 0;
        for ( ; theIndex < 16; theIndex++ )
        {
            // Adding 0.19635, half a step, rotates this radius-150 ring so its points fall between
            // the angles used by the rings on either side.
            var thePointX = Mathf.Sin(theIndex * 0.3927f + 0.19635f) * 150 - 700;
            var thePointY = Mathf.Cos(theIndex * 0.3927f + 0.19635f) * 150 + 700;
            theHost.DeployEnemy(55, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0), 0);
        }
        yield return null;
        theIndex = 0;
        for ( ; theIndex < 16; theIndex++ )
        {
            var thePointX = Mathf.Sin(theIndex * 0.3927f) * 200 - 700;
            var thePointY = Mathf.Cos(theIndex * 0.3927f) * 200 + 700;
            theHost.DeployEnemy(55, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0), 0);
        }
        yield return null;
        theIndex = 0;
        // The outer ring halves the angle step to about pi/16 and doubles the count to 32, so it
        // still closes a full circle at radius 280.
        for ( ; theIndex < 32; theIndex++ )
        {
            var thePointX = Mathf.Sin(theIndex * 0.19635f) * 280 - 700;
            var thePointY = Mathf.Cos(theIndex * 0.19635f) * 280 + 700;
            theHost.DeployEnemy(55, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0), 0);
        }
        yield return null;
        // Several of these calls pass a Vector3 whose x and y differ from the Vector2 argument.
        theHost.DeployEnemy(43, new Vector2(-450, 450), new Vector3(-400, 445, 10), 0);
        theHost.DeployEnemy(43, new Vector2(-430, 430), new Vector3(-435, 400, 10), 0);
        theHost.DeployEnemy(31, new Vector2(-300, 700), new Vector3(-300, 550, 100), 0);
        theHost.DeployEnemy(31, new Vector2(-700, 300), new Vector3(-450, 300, 100), 0);
        theHost.DeployEnemy(43, new Vector2(-700, 1400), new Vector3(-700, 1250, 100), 0);
        theHost.DeployEnemy(31, new Vector2(-1400, 700), new Vector3(-1250, 700, 100), 0);
        yield return null;
        theHost.DeployEnemy(43, new Vector2(-400, 200), new Vector3(-400, 200, 100), 0);
        theHost.DeployEnemy(31, new Vector2(-200, 400), new Vector3(-200, 400, 100), 0);
        yield return null;
        theHost.DeployEnemy(26, new Vector2(-200, 350), new Vector3(-100, 250, 100), 0);
        theHost.DeployEnemy(26, new Vector2(-300, 250), new Vector3(-200, 150, 100), 0);
        yield return null;
        theHost.DeployEnemy(63, new Vector2(-200, 200), new Vector3(-200, 200, 0), 0);
        yield return null;
        // The direction comes from RandomOnUnitCircle scaled to 10000, and the last argument is
        // -30.
        theHost.DeployEnemy(99, RandomOnUnitCircle() * 10000, new Vector3(0, 0, 10000), -30);
        if ( 10 < SortieManager.itsLongLevel )
        {
            // With int bounds Random.Range yields 2000 to 3999, which is a nearer band than the
            // one EnemyField1 uses.
            theHost.DeployEnemy(66, RandomOnUnitCircle() * UnityEngine.Random.Range(2000, 4000), new Vector3(0, 0, 10000), 0);
        }
        // This field checks NEWYEARS where EnemyField1 checks HALLOWEEN; the APRILFOOL and hour-2
        // checks match that file exactly.
        if ( CalenderManager.TestDate(CalenderManagerDateType.NEWYEARS) )
        {
            theHost.DeployEnemy(73, new Vector2(280, 280), new Vector3(220, 220, 80), 0);
        }
        if ( CalenderManager.TestDate(CalenderManagerDateType.APRILFOOL) )
        {
            theHost.DeployEnemy(3, new Vector2(0, -390), new Vector3(0, 0, 250), 1);
        }
        // This fires only between 2:00 and 2:30, and then only when Random.value is below 0.3.
        if ( CalenderManager.RefHour() == 2 && CalenderManager.RefMinute() <= 30 && !( UnityEngine.Random.value >= 0.3f ) )
        {
            theHost.DeployEnemy(87, new Vector2(0, -360), new Vector3(0, 0, 280), 1);
        }
    }

    public override string GetFieldName()
    {
        return "Blast Zone";
    }
}
