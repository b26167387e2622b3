using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Builds scene objects in code the way the editor leaves them: a root starts inactive, gets its
/// components, children and fields, and goes live only in Activate, so every Awake sees its
/// fields set. Pictures, sounds and texts are placeholders and plain text files from Data/.
/// </summary>
public static class SceneBuilder {

	//----オブジェクト生成--------

	// A root comes out inactive; a child stays active under its root and wakes with it.
	public static GameObject MakeObject(string theName, Transform theParent) {
		GameObject theObject = new GameObject(theName);
		if (theParent == null)
			theObject.SetActive(false);
		else
			theObject.transform.parent = theParent;
		return theObject;
	}

	public static GameObject MakeObject(string theName, Transform theParent, Vector3 thePosition) {
		GameObject theObject = MakeObject(theName, theParent);
		theObject.transform.localPosition = thePosition;
		return theObject;
	}

	public static void Activate(params GameObject[] theObjects) {
		foreach (GameObject theObject in theObjects)
			theObject.SetActive(true);
	}

	//----素材生成--------

	public static Texture2D MakePicture(string theName, int theWidth, int theHeight) {
		Texture2D thePicture = new Texture2D(theWidth, theHeight);
		thePicture.name = theName;
		return thePicture;
	}

	public static AudioClip MakeSound(string theName, float theSeconds) {
		return AudioClip.Create(theName, Mathf.Max(1, Mathf.RoundToInt(theSeconds * 44100)), 1, 44100, false);
	}

	public static GUIStyle MakeStyle(string theName) {
		GUIStyle theStyle = new GUIStyle();
		theStyle.name = theName;
		return theStyle;
	}

	public static Material MakeMaterial(string theName) {
		Material theMaterial = new Material();
		theMaterial.name = theName;
		return theMaterial;
	}

	//----テキスト読み込み--------

	public static string DataPath(string theName) {
		return Path.Combine(System.AppContext.BaseDirectory, "Data", theName);
	}

	public static TextAsset LoadText(string theName) {
		TextAsset theText = new TextAsset(File.ReadAllText(DataPath(theName)));
		theText.name = Path.GetFileNameWithoutExtension(theName);
		return theText;
	}

	// Numbered files theName1.txt, theName2.txt ... up to the first that is missing.
	public static TextAsset[] LoadTexts(string theName) {
		List<TextAsset> theTexts = new List<TextAsset>();
		for (int n = 1; File.Exists(DataPath(theName + n + ".txt")); n++)
			theTexts.Add(LoadText(theName + n + ".txt"));
		return theTexts.ToArray();
	}

	//----画面--------

	// The letterbox camera: cleared to black, shown only while the window's aspect differs. It
	// also carries the screenshot taker.
	public static GameObject MakeScreenCamera() {
		GameObject theObject = MakeObject("ScreenCamera", null);
		Camera theCamera = theObject.AddComponent<Camera>();
		theCamera.depth = -10;
		ScreenManager theScreenManager = theObject.AddComponent<ScreenManager>();
		theScreenManager.itsStandardWidth = 800;
		theScreenManager.itsStandardHeight = 600;
		theObject.AddComponent<ScreenCapture>();
		return theObject;
	}

	public static GameObject MakeMainCamera(Transform theParent, Rect theRect) {
		GameObject theObject = MakeObject("MainCamera", theParent);
		theObject.tag = "MainCamera";
		Camera theCamera = theObject.AddComponent<Camera>();
		theCamera.rect = theRect;
		theObject.AddComponent<AudioListener>();
		theObject.AddComponent<ScreenManagerCamera>();
		return theObject;
	}

	// A black plane just in front of the camera, faded by FaderPlaneController.
	public static GameObject MakeFaderPlane(Transform theCamera) {
		GameObject theObject = MakeObject("FaderPlane", theCamera, new Vector3(0, 0, 0.5f));
		theObject.AddComponent<MeshFilter>();
		MeshRenderer theRenderer = theObject.AddComponent<MeshRenderer>();
		theRenderer.sharedMaterial = MakeMaterial("FaderMaterial");
		theRenderer.sharedMaterial.color = new Color(0, 0, 0, 1);
		FaderPlaneController theFader = theObject.AddComponent<FaderPlaneController>();
		theFader.itsFadeSpeed = 2;
		return theObject;
	}

}
