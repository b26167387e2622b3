/*
 * Shows a seven-row message log at the bottom of the screen, backed by a 21-slot ring buffer in
 * which itsDisplayPoint is the newest slot and itsDisplayOffset the top visible one. The Start
 * coroutine waits for the home base console to open, then shows the frame, plays a ready sound
 * and, in meddler mode, writes the introductory lines. It hides everything once the console
 * closes. Lines arrive through WriteLog, the static WriteMessage, or DialogNext pulling them from
 * an assigned DialogManager. Update scrolls new lines in one at a time and, once all are shown,
 * advances the dialog.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerLogManager : MonoBehaviour {
	public HomeBaseManager itsHomeBaseManager;
	public Texture2D itsFramePicture;
	public AudioClip itsReadySoundClip;
	public float itsReadySoundVolume;
	public GUIStyle[] itsLineStyle = new GUIStyle[5];
	[NonSerializedAttribute]
	private static PlayerLogManager itsInstanceObject;
	private string[] itsDisplayLine;
	private int[] itsDisplayType;
	private int itsDisplayOffset;
	private int itsDisplayPoint;
	private float itsScrollOffset;
	private float itsWaitTime;
	private DialogManager itsDialogManager;
	private bool isFrameActive;
	private bool isLogActive;
	private Matrix4x4 itsGuiMatrix;

	public virtual void Awake() {
		itsInstanceObject = this;
		// Only the first seven slots, the rows visible before any scrolling, get text here; the
		// rest stay null until AddLine writes them.
		itsDisplayLine = new String[21];
		itsDisplayLine[0] = "Log start.";
		itsDisplayLine[1] = string.Empty;
		itsDisplayLine[2] = string.Empty;
		itsDisplayLine[3] = string.Empty;
		itsDisplayLine[4] = string.Empty;
		itsDisplayLine[5] = string.Empty;
		itsDisplayLine[6] = string.Empty;
		itsDisplayType = new int[21];
		itsDisplayType[0] = 0;
		itsDisplayType[1] = 0;
		itsDisplayType[2] = 0;
		itsDisplayType[3] = 0;
		itsDisplayType[4] = 0;
		itsDisplayType[5] = 0;
		itsDisplayType[6] = 0;
		itsDisplayOffset = 0;
		itsDisplayPoint = 0;
		itsScrollOffset = 0;
		itsWaitTime = 0;
		isFrameActive = false;
		isLogActive = false;
	}

	public virtual IEnumerator Start() {
		//画面表示行列の初期化
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		//初期化を待つ為のウェイト
		yield return new WaitForSeconds(0.35f);
		//コンソールの表示開始まで待つ
		while (!itsHomeBaseManager.RefConsoleActive()) {
			yield return new WaitForSeconds(0.1f);
		}
		//ログ枠を表示
		isFrameActive = true;
		yield return new WaitForSeconds(0.5f);
		GetComponent<AudioSource>().PlayOneShot(itsReadySoundClip, itsReadySoundVolume);
		isLogActive = true;
		if(PlayerSettingManager.isMeddlerMode) {
		//初期ログ表示
		yield return new WaitForSeconds(0.2f);
		WriteLog("矢印（又はWASD）キーで基地内を移動します。");
		yield return new WaitForSeconds(0.2f);
		WriteLog("移動速度は[ . ]キーで加速 [ , ]キーで減速 [ / ]キーで設定を保存します。");
		yield return new WaitForSeconds(0.2f);
		WriteLog("１〜９の数字キーでエリアを選択し空白キーで出撃します。");
		yield return new WaitForSeconds(0.2f);
		WriteLog("[esc]キーで開始画面に戻ります。");
		yield return new WaitForSeconds(0.2f);
		WriteLog("赤文字で指示・質問が表示された場合は、その内容に従って下さい。");
		yield return new WaitForSeconds(0.2f);
		WriteLog("特に指定の無い限り、質問には数字キーで応答します。");
		}
		while (itsHomeBaseManager.RefConsoleActive()) {
			yield return new WaitForSeconds(0.1f);
		}
		isLogActive = false;
		// One frame passes between hiding the text and hiding the frame.
		yield return null;
		//ログ枠を非表示
		isFrameActive = false;
	}

	public virtual void Update() {
		// A scroll starts when the newest line lies more than six slots past the top row.
		// itsScrollOffset is then set to one row height, 18, and falls at 144 per second, so a
		// scroll takes 0.125 s. The top slot then advances by one, since adding 22 modulo 21 adds
		// 1. Example: offset 0 and point 7 give 7 > 6, so a scroll starts.
		if(isLogActive) {
			//新規表示処理
			if (0 < itsScrollOffset) {
				//滑らかに移動
				itsScrollOffset -= 72 * 2f * Time.deltaTime;
				if(0 >= itsScrollOffset) {
					//端数を除く
					itsScrollOffset = 0;
					//先頭行の位置を更新する
					itsDisplayOffset = (int)Mathf.Repeat(itsDisplayOffset + 22, 21);
				}
			} else {
				//未表示の行があるとき
				if(6 < Mathf.Repeat(itsDisplayPoint - itsDisplayOffset + 21, 21)) {
					//新規行を表示する
					//行の位置を表示に移動させる
					itsScrollOffset = 18;
				} else {
					//全行表示済みであるとき
					//会話が進行中であるとき
					if (null != itsDialogManager) {
						//表示行の種類
						switch (itsDisplayType[itsDisplayPoint]) {
							//0-2	ログ表示
						case 0:
						// Log-type lines advance the dialog on their own once 0.2 s have passed
						// since the last line was added. Type 3 has no case here and waits for
						// SelectKey.
						case 1:
						case 2:
							//待ち時間経過を待つ
							if(itsWaitTime < Time.time) {
								//次行を表示
								DialogNext(-1);
							}
							break;
						//3		選択
							//			入力を待つ
							//4		入力
						case 4:
							//入力を消去する
							itsDisplayLine[itsDisplayPoint] = string.Empty;
							//入力待ちの位置を戻す
							itsDisplayPoint = (int)Mathf.Repeat(itsDisplayPoint + 20, 21);
							//次行を表示
							DialogNext(-1);
							break;
						}
					}
				}
			}
		}
	}

	public virtual void OnGUI() {
		//Z値を調整
		GUI.depth = 5;
		//行列の設定
		GUI.matrix = itsGuiMatrix;
		//フレーム表示中であるとき
		if (isFrameActive) {
			//ログ枠の表示
			GUI.DrawTexture(new Rect(0, 450, 600, 150), itsFramePicture);
			if (isLogActive) {
				//グループの設定
				GUI.BeginGroup(new Rect(10, 462, 580, 126), string.Empty);
				//行のテキスト表示
				for (int i = 0 ; i < 7 ; ++i) {
					int lineIndex = (int)Mathf.Repeat(itsDisplayOffset + i, 21);
					// While scrolling, every row shifts up by 18 minus itsScrollOffset, rounded: 0
					// at the start and 9 halfway. When the offset reaches 0 the top slot advances,
					// so the rows settle where the shift left them.
					int lineY = i * 18 - ((0 >= itsScrollOffset) ? 0 : Mathf.RoundToInt(18 - itsScrollOffset));
					// The line's type picks its style, so types must stay within the five entries
					// of itsLineStyle.
					GUI.Label(new Rect(0, lineY, 580, 18), itsDisplayLine[lineIndex], itsLineStyle[itsDisplayType[lineIndex]]);
				}
				//グループの終了
				GUI.EndGroup();
			}
		}
	}

	#region	会話

	public virtual bool RefLogBusy() {
		// True while a dialog is running; during that time WriteMessage refuses plain log lines.
		return null != itsDialogManager;
	}

	public virtual void WriteLog(string theLineData) {
		AddLine(theLineData, 0);
	}

	public virtual void SelectKey(int theKey) {
		// Type 3 and type 4 lines are placeholders. The slot is blanked and itsDisplayPoint steps
		// back one (adding 20 modulo 21), so the next dialog line overwrites it. A type 3 line
		// waits here for a key; a type 4 line gets the same treatment at once in Update, with key
		// -1.
		if (null != itsDialogManager && 3 == itsDisplayType[itsDisplayPoint]) {
			//入力を消去する
			itsDisplayLine[itsDisplayPoint] = string.Empty;
			//入力待ちの位置を戻す
			itsDisplayPoint = (int)Mathf.Repeat(itsDisplayPoint + 20, 21);
			//次行を表示
			DialogNext(theKey);
		}

	}

	public virtual void SetDialog(DialogManager theDialogManager) {
		itsDialogManager = theDialogManager;
	}

	/// <summary>
	/// Requires itsDialogManager to be set. A dialog line is one type digit followed by text, so
	/// "2Hello" adds "Hello" with type 2. A line of one character or none ends the dialog, and
	/// Convert.ToInt32 throws if the first character is not a number.
	/// </summary>
	public virtual void DialogNext(int theKey) {
		string lineData = null;
		string text = null;
		int lineType;
		lineData = itsDialogManager.GetLine(theKey);
		//会話行を判定する
		if (1 < lineData.Length) {
			//会話行であるとき
			//表示テキストを切り出し
			text = lineData.Substring(1, lineData.Length - 1);
			//会話種別を切り出し
			lineType = Convert.ToInt32(lineData.Substring(0, 1));
			//ログ行を追加
			AddLine(text, lineType);
		} else {
			//会話行で無いとき
			itsDialogManager = null;
		}
	}

	#endregion

	private void AddLine(string theLineData,int theLineType) {
		//次行へ移動
		itsDisplayPoint = (int)Mathf.Repeat(itsDisplayPoint + 1, 21);
		itsDisplayLine[itsDisplayPoint] = theLineData;
		// Every added line restarts the 0.2 s wait that Update applies before advancing a dialog.
		itsDisplayType[itsDisplayPoint] = theLineType;
		//待ち時間を設定
		itsWaitTime = Time.time + 0.2f;
	}

	public static bool WriteMessage(string theLineData) {
		bool written = false;
		// Returns false and writes nothing when no log exists yet or a dialog is in progress.
		if(null != itsInstanceObject && null == itsInstanceObject.itsDialogManager) {
			itsInstanceObject.WriteLog(theLineData);
			written = true;
		}
		return written;
	}

	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
