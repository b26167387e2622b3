/*
 * Deploys the enemies of one field around a centre at (900, 900) as a coroutine: a centre enemy,
 * three groups of rings, hand-placed pairs, then random and conditional extras. Each ring point is
 * the centre plus (sin a, cos a) times a radius. Each yield return null ends one group, so the
 * next group is deployed only when the caller resumes the enumerator.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyField3 : EnemyFieldDefinition
{
	/*
	========================================
	Constructor
	========================================
	*/
	
	public EnemyField3()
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
		
		theHost.DeployEnemy(35, new Vector2(900, 900), new Vector3(900, 900, 0), 0);
		
		yield return null;
		
		for (theIndex = 0; theIndex < 16; theIndex++)
		{
			// 0.3927 is about pi/8, so 16 steps go round the whole circle; for theIndex 4 the
			// angle is about 1.5708, giving (1050, 900) on this ring and (1110, 900) on the outer
			// one.
			thePointX = Mathf.Sin(theIndex * 0.3927f) * 150 + 900;
			thePointY = Mathf.Cos(theIndex * 0.3927f) * 150 + 900;
			
			theHost.DeployEnemy(29, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0), 0);
			
			thePointX = Mathf.Sin(theIndex * 0.3927f) * 210 + 900;
			thePointY = Mathf.Cos(theIndex * 0.3927f) * 210 + 900;
			
			theHost.DeployEnemy(29, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0), 0);
		}
		
		yield return null;
		
		for (theIndex = 0; theIndex < 8; theIndex++)
		{
			// 0.7854 is about pi/4, so these 8 points sit 45 degrees apart at radius 400.
			thePointX = Mathf.Sin(theIndex * 0.7854f) * 400 + 900;
			thePointY = Mathf.Cos(theIndex * 0.7854f) * 400 + 900;
			
			theHost.DeployEnemy(95, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 50), 0);
		}
		
		yield return null;
		
		for (theIndex = 0; theIndex < 16; theIndex += 2)
		{
			// theIndex steps by 2 and this ring uses the odd multiple theIndex + 1, so its points
			// fall halfway between the even-angle points below; for theIndex 0 this gives about
			// (1149, 1500), while the next two calls land at (900, 1600) and (900, 1670).
			thePointX = Mathf.Sin((theIndex + 1) * 0.3927f) * 650 + 900;
			thePointY = Mathf.Cos((theIndex + 1) * 0.3927f) * 650 + 900;
			
			theHost.DeployEnemy(53, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 50), 0);
			
			thePointX = Mathf.Sin(theIndex * 0.3927f) * 700 + 900;
			thePointY = Mathf.Cos(theIndex * 0.3927f) * 700 + 900;
			
			theHost.DeployEnemy(60, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 0), 0);
			
			thePointX = Mathf.Sin(theIndex * 0.3927f) * 770 + 900;
			thePointY = Mathf.Cos(theIndex * 0.3927f) * 770 + 900;
		
			theHost.DeployEnemy(46, new Vector2(thePointX, thePointY), new Vector3(thePointX, thePointY, 50), 0);
		}
		
		yield return null;
		
		theHost.DeployEnemy(53, new Vector2(200, 350), new Vector3(50, 220, 100), 0);
		theHost.DeployEnemy(53, new Vector2(350, 200), new Vector3(280, 50, 100), 0);
		
		yield return null;
		
		// The positions in this pair are mirror images with x and y swapped, while their last
		// arguments differ.
		theHost.DeployEnemy(46, new Vector2(290, 270), new Vector3(200, 10, 100), 7);
		theHost.DeployEnemy(46, new Vector2(270, 290), new Vector3(10, 200, 100), 3);
		theHost.DeployEnemy(33, new Vector2(300, 210), new Vector3(250, 0, 100), 0);
		
		yield return null;
		
		theHost.DeployEnemy(63, new Vector2(200, 200), new Vector3(200, 200, 0), 0);
		
		yield return null;
		
		// The direction comes from RandomOnUnitCircle scaled by 10000, so this placement changes
		// from run to run.
		theHost.DeployEnemy(99, (RandomOnUnitCircle() * 10000), new Vector3(0, 0, 10000), -30);
		
		// Requires itsLongLevel of 11 or more; Random.Range with int bounds excludes the upper
		// one, so the distance runs from 2500 to 4499.
		if (10 < SortieManager.itsLongLevel)
			theHost.DeployEnemy(66, (RandomOnUnitCircle() * Random.Range(2500, 4500)), new Vector3(0, 0, 10000), 0);
		
		if (CalenderManager.TestDate(CalenderManagerDateType.SEVENSTARS))
			theHost.DeployEnemy(7, new Vector2(-350, 150), new Vector3(-200, 200, 50), 0);
		
		if (CalenderManager.TestDate(CalenderManagerDateType.APRILFOOL))
			theHost.DeployEnemy(3, new Vector2(0, -390), new Vector3(0, 0, 250), 1);
		
		// Passes only during minutes 0 to 30 of hour 2, and even then only when Random.value is
		// below 0.3.
		if (CalenderManager.RefHour() == 2 && CalenderManager.RefMinute() <= 30 && !(Random.value >= 0.3f))
			theHost.DeployEnemy(87, new Vector2(0, -360), new Vector3(0, 0, 280), 1);
	}
	
	public override string GetFieldName() { return "Frenzy Swarm"; }
}
