/*
 * Draws an 800x600 help picture on top of the GUI while Help is held and Void is not, through a
 * GUI matrix that ChangeGuiMatrix can replace at runtime.
 */
using UnityEngine;

[System.Serializable]
public class ConsoleHelpOverlay : MonoBehaviour
{
	public Texture2D itsHelpPicture;

	private Matrix4x4 itsGuiMatrix;

	public virtual void Start ()
	{
		itsGuiMatrix	= ScreenManager.GetGuiMatrix(Vector2.zero, 1.0f, 0.0f);
	}
	
	public virtual void OnGUI ()
	{
		GUI.depth	= 0;
		GUI.matrix	= itsGuiMatrix;
		if(Input.GetButton("Help") && !Input.GetButton("Void"))	GUI.DrawTexture(new Rect(0, 0, 800, 600), itsHelpPicture);
	}
	
	public virtual void ChangeGuiMatrix (Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix	= theGuiMatrix;
	}
}
