/*
 * Lays out this field's enemies as a coroutine run by an EnemyFieldManager. It places an enemy
 * ring and an obstacle grid at once. Only when SortieManager.itsLongLevel exceeds 10 does it go on
 * to a later stage, which waits on tag searches and on the player's distance before deploying a
 * large layout centred on (0, -1000).
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyField0 : EnemyFieldDefinition
{
	public override IEnumerator StartEnemies (EnemyFieldManager theHost)
	{
		float theX								= 0.0f;
		float theY								= 0.0f;
		for(int theIndex = 0; theIndex < 18; theIndex++){
			// Places 18 points 20 degrees apart on a circle of radius 320, each jittered by -5 to
			// 4, since the integer Random.Range excludes its upper bound.
			theX								= Mathf.Sin((theIndex * 20) * Mathf.Deg2Rad) * 320;
			theY								= Mathf.Cos((theIndex * 20) * Mathf.Deg2Rad) * 320;
			theHost.DeployEnemy(0, new Vector2(theX + Random.Range(-5, 5), theY + Random.Range(-5, 5)), new Vector3(theX, theY, 10), 0);
		}
		
		for(int theRow = 0; theRow < 4; theRow++){
			// Builds a 4x4 obstacle grid with rows and columns at -150, -50, 50 and 150.
			theY								= theRow * 100 - 150;
			for(int theColumn = 0; theColumn < 4; theColumn++){
				theX							= theColumn * 100 - 150;
				theHost.DeployObstacle(0, new Vector2(theX, theY), 0);
			}
		}
		theHost.DeployObstacle(3, new Vector2(0, 1000), -15);
		
		if(10 < SortieManager.itsLongLevel){
			yield return new WaitForSeconds(30);
			while(GameObject.FindWithTag("EnemyBody")){
				yield return new WaitForSeconds(1);
			}
			// Waits until fewer than two obstacles remain, then destroys the last one if any is
			// left.
			while(true){
				GameObject[] theTargets		= GameObject.FindGameObjectsWithTag("ObstacleBody");
				if(theTargets == null){
					break;
				}
				if(theTargets.Length < 2){
					if(0 < theTargets.Length)	Destroy(theTargets[0]);
					break;
				}
				yield return new WaitForSeconds(1);
			}
			Transform thePlayer					= GameObject.FindWithTag("Player").transform;
			// Continues only once the player is at least 45 units from the origin.
			while(thePlayer.position.magnitude < 45){
				yield return new WaitForSeconds(0.5f);
			}
			theHost.DeployObstacle(4, new Vector2(0, 0), -1);
			yield return new WaitForSeconds(2);
			// Waits until the obstacle just deployed and any others are gone.
			while(GameObject.FindWithTag("ObstacleBody")){
				yield return new WaitForSeconds(0.5f);
			}
			yield return new WaitForSeconds(0.5f);

			theHost.DeployEnemy(74, new Vector2(0, -1000), new Vector3(0, -1000, 250), 10);
			// Places rings of 36 at radius 380 and 36 at radius 500, ten degrees apart, then 12 at
			// radius 700 offset by 15 degrees so they fall between 30-degree spokes.
			for(int theCore = 0; theCore < 36; theCore++){
				theX							= Mathf.Sin((theCore * 10) * Mathf.Deg2Rad) * 380;
				theY							= -1000 + Mathf.Cos((theCore * 10) * Mathf.Deg2Rad) * 380;
				theHost.DeployEnemy(54, new Vector2(theX, theY), new Vector3(theX, theY, 0), 0);
			}
			for(int theSide = 0; theSide < 36; theSide++){
				theX							= Mathf.Sin((theSide * 10) * Mathf.Deg2Rad) * 500;
				theY							= -1000 + Mathf.Cos((theSide * 10) * Mathf.Deg2Rad) * 500;
				theHost.DeployEnemy(15, new Vector2(theX, theY), new Vector3(theX, theY, 0), 0);
			}
			for(int theEdge = 0; theEdge < 12; theEdge++){
				theX							= Mathf.Sin((theEdge * 30 + 15) * Mathf.Deg2Rad) * 700;
				theY							= -1000 + Mathf.Cos((theEdge * 30 + 15) * Mathf.Deg2Rad) * 700;
				theHost.DeployEnemy(70, new Vector2(theX, theY), new Vector3(theX, theY, 0), 0);
			}
			// Each yield of null spreads the deployment over separate frames.
			yield return null;

			// Places 120 at radius 2100, three degrees apart, closing a full circle.
			for(int theSmall = 0; theSmall < 120; theSmall++){
				theX							= Mathf.Sin((theSmall * 3) * Mathf.Deg2Rad) * 2100;
				theY							= -1000 + Mathf.Cos((theSmall * 3) * Mathf.Deg2Rad) * 2100;
				theHost.DeployEnemy(86, new Vector2(theX, theY), new Vector3(theX, theY, 0), 10);
			}
			theHost.DeployEnemy(38, new Vector2(-1280, -2280), new Vector3(-1280, -2280, 0), 0);
			theHost.DeployEnemy(38, new Vector2(1280, -2280), new Vector3(1280, -2280, 0), 0);
			theHost.DeployEnemy(38, new Vector2(-1280, 280), new Vector3(-1280, 280, 0), 0);
			theHost.DeployEnemy(38, new Vector2(1280, 280), new Vector3(1280, 280, 0), 0);
			yield return null;

			theHost.DeployEnemy(81, new Vector2(-50, -400), new Vector3(-50, 0, 250), 0);
			theHost.DeployEnemy(81, new Vector2(50, -400), new Vector3(50, 0, 250), -1);
			theHost.DeployEnemy(21, new Vector2(0, -400), new Vector3(0, -400, 0), 0);
		}
	}


	public override string GetFieldName ()
	{
		return	"Exercise Field";
	}
}
