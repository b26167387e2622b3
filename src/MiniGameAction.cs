/*
 * Runs a two-player turn loop for mini games and leaves the rules to subclasses through virtual
 * hooks. The Start coroutine repeats GameStart and then player 1's turn, which waits until
 * itsActionIndex becomes non-negative. The AI turn follows and calls GameAi each frame until that
 * happens. After each action, GameAction is polled every 0.1 s until it returns true, and a
 * non-negative itsGameResult ends the game, which is followed by GameEnd and a new game.
 */
using UnityEngine;
using System.Collections;
using System;
public class MiniGameAction : MonoBehaviour {
public Texture2D itsPlayerIcon1;
public Texture2D itsPlayerIcon2;
public Texture2D itsWhiteBack;
public GUIStyle itsResultStyle;
protected int itsTurn;
protected int itsActionIndex;
protected int itsGameResult;
protected Matrix4x4 itsGuiMatrix;
public void  Awake (){
		GameInitialize();
	}
public IEnumerator Start() {
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero,1,0);
		for(;;){
			itsTurn = 0;
			itsGameResult = -1;
			GameStart();
			yield return new WaitForSeconds(0.5f);
			for(;;){
				itsTurn = 1;
				itsActionIndex = -1;
				while (itsActionIndex < 0) yield return null;
				//Actionの確認.
				yield return new WaitForSeconds(0.1f);
				itsTurn = 0;
				while (!GameAction()) yield return new WaitForSeconds(0.1f);
				if (0 <= itsGameResult) break;
				//ここまで.
				yield return new WaitForSeconds(0.1f);
				itsTurn = 2;
				itsActionIndex = -1;
				// Pauses one second before the AI starts choosing.
				yield return new WaitForSeconds(1);
				while (itsActionIndex < 0) {
					GameAi();
					yield return null;
				}
				//Actionの確認.
				yield return new WaitForSeconds(0.1f);
				itsTurn = 0;
				while (!GameAction()) yield return new WaitForSeconds(0.1f);
				if (0 <= itsGameResult) break;
				//ここまで.
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(2.5f);
			GameEnd();
			itsGameResult = -1;
			yield return new WaitForSeconds(0.5f);
		}
	}
public void  OnGUI() {
		GUI.matrix = itsGuiMatrix;
		GUI.BeginGroup(new Rect(30,25,540,400));
		GUI.DrawTexture(new Rect(0,0,540,400),itsWhiteBack);
		switch(itsTurn){
		case 1:
			GUI.DrawTexture(new Rect(258,24,24,16),itsPlayerIcon2,ScaleMode.ScaleToFit);
			GUI.DrawTexture(new Rect(246,352,48,32),itsPlayerIcon1,ScaleMode.ScaleToFit);
			GuiTurn1();
			break;
		case 2:
			GUI.DrawTexture(new Rect(246,16,48,32),itsPlayerIcon2,ScaleMode.ScaleToFit);
			GUI.DrawTexture(new Rect(258,360,24,16),itsPlayerIcon1,ScaleMode.ScaleToFit);
			GuiTurn2();
			break;
		default:
			GUI.DrawTexture(new Rect(258,24,24,16),itsPlayerIcon2,ScaleMode.ScaleToFit);
			GUI.DrawTexture(new Rect(258,360,24,16),itsPlayerIcon1,ScaleMode.ScaleToFit);
			switch(itsGameResult){
			// Result 1 labels the lower, player-1 side, and result 2 labels the upper, player-2
			// side.
			case 1:
				GUI.Label(new Rect(302,336,128,64),"勝利",itsResultStyle);
				break;
			case 2:
				GUI.Label(new Rect(302,0,128,64),"勝利",itsResultStyle);
				break;
			}
			GuiTurn1();
			break;
		}
		GUI.EndGroup();
	}
protected virtual void GameInitialize(){}
protected virtual void GameStart(){}
protected virtual void GameAi(){}
/// <summary>
/// Returning true by default lets an action finish on its first poll.
/// </summary>
protected virtual bool GameAction(){return true;}
protected virtual void GameEnd(){}
protected virtual void GuiTurn1(){}
protected virtual void GuiTurn2(){}
public virtual String GetHelpString(int theLinage) {
		return String.Empty;
	}
public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
