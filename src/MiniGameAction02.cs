/*
 * A mini game with no board, AI or drawing: every hook is empty, GameAction reports the action
 * finished on each call, and the help text is always empty.
 */
using UnityEngine;

[System.Serializable]
public class MiniGameAction02 : MiniGameAction {

	protected override void GameInitialize() {
	}

	protected override void GameStart() {
	}

    protected override void GameAi() {
	}

	protected override bool GameAction() {
		return true;
	}

	protected override void GameEnd() {
	}

	protected override void GuiTurn1() {
	}

	protected override void GuiTurn2() {
	}

	public override string GetHelpString(int theLinage) {
		return string.Empty;
	}
}
