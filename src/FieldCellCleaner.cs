/*
 * After a random delay of 0.1 to 0.5 seconds, destroys the game object of each disabled renderer
 * under this object, along with that object's children.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FieldCellCleaner : MonoBehaviour {
	
	public virtual IEnumerator Start(){
		Renderer[]	theRenderers;
		
		yield return new WaitForSeconds (Random.Range (0.1f, 0.5f));
		theRenderers = GetComponentsInChildren<Renderer> (true);
		if (theRenderers != null && 0 < theRenderers.Length){
			foreach (Renderer theRenderer in theRenderers){
				if (!theRenderer.enabled) Destroy (theRenderer.gameObject);
			}
		}
	}
	// end of Start
	
	public virtual void Main(){}
}
// end of FieldCellCleaner
