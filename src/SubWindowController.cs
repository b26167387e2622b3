/*
 * Animates a sub-window camera viewport between a small point and a large square. Phases run 0
 * closed, 1 opening, 2 open, 3 closing, 4 disabling the camera and returning to 0. The zoom rate
 * moves by Time.deltaTime, so each transition takes about one second, and the light is on only
 * while fully open.
 */
using UnityEngine;

[System.Serializable]
public class SubWindowController : MonoBehaviour {

	private Camera itsCamera;

	private ScreenManagerCamera itsScreenManagerCamera;

	private Light itsLight;

	private int itsPhase;

	private float itsZoomRate;

	public virtual void Awake() {
		itsPhase = 0;
		itsZoomRate = 0;
	}
	
	public virtual void Start() {
		// Needs children named "SubWindowCamera" and "SubWindowLight"; OpenWindow and CloseWindow
		// rely on these, so they must be called after Start.
		itsCamera = transform.Find("SubWindowCamera").GetComponent<Camera>();
		itsScreenManagerCamera = itsCamera.GetComponent<ScreenManagerCamera>();
		itsLight = transform.Find("SubWindowLight").GetComponent<Light>();
	}
	
	public virtual void Update() {
		switch (itsPhase) {
		case 1:
			itsZoomRate += Time.deltaTime;
			if (1 < itsZoomRate) {
				itsZoomRate = 1;
				itsPhase = 2;
				itsLight.enabled = true;
			}
			SetCameraRect();
			break;
		case 3:
			itsZoomRate -= Time.deltaTime;
			if (itsZoomRate < 0) {
				itsZoomRate = 0;
				itsPhase = 4;
			}
			SetCameraRect();
			break;
		case 4:
			itsCamera.enabled = false;
			itsPhase = 0;
			break;
		}
	}
	
	private void SetCameraRect() {
		// At rate 0 the rect is (0.37, 0.651, 0.01, 0.01); at 1 it is (0.04, 0.29, 0.67, 0.67).
		// Width is reused as height.
		float theRectX = Mathf.Lerp(0.37f, 0.04f, itsZoomRate);
		float theRectY = Mathf.Lerp(0.651f, 0.29f, itsZoomRate);
		float theRectW = Mathf.Lerp(0.01f, 0.67f, itsZoomRate);
		itsScreenManagerCamera.ChangeRect(new Rect(theRectX, theRectY, theRectW, theRectW));
	}
	
	public virtual void OpenWindow() {
		// Opening is ignored unless fully closed, and closing unless fully open.
		if (itsPhase == 0) {
			itsPhase = 1;
			itsZoomRate = 0;
			itsCamera.enabled = true;
		}
	}
	
	public virtual void CloseWindow() {
		if (itsPhase == 2) {
			itsPhase = 3;
			itsZoomRate = 1;
			itsLight.enabled = false;
		}
	}
	
	public virtual bool OpenTest() {
		return itsPhase == 2;
	}

	public virtual bool CloseTest() {
		return itsPhase == 0;
	}

	public virtual float RefZoomRate() {
		return itsZoomRate;
	}

}
