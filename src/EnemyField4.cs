/*
 * Deploys the enemies of one field as a coroutine around a centre at (-800, 800): a centre enemy,
 * three rings, two rows of three, two groups placed in mirrored pairs, and finally random and
 * conditional extras. Each yield return null ends one group, so the next group is deployed only
 * when the caller resumes the enumerator.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyField4 : EnemyFieldDefinition
{
	/*
	========================================
	Constructor
	========================================
	*/
	
	public EnemyField4()
	{
	}
	
	
	/*
	========================================
	Public function (Public / From Super Class)
	========================================
	*/
	
	public override IEnumerator StartEnemies(EnemyFieldManager theHost)
	{
		int theIndex;
		float thePointX;
		float thePointY;
		
		theHost.DeployEnemy(35, new Vector2(-800, 800), new Vector3(-800, 800, 0), 0);
		
		yield return null;
		
		for (theIndex = 0; theIndex < 16; theIndex++)
		{
			// The angle steps by about pi/8; at theIndex 8 it is near pi, which gives (-800, 700)
			// on this ring and (-800, 650) on the second.
			thePointX = Mathf.Sin(theIndex * 0.3927f) * 100 - 800;
			thePointY = Mathf.Cos(theIndex * 0.3927f) * 100 + 800;
			
			theHost.DeployEnemy(14, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0), 0);
			
			thePointX = Mathf.Sin(theIndex * 0.3927f) * 150 - 800;
			thePointY = Mathf.Cos(theIndex * 0.3927f) * 150 + 800;
			
			theHost.DeployEnemy(14, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0), 0);
		}
		
		yield return null;
		
		for (theIndex = 0; theIndex < 32; theIndex++)
		{
			// 0.19635 is about pi/16, so 32 points close the circle at radius 250; theIndex 8
			// gives (-550, 800).
			thePointX = Mathf.Sin(theIndex * 0.19635f) * 250 - 800;
			thePointY = Mathf.Cos(theIndex * 0.19635f) * 250 + 800;
			
			theHost.DeployEnemy(14, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0), 0);
		}
		
		yield return null;
		
		// Two rows of three, one along x = -450 and one along y = 450, each spaced 100 apart.
		theHost.DeployEnemy(1, new Vector2(-450, 0), new Vector3(-400, 200, 50), 0);
		theHost.DeployEnemy(1, new Vector2(-450, 100), new Vector3(-400, 250, 50), 0);
		theHost.DeployEnemy(1, new Vector2(-450, 200), new Vector3(-400, 300, 50), 0);
		
		theHost.DeployEnemy(1, new Vector2(0, 450), new Vector3(-200, 400, 50), 0);
		theHost.DeployEnemy(1, new Vector2(100, 450), new Vector3(-250, 400, 50), 0);
		theHost.DeployEnemy(1, new Vector2(200, 450), new Vector3(-300, 400, 50), 0);
		
		yield return null;
		
		// The positions come in pairs mirrored across the line y = -x, where (x, y) maps to (-y,
		// -x); for example, (-700, 1400) pairs with (-1400, 700).
		theHost.DeployEnemy(40, new Vector2(-700, 1400), new Vector3(-800, 1400, 100), 0);
		theHost.DeployEnemy(40, new Vector2(-1400, 700), new Vector3(-1400, 800, 100), 0);
		theHost.DeployEnemy(40, new Vector2(-900, 400), new Vector3(-800, 300, 100), 0);
		theHost.DeployEnemy(40, new Vector2(-700, 400), new Vector3(-600, 300, 100), 0);
		theHost.DeployEnemy(40, new Vector2(-400, 900), new Vector3(-300, 800, 100), 0);
		theHost.DeployEnemy(40, new Vector2(-400, 700), new Vector3(-300, 600, 100), 0);
		theHost.DeployEnemy(40, new Vector2(-290, 310), new Vector3(-50, 350, 50), 0);
		theHost.DeployEnemy(40, new Vector2(-310, 290), new Vector3(-350, 50, 50), 0);
		
		yield return null;
		
		// Both vectors are mirrored across y = -x as in the group above, but the last argument is
		// not: the final pair passes 3.5f and 0.
		theHost.DeployEnemy(58, new Vector2(-800, 300), new Vector3(-800, 300, 50), 0);
		theHost.DeployEnemy(58, new Vector2(-300, 800), new Vector3(-300, 800, 50), 0);
		theHost.DeployEnemy(58, new Vector2(-500, 100), new Vector3(-500, 100, 50), 0);
		theHost.DeployEnemy(58, new Vector2(-100, 500), new Vector3(-100, 500, 50), 0);
		theHost.DeployEnemy(58, new Vector2(-200, 300), new Vector3(-100, 300, 50), 5);
		theHost.DeployEnemy(58, new Vector2(-300, 200), new Vector3(-300, 100, 50), 5);
		theHost.DeployEnemy(58, new Vector2(-200, 250), new Vector3(0, 250, 50), 3.5f);
		theHost.DeployEnemy(58, new Vector2(-250, 200), new Vector3(-250, 0, 50), 0);
		
		yield return null;
		
		theHost.DeployEnemy(63, new Vector2(-200, 200), new Vector3(-200, 200, 0), 0);
		
		yield return null;
		
		// A random direction scaled by 10000, so this placement differs on each run.
		theHost.DeployEnemy(99, (RandomOnUnitCircle() * 10000), new Vector3(0, 0, 10000), -30);
		
		// Requires itsLongLevel above 10; the int overload of Random.Range gives a distance from
		// 2200 to 4199.
		if (10 < SortieManager.itsLongLevel)
			theHost.DeployEnemy(66, (RandomOnUnitCircle() * Random.Range(2200, 4200)), new Vector3(0, 0, 10000), 0);
		
		if (CalenderManager.TestDate(CalenderManagerDateType.APRILFOOL))
			theHost.DeployEnemy(3, new Vector2(0, -390), new Vector3(0, 0, 250), 1);
		
		// Passes only between 2:00 and 2:30, and then only when Random.value is below 0.3.
		if (CalenderManager.RefHour() == 2 && CalenderManager.RefMinute() <= 30 && !(Random.value >= 0.3f))
			theHost.DeployEnemy(87, new Vector2(0, -360), new Vector3(0, 0, 280), 1);
	}
	
	public override string GetFieldName() { return "Rushers Front"; }
}
