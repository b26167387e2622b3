using UnityEngine;

/// <summary>
/// Shows the itsUvRect part of the texture on a unit plane (a quad), and SetUV moves that window,
/// e.g. to step through the frames of a sprite sheet or to slide a door.
/// </summary>
[System.Serializable]
public class UnitPlaneUtil : MonoBehaviour {

	public Rect itsUvRect = new Rect (0, 0, 1, 1);	// 表示するUV矩形

	private Mesh itsMesh;
	private Vector2[] itsBaseUVs;
	private Vector2[] itsUVs;
	private bool isUvSet;

	public virtual void Awake(){
		MeshFilter	theMeshFilter;

		theMeshFilter = GetComponent<MeshFilter> ();
		itsMesh = theMeshFilter.mesh;
		// With no vertices of its own the plane is built as a unit quad facing -z. The corners run
		// lower-left, lower-right, upper-left, upper-right, with UVs from (0, 0) to (1, 1).
		if (!itsMesh || itsMesh.vertices.Length == 0){
			itsMesh = new Mesh ();
			itsMesh.vertices = new Vector3[] { new Vector3 (-0.5f, -0.5f, 0), new Vector3 (0.5f, -0.5f, 0), new Vector3 (-0.5f, 0.5f, 0), new Vector3 (0.5f, 0.5f, 0) };
			itsMesh.triangles = new int[] { 0, 2, 3, 0, 3, 1 };
			itsMesh.uv = new Vector2[] { new Vector2 (0, 0), new Vector2 (1, 0), new Vector2 (0, 1), new Vector2 (1, 1) };
			itsMesh.RecalculateBounds ();
			itsMesh.RecalculateNormals ();
			theMeshFilter.mesh = itsMesh;
		}
		itsBaseUVs = itsMesh.uv;
		itsUVs = new Vector2[itsBaseUVs.Length];
		itsBaseUVs.CopyTo (itsUVs, 0);
		isUvSet = false;
	}
	// end of Awake

	public virtual void Start(){
		// A rect written before this Start (UvIndexSetting) is shown here, but a SetUV that another
		// Start already made is kept.
		if (!isUvSet) SetUV (itsUvRect, 0);
	}
	// end of Start

	public virtual void SetUV(Rect theUvRect, int theIndex){
		int		theVertex;

		// Quad theIndex owns vertices 4 × theIndex to 4 × theIndex + 3. Each corner keeps its place
		// in the rect, so the corner with UV (0, 0) shows the rect's lower-left corner.
		for (theVertex=theIndex*4; theVertex<theIndex*4+4; theVertex++){
			itsUVs[theVertex] = new Vector2 (theUvRect.x + itsBaseUVs[theVertex].x * theUvRect.width, theUvRect.y + itsBaseUVs[theVertex].y * theUvRect.height);
		}
		itsMesh.uv = itsUVs;
		isUvSet = true;
	}
	// end of SetUV

}
// end of UnitPlaneUtil
