/*
 * Runs the battle scene's console panel through four phases: 0 slides the panel in, 1 is active, 2
 * returns home and 3 shows the loading screen. Start records the scene in the preferences, lets
 * Update slide the panel in, fades the scene in and then enters phase 1, showing control help for
 * ten seconds in meddler mode. ReturnToHome fades out, slides the panel back, updates a preference
 * entry and loads HomeBase. Other components call RefConsoleActive to draw only during phase 1.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class BattleFieldManager : MonoBehaviour
{
	public EnemyFieldManager itsEnemyFieldManager;
	public GameObject itsFaderPlane;
	public Texture2D itsConsolePicture;
	public Texture2D itsBlackPicture;
	public AudioClip itsOpenSoundClip;
	public float itsOpenSoundVolume;
	public GUIStyle itsEntrynameStyle;
	public GUIStyle itsHelpStyle;
	public GUIStyle itsLoadingStyle;

	private FaderPlaneController itsFaderController;

	private int itsPhase;
	private float itsConsolePosition;
	private float itsConsoleSpeed;
	private String itsEntryname;
	private String itsFieldName;
	private bool isHelpEnable;
	private Matrix4x4 itsGuiMatrix;

	public void Awake()
	{
		itsPhase = 0;
		itsConsolePosition = 0f;
		itsConsoleSpeed = 0f;

		isHelpEnable = false;
	}

	public IEnumerator Start()
	{
		UserPrefsManager.SetIntEntry("Scene", 2);
		UserPrefsManager.SaveEntries();

		itsEntryname = UserPrefsManager.GetStringEntry("EntryName", "?");
		itsFieldName = itsEnemyFieldManager.RefFieldName();
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);

		yield return new WaitForSeconds(0.1f);
		// At 2 units per second, Update carries the position from 0 to its clamp at 1 in about
		// half a second.
		itsConsoleSpeed = 2f;

		while (itsConsolePosition < 1f)
		{
			yield return new WaitForSeconds(0.1f);
		}

		GetComponent<AudioSource>().PlayOneShot(itsOpenSoundClip, itsOpenSoundVolume);
		itsFaderController = itsFaderPlane.GetComponent<FaderPlaneController>();
		itsFaderController.FadeIn();

		while (itsFaderController.GetPhase() != 2)
		{
			yield return new WaitForSeconds(0.1f);
		}

		itsPhase = 1;

		if (PlayerSettingManager.isMeddlerMode)
		{
			isHelpEnable = true;
			yield return new WaitForSeconds(10);
			isHelpEnable = false;
		}
	}

	public void Update()
	{
		// The panel position moves only outside phase 1, clamped to the range 0–1 in the direction
		// of the speed's sign.
		if (itsPhase != 1)
		{
			if (itsConsoleSpeed < 0)
			{
				itsConsolePosition = Mathf.Max(itsConsolePosition + itsConsoleSpeed * Time.deltaTime, 0f);
			}
			else
			{
				itsConsolePosition = Mathf.Min(itsConsolePosition + itsConsoleSpeed * Time.deltaTime, 1f);
			}
		}
	}

	public void OnGUI()
	{
		useGUILayout = false;
		GUI.depth = 9;
		GUI.matrix = itsGuiMatrix;

		if (itsPhase == 1)
		{
			GUI.DrawTexture(new Rect(600, 0, 200, 600), itsConsolePicture);
			GUI.Label(new Rect(610, 574, 180, 18), itsFieldName, itsEntrynameStyle);

			// These control-help lines appear only during the first ten seconds of phase 1 in
			// meddler mode.
			if (isHelpEnable)
			{
				GUI.Label(new Rect(80, 450, 440, 20), "上矢印キーで加速、下矢印キーで減速します。", itsHelpStyle);
				GUI.Label(new Rect(80, 471, 440, 20), "左右の矢印キーで旋回します。", itsHelpStyle);
				GUI.Label(new Rect(80, 492, 440, 20), "数字キーで装備を選択し、空白キーで操作します。", itsHelpStyle);
				GUI.Label(new Rect(80, 513, 440, 20), "[esc]キーで基地に戻ります。", itsHelpStyle);
				GUI.Label(new Rect(80, 534, 440, 20), "[Ｈ]キーで右側のパネルの説明を表示します。", itsHelpStyle);
			}
		}
		else if (itsPhase == 3)
		{
			GUI.DrawTexture(new Rect(600, 0, 200, 600), itsBlackPicture);
			GUI.Label(new Rect(5, 5, 100, 20), "> Loading Scene.", itsLoadingStyle);
		}
		else
		{
			GUI.BeginGroup(new Rect(600, 0, 200, 600), String.Empty);
			GUI.DrawTexture(new Rect(0, 0, 200, 600), itsBlackPicture);
			// The x offset 200 - 200 * position puts the picture just outside the group at 0,
			// fully in view at 1, and at 100 for a position of 0.5.
			GUI.DrawTexture(new Rect(Mathf.FloorToInt(200 - 200 * itsConsolePosition), 0, 200, 600), itsConsolePicture);
			GUI.EndGroup();
		}
	}

	public void ReturnToHome(bool theStatus)
	{
		// Calls outside phase 1 are ignored, so the return sequence starts at most once.
		if (itsPhase == 1)
		{
			itsPhase = 2;
			StartCoroutine(ReturnSequence(theStatus));
		}
	}

	private IEnumerator ReturnSequence(bool theStatus)
	{
		// A true status waits 0.5 s before the fade-out, and a false status waits 5 s.
		yield return new WaitForSeconds(theStatus ? 0.5f : 5f);
		itsFaderController.FadeOut();

		while (itsFaderController.GetPhase() != 0)
		{
			yield return new WaitForSeconds(0.1f);
		}

		// The negative speed makes Update slide the panel back out toward 0.
		itsConsoleSpeed = -2f;

		while (0 < itsConsolePosition)
		{
			yield return new WaitForSeconds(0.1f);
		}

		itsPhase = 3;

		// Yielding one frame lets OnGUI draw the phase 3 loading screen before the scene load
		// begins.
		yield return null;

		// Only the stored value "2" is changed, to "3" or "4" depending on the status; any other
		// value is left as it is.
		if (UserPrefsManager.GetStringEntry("00C00", "0") == "2")
		{
			UserPrefsManager.SetStringEntry("00C00", theStatus ? "3" : "4");
		}

		SceneManager.LoadScene("HomeBase");
	}

	public bool RefConsoleActive()
	{
		return itsPhase == 1;
	}

	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
}
