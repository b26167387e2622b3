/*
 * Shows a 0 to 100 value on a flat quad by rotating its texture coordinates, and prints the number
 * at the object's screen position while active. Awake builds a 10 by 10 quad in the XZ plane on
 * the MeshFilter's mesh and fills the UVs once; SetValue clamps the value and rotates the UVs
 * again. SetDisplayActive toggles the renderer and the label together.
 */
using UnityEngine;

[System.Serializable]
public class SoundVolumeDisplayController : MonoBehaviour {

	public GUIStyle itsDisplayStyle;

	private int itsValue;

	private Mesh itsMesh;

	private Vector2[] itsUVs;

	private bool isDisplayActive;

	private Vector2 itsUvCenter;

	public virtual void Awake() {
		itsValue = 0;
		isDisplayActive = false;
		itsUvCenter = new Vector2(0.5f, 0.5f);
		Vector3[] theVertices = new Vector3[4];
		theVertices[0] = new Vector3(5, 0, -5);
		theVertices[1] = new Vector3(-5, 0, -5);
		theVertices[2] = new Vector3(5, 0, 5);
		theVertices[3] = new Vector3(-5, 0, 5);
		int[] theTriangles = new int[6];
		// Two triangles (0,1,2) and (1,3,2) cover the four corners.
		theTriangles[0] = 0;
		theTriangles[1] = 1;
		theTriangles[2] = 2;
		theTriangles[3] = 1;
		theTriangles[4] = 3;
		theTriangles[5] = 2;
		Vector4[] theTangents = new Vector4[4];
		theTangents[0] = new Vector4(-1, 0, 0, -1);
		theTangents[1] = new Vector4(-1, 0, 0, -1);
		theTangents[2] = new Vector4(-1, 0, 0, -1);
		theTangents[3] = new Vector4(-1, 0, 0, -1);
		
		// The UV array must exist before SetupUV, which writes into it.
		itsMesh = GetComponent<MeshFilter>().mesh;
		itsMesh.Clear();
		itsMesh.vertices = theVertices;
		itsMesh.triangles = theTriangles;
		itsMesh.RecalculateBounds();
		itsMesh.RecalculateNormals();
		itsMesh.tangents = theTangents;
		itsUVs = new Vector2[4];
		SetupUV();
	}
	
	public virtual void OnGUI() {
		if (isDisplayActive) {
			Vector2 theScreenPosition = Camera.main.WorldToScreenPoint(transform.position);
			// GUI y runs down from the top while screen points run up, hence the flip; the label
			// is centred on a 100 by 20 box.
			GUI.Label(new Rect(theScreenPosition.x - 50, Screen.height - theScreenPosition.y - 15, 100, 20), itsValue.ToString("D"), itsDisplayStyle);
		}
	}
	
	public virtual void SetDisplayActive(bool theValue) {
		// The renderer is touched only when the state actually changes.
		if (theValue) {
			if (!isDisplayActive) {
				isDisplayActive = true;
				GetComponent<Renderer>().enabled = true;
			}
		} else {
			if (isDisplayActive) {
				isDisplayActive = false;
				GetComponent<Renderer>().enabled = false;
			}
		}
	}

	public virtual void SetValue(int theValue) {
		itsValue = Mathf.Clamp(theValue, 0, 100);
		SetupUV();
	}
	
	private void SetupUV() {
		// The angle is 1.79 degrees per unit, so 100 turns the texture 179 degrees around its
		// centre.
		float theRadian = itsValue * 1.79f * Mathf.PI / 180;
		// 0.352 is the half-extent of the sampled square in UV space.
		Vector2 theVectorX = new Vector2(0.352f * Mathf.Cos(theRadian), 0.352f * Mathf.Sin(theRadian));
		Vector2 theVectorY = new Vector2(-0.352f * Mathf.Sin(theRadian), 0.352f * Mathf.Cos(theRadian));
		itsUVs[0] = itsUvCenter - theVectorX + theVectorY;
		itsUVs[1] = itsUvCenter + theVectorX + theVectorY;
		itsUVs[2] = itsUvCenter - theVectorX - theVectorY;
		itsUVs[3] = itsUvCenter + theVectorX - theVectorY;
		itsMesh.uv = itsUVs;
	}
	
}
