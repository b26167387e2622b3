/*
 * Opens the first mini game prefab as an instance, keeps its MiniGameAction for help text, and
 * destroys it on close.
 */
using UnityEngine;
using System;
public class MiniGameManager : MonoBehaviour {
public GameObject[] itsMiniGames;
MiniGameAction itsMiniGameAction;
public void  OpenGame (){
		itsMiniGameAction = Instantiate(itsMiniGames[0]).GetComponent<MiniGameAction>();
	}
public void  CloseGame (){
		//MiniGameの破壊.
		Destroy(itsMiniGameAction.gameObject);
	}
public String GetHelpString(int theLinage) {
		String myRetString;
		// With no game open, the help text is empty.
		if (!itsMiniGameAction) myRetString = String.Empty;
		else myRetString = itsMiniGameAction.GetHelpString(theLinage);
		return myRetString;
	}
}
