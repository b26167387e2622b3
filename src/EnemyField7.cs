/*
 * Deploys one level's enemies as a coroutine: one enemy at (800,800), two staggered rings of 32
 * around it, a ring of 8 further out, then fixed groups in batches. The caller advances the
 * batches step by step. The final step adds optional enemies gated on level length, a calendar
 * check and a clock-and-chance check.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyField7 : EnemyFieldDefinition {
	public EnemyField7() {
	}

	public override IEnumerator StartEnemies(EnemyFieldManager theHost) {
		int theIndex;
		float thePointX1;
		float thePointY1;
		float thePointX2;
		float thePointY2;
		
		theHost.DeployEnemy(35, new Vector2(800, 800), new Vector3(800, 800, 0), 0);
		// Each yield ends one batch, and nothing further is deployed until the caller advances the
		// enumerator again.
		yield return null;
		
		for(theIndex = 0; theIndex < 32; theIndex++) {
			// 0.19635 is 2π/32, so the 32 points are spaced evenly on a radius-160 circle around
			// (800,800): index 0 gives (800, 960) and index 8 gives (960, 800).
			thePointX1 = Mathf.Sin(theIndex * 0.19635f) * 160 + 800;
			thePointY1 = Mathf.Cos(theIndex * 0.19635f) * 160 + 800;
			theHost.DeployEnemy(19, new Vector2(thePointX1, thePointY1), new Vector3(thePointX1, thePointY1, 0), 0);
			// The half-step offset 0.098175 places each radius-185 point between two inner points,
			// so index 0 lands near (818, 984).
			thePointX2 = Mathf.Sin(theIndex * 0.19635f + 0.098175f) * 185 + 800;
			thePointY2 = Mathf.Cos(theIndex * 0.19635f + 0.098175f) * 185 + 800;
			theHost.DeployEnemy(19, new Vector2(thePointX2, thePointY2), new Vector3(thePointX2, thePointY2, 0), 0);
		}
		yield return null;
		
		for(theIndex = 0; theIndex < 8; theIndex++) {
			// 0.7854 is π/4, giving eight points on a radius-250 circle centred at (800,820), with
			// index 0 at (800,1070).
			thePointX1 = Mathf.Sin(theIndex * 0.7854f) * 250 + 800;
			thePointY1 = Mathf.Cos(theIndex * 0.7854f) * 250 + 820;
			theHost.DeployEnemy(32, new Vector2(thePointX1, thePointY1), new Vector3(800, 800, 270), -1);
		}
		yield return null;
		
		theHost.DeployEnemy(47, new Vector2(800, 1400), new Vector3(800, 1350, 50), 0);
		theHost.DeployEnemy(47, new Vector2(1400, 800), new Vector3(1350, 800, 50), 0);
		theHost.DeployEnemy(47, new Vector2(580, 560), new Vector3(650, 350, 100), 0);
		theHost.DeployEnemy(47, new Vector2(520, 540), new Vector3(350, 650, 100), 0);
		theHost.DeployEnemy(47, new Vector2(490, 490), new Vector3(425, 425, 50), 0);
		yield return null;
		theHost.DeployEnemy(89, new Vector2(100, 390), new Vector3(50, 330, 50), 0);
		theHost.DeployEnemy(89, new Vector2(150, 390), new Vector3(75, 340, 50), 0);
		theHost.DeployEnemy(89, new Vector2(200, 390), new Vector3(100, 350, 50), 0);
		yield return null;
		theHost.DeployEnemy(67, new Vector2(300, 200), new Vector3(100, 0, 100), 0);
		theHost.DeployEnemy(67, new Vector2(300, 210), new Vector3(125, 0, 100), 3);
		theHost.DeployEnemy(67, new Vector2(300, 220), new Vector3(150, 0, 100), 6);
		theHost.DeployEnemy(67, new Vector2(300, 230), new Vector3(175, 0, 100), 9);
		yield return null;
		theHost.DeployEnemy(94, new Vector2(550, 200), new Vector3(400, 400, 100), 0);
		theHost.DeployEnemy(94, new Vector2(50, 300), new Vector3(150, 150, 100), 0);
		yield return null;
		theHost.DeployEnemy(63, new Vector2(200, 200), new Vector3(200, 200, 0), 0);
		yield return null;
		theHost.DeployEnemy(99, RandomOnUnitCircle() * 10000, new Vector3(0, 0, 10000), -30);
		theHost.DeployEnemy(98, new Vector2(-770, -770), new Vector3(-770, -770, 0), 5);
		theHost.DeployEnemy(93, new Vector2(-750, -700), new Vector3(-700, -700, 50), 5);
		// This enemy is added only when itsLongLevel exceeds 10, and the integer Random.Range
		// excludes 4100, so the scale runs from 2100 to 4099.
		if(10<SortieManager.itsLongLevel) theHost.DeployEnemy(66, RandomOnUnitCircle() * Random.Range(2100, 4100), new Vector3(0, 0, 10000), 0);
		if(CalenderManager.TestDate(CalenderManagerDateType.APRILFOOL)) theHost.DeployEnemy(3, new Vector2(0, -390), new Vector3(0, 0, 250), 1);
		// This enemy needs the hour to be 2 and the minute to be at most 30, and then it passes
		// about 30% of the time.
		if(CalenderManager.RefHour() == 2 && CalenderManager.RefMinute() <= 30 && Random.value < 0.3f) theHost.DeployEnemy(87, new Vector2(0, -360), new Vector3(0, 0, 280), 1);
	}
	
	public override string GetFieldName() {
		return "Obstinate Troop";
	}
}
