/*
 * Lays out one enemy field: StartEnemies sends a fixed sequence of theHost.DeployEnemy calls, and
 * most of them form rings around the point (0, 2000). Each group of calls ends with yield return
 * null, so the layout arrives over successive steps of the enumerator, in the order written. Each
 * ring puts x at sin and y at cos of the angle, so angle zero lies straight above the centre.
 * Later groups place fixed singles and mirrored pairs closer to the origin. The last group adds
 * entries that depend on SortieManager.itsLongLevel, CalenderManager time checks and random rolls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
[Serializable]
public class EnemyField9 : EnemyFieldDefinition
{
    public EnemyField9()
    {
    }

    public override System.Collections.IEnumerator StartEnemies(EnemyFieldManager theHost)
    {
        // Every loop below reuses these three locals, so each loop resets theIndexX to 0 first;
        // without a reset, the loop after it would place nothing.
        int theIndexX = 0;
        float thePointX = 0;
        float thePointY = 0;
        // This single entry at the ring centre (0, 2000) gets its own step before any ring.
        theHost.DeployEnemy(12, new Vector2(0f, 2000f), new Vector3(0f, 2000f, 0f), 0f);
        yield return null;
        theIndexX = 0;
        // Fifteen entries sit on the line y = 1990, with x running from -32 to -60 in steps of 2,
        // and the Vector3's z takes the positive distance; for example, index 0 gives (-32, 1990)
        // with (0, 2000, 32).
        while (theIndexX < 15)
        {
            thePointX = 32 + (theIndexX * 2);
            theHost.DeployEnemy(9, new Vector2(0 - thePointX, 1990f), new Vector3(0f, 2000f, thePointX), -45f);
            theIndexX++;
        }
        yield return null;
        theIndexX = 0;
        // 0.098175 is about 2π/64, so 64 steps close one full circle of radius 80 around (0,
        // 2000); index 0 lands at (0, 2080) and index 16 at (80, 2000).
        while (theIndexX < 64)
        {
            thePointX = Mathf.Sin(theIndexX * 0.098175f) * 80;
            thePointY = Mathf.Cos(theIndexX * 0.098175f) * 80 + 2000;
            theHost.DeployEnemy(85, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            theIndexX++;
        }
        yield return null;
        theIndexX = 0;
        // A step of 0.5236 is 30 degrees, which gives twelve points on radius 135.
        while (theIndexX < 12)
        {
            thePointX = Mathf.Sin(theIndexX * 0.5236f) * 135;
            thePointY = Mathf.Cos(theIndexX * 0.5236f) * 135 + 2000;
            theHost.DeployEnemy(10, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            theIndexX++;
        }
        theIndexX = 0;
        // The + 0.5 shifts this 24-point ring (15 degree steps) by half a step, so its first point
        // sits at 7.5 degrees; no yield separates it from the ring before, so both arrive in one
        // step.
        while (theIndexX < 24)
        {
            thePointX = Mathf.Sin((theIndexX + 0.5f) * 0.2618f) * 180;
            thePointY = Mathf.Cos((theIndexX + 0.5f) * 0.2618f) * 180 + 2000;
            theHost.DeployEnemy(10, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            theIndexX++;
        }
        yield return null;
        theIndexX = 0;
        // Sixteen points sit 22.5 degrees apart on radius 250, offset by 0.19635, which is half a
        // step.
        while (theIndexX < 16)
        {
            thePointX = Mathf.Sin(theIndexX * 0.3927f + 0.19635f) * 250;
            thePointY = Mathf.Cos(theIndexX * 0.3927f + 0.19635f) * 250 + 2000;
            theHost.DeployEnemy(30, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            theIndexX++;
        }
        yield return null;
        theIndexX = 0;
        // This is the same 64-step circle as the radius 80 ring, scaled to 320.
        while (theIndexX < 64)
        {
            thePointX = Mathf.Sin(theIndexX * 0.098175f) * 320;
            thePointY = Mathf.Cos(theIndexX * 0.098175f) * 320 + 2000;
            theHost.DeployEnemy(19, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            theIndexX++;
        }
        yield return null;
        theIndexX = 0;
        // Six points sit 60 degrees apart on radius 400; here the Vector3 is the same (0, 2000,
        // 400) for all six and does not follow each point.
        while (theIndexX < 6)
        {
            thePointX = Mathf.Sin(theIndexX * 1.0472f) * 400;
            thePointY = Mathf.Cos(theIndexX * 1.0472f) * 400 + 2000;
            theHost.DeployEnemy(41, new Vector2(thePointX, thePointY), new Vector3(0f, 2000f, 400f), -30f);
            theIndexX++;
        }
        yield return null;
        theIndexX = 0;
        // The twelve-point rings at radii 650, 700 and 1000 share the 30 degree step but start at
        // 7.5, 22.5 and 15 degrees, so their points do not line up along the same rays.
        while (theIndexX < 12)
        {
            thePointX = Mathf.Sin(theIndexX * 0.5236f + 0.1309f) * 650;
            thePointY = Mathf.Cos(theIndexX * 0.5236f + 0.1309f) * 650 + 2000;
            theHost.DeployEnemy(52, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 50f), 0f);
            theIndexX++;
        }
        yield return null;
        theIndexX = 0;
        while (theIndexX < 12)
        {
            thePointX = Mathf.Sin(theIndexX * 0.5236f + 0.3927f) * 700;
            thePointY = Mathf.Cos(theIndexX * 0.5236f + 0.3927f) * 700 + 2000;
            theHost.DeployEnemy(30, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            theIndexX++;
        }
        yield return null;
        theIndexX = 0;
        while (theIndexX < 12)
        {
            thePointX = Mathf.Sin(theIndexX * 0.5236f + 0.2618f) * 1000;
            thePointY = Mathf.Cos(theIndexX * 0.5236f + 0.2618f) * 1000 + 2000;
            theHost.DeployEnemy(65, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            theIndexX++;
        }
        yield return null;
        theIndexX = 0;
        // 0.7854 is 45 degrees, so each pass adds one point to each of eight small circles of
        // radius 16, which makes 64 calls after eight passes; the centres pair up at (±50, 980),
        // (-1020, 1950/2050), (±50, 3020) and (1020, 1950/2050), about 1000 below, left of, above
        // and right of (0, 2000).
        while (theIndexX < 8)
        {
            thePointX = Mathf.Sin(theIndexX * 0.7854f) * 16 - 50;
            thePointY = Mathf.Cos(theIndexX * 0.7854f) * 16 + 980;
            theHost.DeployEnemy(22, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            thePointX = Mathf.Sin(theIndexX * 0.7854f) * 16 + 50;
            thePointY = Mathf.Cos(theIndexX * 0.7854f) * 16 + 980;
            theHost.DeployEnemy(22, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            thePointX = Mathf.Sin(theIndexX * 0.7854f) * 16 - 1020;
            thePointY = Mathf.Cos(theIndexX * 0.7854f) * 16 + 1950;
            theHost.DeployEnemy(22, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            thePointX = Mathf.Sin(theIndexX * 0.7854f) * 16 - 1020;
            thePointY = Mathf.Cos(theIndexX * 0.7854f) * 16 + 2050;
            theHost.DeployEnemy(22, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            thePointX = Mathf.Sin(theIndexX * 0.7854f) * 16 - 50;
            thePointY = Mathf.Cos(theIndexX * 0.7854f) * 16 + 3020;
            theHost.DeployEnemy(22, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            thePointX = Mathf.Sin(theIndexX * 0.7854f) * 16 + 50;
            thePointY = Mathf.Cos(theIndexX * 0.7854f) * 16 + 3020;
            theHost.DeployEnemy(22, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            thePointX = Mathf.Sin(theIndexX * 0.7854f) * 16 + 1020;
            thePointY = Mathf.Cos(theIndexX * 0.7854f) * 16 + 1950;
            theHost.DeployEnemy(22, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            thePointX = Mathf.Sin(theIndexX * 0.7854f) * 16 + 1020;
            thePointY = Mathf.Cos(theIndexX * 0.7854f) * 16 + 2050;
            theHost.DeployEnemy(22, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0f), 0f);
            theIndexX++;
        }
        yield return null;
        // Three of these singles sit 1250 from (0, 2000), above, left and right; the other three
        // step down from y 1000 to 800 with alternating x.
        theHost.DeployEnemy(17, new Vector2(0f, 3250f), new Vector3(0f, 3250f, 50f), 0f);
        theHost.DeployEnemy(17, new Vector2(-1250f, 2000f), new Vector3(-1250f, 2000f, 50f), 0f);
        theHost.DeployEnemy(17, new Vector2(1250f, 2000f), new Vector3(1250f, 2000f, 50f), 0f);
        theHost.DeployEnemy(17, new Vector2(-100f, 1000f), new Vector3(-200f, 950f, 50f), 0f);
        theHost.DeployEnemy(17, new Vector2(100f, 900f), new Vector3(200f, 850f, 50f), 0f);
        theHost.DeployEnemy(17, new Vector2(-100f, 800f), new Vector3(-200f, 750f, 50f), 0f);
        yield return null;
        // This follows the pattern of the previous group at distance 1500, with the lower three
        // stepping down from y 700 to 500.
        theHost.DeployEnemy(80, new Vector2(0f, 3500f), new Vector3(0f, 3500f, 50f), 0f);
        theHost.DeployEnemy(80, new Vector2(-1500f, 2000f), new Vector3(-1500f, 2000f, 50f), 0f);
        theHost.DeployEnemy(80, new Vector2(1500f, 2000f), new Vector3(1500f, 2000f, 50f), 0f);
        theHost.DeployEnemy(80, new Vector2(50f, 700f), new Vector3(200f, 650f, 50f), 0f);
        theHost.DeployEnemy(80, new Vector2(-50f, 600f), new Vector3(-200f, 550f, 50f), 0f);
        theHost.DeployEnemy(80, new Vector2(50f, 500f), new Vector3(200f, 450f, 50f), 0f);
        yield return null;
        // Each left entry mirrors a right one in x; the left takes 0 as its last argument and the
        // right takes 5.
        theHost.DeployEnemy(77, new Vector2(-500f, 400f), new Vector3(-450f, 350f, 0f), 0f);
        theHost.DeployEnemy(77, new Vector2(500f, 400f), new Vector3(450f, 350f, 0f), 5f);
        theHost.DeployEnemy(77, new Vector2(-250f, 400f), new Vector3(-220f, 300f, 0f), 0f);
        theHost.DeployEnemy(77, new Vector2(250f, 400f), new Vector3(220f, 300f, 0f), 5f);
        yield return null;
        theHost.DeployEnemy(67, new Vector2(-400f, 300f), new Vector3(-400f, 200f, 50f), 0f);
        theHost.DeployEnemy(67, new Vector2(400f, 300f), new Vector3(400f, 200f, 50f), 5f);
        theHost.DeployEnemy(67, new Vector2(-200f, 350f), new Vector3(-200f, 220f, 0f), 0f);
        theHost.DeployEnemy(67, new Vector2(200f, 350f), new Vector3(200f, 220f, 0f), 5f);
        theHost.DeployEnemy(67, new Vector2(-200f, 300f), new Vector3(-200f, 200f, 0f), 0f);
        theHost.DeployEnemy(67, new Vector2(200f, 300f), new Vector3(200f, 200f, 0f), 5f);
        yield return null;
        theHost.DeployEnemy(94, new Vector2(0f, 500f), new Vector3(0f, 750f, 300f), 0f);
        theHost.DeployEnemy(94, new Vector2(0f, 350f), new Vector3(0f, 400f, 200f), 0f);
        theHost.DeployEnemy(94, new Vector2(100f, 300f), new Vector3(50f, 10f, 50f), 0f);
        yield return null;
        theHost.DeployEnemy(63, new Vector2(0f, 280f), new Vector3(0f, 280f, 0f), 0f);
        yield return null;
        // RandomOnUnitCircle() * 10000 gives a point at distance 10000 in a random whole-degree
        // direction from the origin.
        theHost.DeployEnemy(99, RandomOnUnitCircle() * 10000, new Vector3(0f, 0f, 10000f), -30f);
        theHost.DeployEnemy(98, new Vector2(0f, -1100f), new Vector3(0f, -1100f, 0f), 5f);
        theHost.DeployEnemy(93, new Vector2(-50f, -1000f), new Vector3(0f, -1000f, 50f), 5f);
        // This runs only when itsLongLevel exceeds 10; Random.Range with int arguments returns
        // 4000 to 5999, so both the distance and the direction vary.
        if (10 < SortieManager.itsLongLevel)
        {
            theHost.DeployEnemy(66, RandomOnUnitCircle() * UnityEngine.Random.Range(4000, 6000), new Vector3(0f, 0f, 10000f), 0f);
        }
        // This entry is added only when TestDate reports the APRILFOOL date type.
        if (CalenderManager.TestDate(CalenderManagerDateType.APRILFOOL))
        {
            theHost.DeployEnemy(3, new Vector2(0f, -390f), new Vector3(0f, 0f, 250f), 1f);
        }
        // All three must hold: hour 2, minute 0 to 30, and Random.value below 0.3, which is
        // roughly a 30 percent chance; the random draw happens only when both time checks pass.
        if (CalenderManager.RefHour() == 2 && CalenderManager.RefMinute() <= 30 && !(UnityEngine.Random.value >= 0.3f))
        {
            theHost.DeployEnemy(87, new Vector2(0f, -360f), new Vector3(0f, 0f, 280f), 1f);
        }
    }

    /// <summary>
    /// This overrides the base "unknown" label.
    /// </summary>
    public override string GetFieldName()
    {
        return "Central Fort";
    }
}
