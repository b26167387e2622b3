/*
 * Keeps a log of mail ids in a 1000-slot array saved under "02A00" and shows it as a paged dialog.
 * Slots 0-9 always come from itsInitialMails. Saved mail starts at slot 10 and runs up to the
 * first 0, whose position is itsMailLimit. SendMail appends, saves and raises a new-mail flag that
 * TestMail reads, and ResetGame drops ids 200-210 and resends 201. OpenDialog shows the newest
 * page, and each page button moves itsDialogPage and reloads the text, using the id as an index
 * into itsMailTexts.
 */
using UnityEngine;
using System;
public class MailManager : MonoBehaviour {
public TextAsset[] itsMailTexts = new TextAsset[250];
public int[] itsInitialMails = new int[10];
public int itsMailStart;
public GameObject itsDummyModel;
public GUIStyle itsMailStyle;
public GUIStyle itsPageStyle;
public GUIStyle itsPageButtonStyle;
public Texture2D itsTopButtonPicture;
public Texture2D itsPrevjButtonPicture;
public Texture2D itsPrevButtonPicture;
public Texture2D itsNextButtonPicture;
public Texture2D itsNextjButtonPicture;
public Texture2D itsLastButtonPicture;
public Texture2D itsBlankButtonPicture;
int[] itsMailLog;
int itsMailLimit;
bool itsMailFlag;
int itsDialogPage;
String itsDialogText;
Matrix4x4 itsGuiMatrix;
//一旦, 全部調べる.
public void  Awake (){
		int i;
		itsMailLog = UserPrefsManager.GetIntTable("02A00");
		if (itsMailLog != null) {
			//保存データがある場合, 無く成るまで調べるが, 最大を1000とする.
			itsMailLimit = 1000;
			//標準状態のmailは取ばし.
			for (i=10; i<1000; ++i)
				if (itsMailLog[i] == 0) {
					itsMailLimit = i;
					break;
				}
			itsMailFlag = false;
		} else {
			//保存データがない場合, 初期化しておく.
			itsMailLog = new int[1000];
			for (i=0; i<1000; ++i) itsMailLog[i] = 0;
			// A fresh log starts with ids 200 and 26, and the flag is raised so they count as new.
			itsMailLog[10] = 200;
			itsMailLog[11] = 26;
			itsMailLimit = 12;
			//0で初期化する為に, 先に保存しておく.
			UserPrefsManager.SetIntTable("02A00",itsMailLog);
			itsMailFlag = true;
		}
		//インデックス10未満は初期化時に上書きしておく.
		for (i=0; i<10; ++i) itsMailLog[i] = itsInitialMails[i];
		itsDialogPage = -1;
	}
public void Start() {
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero,1,0);
	}
//自分一人を描く.
public void  OnGUI() {
		if (0 <= itsDialogPage) {
			useGUILayout = false;
			GUI.matrix = itsGuiMatrix;
			//ウインドウ位置を固定する.
			GUI.BeginGroup(new Rect(50,40,500,370),String.Empty);
			//List の内容を表示する.
			GUI.Label(new Rect(0,0,500,335),itsDialogText,itsMailStyle);
			//N-M目のページ数を表示する.
			GUI.Label(new Rect(0,345,80,20),(itsDialogPage+1-itsMailStart).ToString("D")+" / "+(itsMailLimit-itsMailStart).ToString("D"),itsPageStyle);
			//ページ遷移ボタンを表示する.
			if (itsMailStart < itsDialogPage) {
				//先頭へボタンを表示する.
				if (GUI.Button(new Rect(129,339,32,32),itsTopButtonPicture,itsPageButtonStyle)) {
					itsDialogPage = itsMailStart;
					SetMailText();
				}
				//戻るjボタンを表示する.
				if (GUI.Button(new Rect(169,339,32,32),itsPrevjButtonPicture,itsPageButtonStyle)) {
					// Jumps ten back, but never below itsMailStart.
					itsDialogPage = Mathf.Max(itsDialogPage-10, itsMailStart);
					SetMailText();
				}
				//戻るボタンを表示する.
				if (GUI.Button(new Rect(209,339,32,32),itsPrevButtonPicture,itsPageButtonStyle)) {
					--itsDialogPage;
					SetMailText();
				}
			}
			else {
				GUI.DrawTexture(new Rect(129,339,32,32),itsBlankButtonPicture);
				GUI.DrawTexture(new Rect(169,339,32,32),itsBlankButtonPicture);
				GUI.DrawTexture(new Rect(209,339,32,32),itsBlankButtonPicture);
			}
			if (itsDialogPage < itsMailLimit-1) {
				//次へボタンを表示する.
				if (GUI.Button(new Rect(259,339,32,32),itsNextButtonPicture,itsPageButtonStyle)) {
					++itsDialogPage;
					SetMailText();
				}
				//次へjボタンを表示する.
				if (GUI.Button(new Rect(299,339,32,32),itsNextjButtonPicture,itsPageButtonStyle)) {
					// Jumps ten forward, but never past the last entry.
					itsDialogPage = Mathf.Min(itsDialogPage+10,itsMailLimit-1);
					SetMailText();
				}
				//最後へボタンを表示する.
				if (GUI.Button(new Rect(339,339,32,32),itsLastButtonPicture,itsPageButtonStyle)) {
					itsDialogPage = itsMailLimit-1;
					SetMailText();
				}
			}
			else {
				GUI.DrawTexture(new Rect(259,339,32,32),itsBlankButtonPicture);
				GUI.DrawTexture(new Rect(299,339,32,32),itsBlankButtonPicture);
				GUI.DrawTexture(new Rect(339,339,32,32),itsBlankButtonPicture);
			}
			//ここまでページ遷移ボタンの表示.
			GUI.EndGroup();
		}
	}
//他のObjectから送れるようにする.
public void  SendMail(int theMailId) {
		//0以下の値はbroken mailになるので, mailId確認.
		if (0 < theMailId) {
			// When the log is full, the mail is dropped without saving.
			if (itsMailLimit < 1000) {
				itsMailLog[itsMailLimit] = theMailId;
				++itsMailLimit;
				UserPrefsManager.SetIntTable("02A00",itsMailLog);
				itsMailFlag = true;
			}
		} else if (Application.isEditor) print("Broken mail.");
	}
//新着メールが無いか調べる.
public bool TestMail(bool theResetFlag) {
		//toggleする為に分かれ.
		bool myResult;
		if (itsMailFlag) {
			// The flag clears only when the caller asks, so a plain check can be repeated.
			if (theResetFlag) itsMailFlag = false;
			myResult=true;
		} else myResult=false;
		return myResult;
	}
//受信済みなら, ゲーム再開時に常駐メールを削除.
public void  ResetGame() {
		int i;
		int j;
		//インデックス10以降なので 10.
		j = 10;
		for (i=10; i<itsMailLimit; ++i)
			//削除対象以外を移動する.
			if ((itsMailLog[i] < 200)||(210 < itsMailLog[i])) {
				if (j < i) itsMailLog[j] = itsMailLog[i];
				++j;
			}
		itsMailLimit = j;
		if (itsMailLimit < 1000) {
			// Zeroing the tail lets the next Awake scan stop at the new limit, and SendMail then
			// saves. If nothing was removed from a full log, nothing is saved.
			for (i=itsMailLimit; i<1000; ++i) itsMailLog[i] = 0;
			SendMail(201);
		}
	}
//メール欄を開く.
public void  OpenDialog() {
		itsDialogPage = itsMailLimit-1;
		SetMailText();
	}
public void  CloseDialog() {
		itsDialogPage = -1;
		itsDialogText = String.Empty;
	}
void  SetMailText (){
		TextAsset anAsset = null;
		//mailIdに対応するテキストを設定する.
		anAsset = itsMailTexts[itsMailLog[itsDialogPage]];
		// A missing asset in that slot tests false, so the id is shown instead.
		if (anAsset)
			itsDialogText = anAsset.text;
		else
			itsDialogText = "Mail data was broken. ("+itsMailLog[itsDialogPage].ToString("D")+")";
	}
public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
