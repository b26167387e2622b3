/*
 * Builds one enemy field as a coroutine that asks the host to deploy enemies in batches, yielding
 * null between batches so each group is placed on a separate step of whatever iterates it.
 * Placement starts with one enemy at (1000,1000) and surrounds it with a 5x5 grid. It then fills
 * the gaps between grid points, adds a few fixed extras, and finishes with random and
 * condition-gated deployments. GetFieldName supplies the field's display string.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyField1 : EnemyFieldDefinition
{
    public override IEnumerator StartEnemies(EnemyFieldManager theHost)
    {
        // The point used here, (1000,1000), is the one grid cell the loops below leave empty.
        theHost.DeployEnemy(35, new Vector2(1000, 1000), new Vector3(1000, 1000, 0), 0);
        yield return null;
        {
            // Rows and columns both step by 300 from 400, giving coordinates 400, 700, 1000, 1300
            // and 1600.
            for ( var theIndexY = 0; theIndexY < 5; theIndexY++ )
            {
                var thePointY = theIndexY * 300 + 400;
                {
                    for ( var theIndexX = 0; theIndexX < 5; theIndexX++ )
                    {
                        // Only index (2,2) fails this test, and it maps to (1000,1000), so the
                        // grid adds 24 enemies rather than 25.
                        if ( theIndexX != 2 || theIndexY != 2 )
                        {
                            var thePointX = theIndexX * 300 + 400;
                            theHost.DeployEnemy(60, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0), 0);
                        }
                    }
                }
            }
        }
        yield return null;
        // These four batches sit on the midpoints between grid coordinates (550 to 1450 in steps
        // of 300). Types 26 and 33 alternate by both row and column, so (550,550) gets 26 and
        // (850,550) gets 33.
        theHost.DeployEnemy(26, new Vector2(550, 550), new Vector3(550, 550, 100), 0);
        theHost.DeployEnemy(33, new Vector2(550, 850), new Vector3(550, 850, 100), 0);
        theHost.DeployEnemy(26, new Vector2(550, 1150), new Vector3(550, 1150, 100), 0);
        theHost.DeployEnemy(33, new Vector2(550, 1450), new Vector3(550, 1450, 100), 0);
        yield return null;
        theHost.DeployEnemy(33, new Vector2(850, 550), new Vector3(850, 550, 100), 0);
        theHost.DeployEnemy(26, new Vector2(850, 850), new Vector3(850, 850, 100), 0);
        theHost.DeployEnemy(33, new Vector2(850, 1150), new Vector3(850, 1150, 100), 0);
        theHost.DeployEnemy(26, new Vector2(850, 1450), new Vector3(850, 1450, 100), 0);
        yield return null;
        theHost.DeployEnemy(26, new Vector2(1150, 550), new Vector3(1150, 550, 100), 0);
        theHost.DeployEnemy(33, new Vector2(1150, 850), new Vector3(1150, 850, 100), 0);
        theHost.DeployEnemy(26, new Vector2(1150, 1150), new Vector3(1150, 1150, 100), 0);
        theHost.DeployEnemy(33, new Vector2(1150, 1450), new Vector3(1150, 1450, 100), 0);
        yield return null;
        theHost.DeployEnemy(33, new Vector2(1450, 550), new Vector3(1450, 550, 100), 0);
        theHost.DeployEnemy(26, new Vector2(1450, 850), new Vector3(1450, 850, 100), 0);
        theHost.DeployEnemy(33, new Vector2(1450, 1150), new Vector3(1450, 1150, 100), 0);
        theHost.DeployEnemy(26, new Vector2(1450, 1450), new Vector3(1450, 1450, 100), 0);
        yield return null;
        // Unlike the batches above, the Vector2 and Vector3 x and y values differ in these calls,
        // and one call passes 7 as the last argument.
        theHost.DeployEnemy(33, new Vector2(200, 320), new Vector3(0, 55, 100), 0);
        theHost.DeployEnemy(33, new Vector2(320, 200), new Vector3(0, 45, 100), 7);
        theHost.DeployEnemy(26, new Vector2(200, 350), new Vector3(100, 250, 100), 0);
        theHost.DeployEnemy(26, new Vector2(400, 200), new Vector3(300, 100, 100), 0);
        yield return null;
        theHost.DeployEnemy(63, new Vector2(200, 200), new Vector3(200, 200, 0), 0);
        yield return null;
        // The position is the result of RandomOnUnitCircle scaled by 10000, so it changes on every
        // run; -30 is the only negative last argument in this field.
        theHost.DeployEnemy(99, RandomOnUnitCircle() * 10000, new Vector3(0, 0, 10000), -30);
        // This deployment happens only when itsLongLevel exceeds 10. Random.Range with int bounds
        // excludes the upper bound, so the scale runs from 2700 to 4699.
        if ( 10 < SortieManager.itsLongLevel )
        {
            theHost.DeployEnemy(66, RandomOnUnitCircle() * UnityEngine.Random.Range(2700, 4700), new Vector3(0, 0, 10000), 0);
        }
        // Each calendar check below is tested on its own, not as an else chain.
        if ( CalenderManager.TestDate(CalenderManagerDateType.HALLOWEEN) )
        {
            theHost.DeployEnemy(48, new Vector2(0, 350), new Vector3(0, 300, 100), 0);
        }
        if ( CalenderManager.TestDate(CalenderManagerDateType.APRILFOOL) )
        {
            theHost.DeployEnemy(3, new Vector2(0, -390), new Vector3(0, 0, 250), 1);
        }
        // This needs hour 2, a minute of 30 or less, and Random.value below 0.3, which is what the
        // negated >= test expresses. Because && short-circuits, the random draw is taken only when
        // both time tests pass.
        if ( CalenderManager.RefHour() == 2 && CalenderManager.RefMinute() <= 30 && !( UnityEngine.Random.value >= 0.3f ) )
        {
            theHost.DeployEnemy(87, new Vector2(0, -360), new Vector3(0, 0, 280), 1);
        }
    }

    public override string GetFieldName()
    {
        return "Boundary Area";
    }
}
