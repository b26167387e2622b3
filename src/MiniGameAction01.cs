/*
 * Runs a two-side flipping game on a 4×4 board stored row by row in itsGameTable, where 0 is an
 * empty cell and 1 and 2 are the two sides' stones. GameStart lays the stones out as a
 * checkerboard. Side 2 picks a stone by clicking it in GuiTurn1, GameAi picks a side-1 stone, and
 * either choice is stored in itsActionIndex. GameAction then works on that index in two steps:
 * first it removes the stone, then it flips every stone in that row and column and sets
 * itsGameResult once one side has no stones left.
 */
using UnityEngine;

[System.Serializable]
public class MiniGameAction01 : MiniGameAction {
	public Texture2D itsGameBack;
	public Texture2D itsGameStone1;
	public Texture2D itsGameStone2;
	public Texture2D itsGameStone1r;
	public Texture2D itsGameStone2r;
	public GUIStyle itsStoneButtonStyle;
	private int[] itsGameTable;

	protected override void GameInitialize() {
		itsGameTable = new int[16];
	}

	protected override void GameStart() {
		int column;
		int row;
		int index;
		for(row = 0;row < 4;row++) {
			for(column = 0;column < 4;column++) {
				index = row * 4 + column;
				// Alternates 1 and 2 along rows and columns, so row 0 reads 1 2 1 2 and row 1
				// reads 2 1 2 1.
				itsGameTable[index] = (column + row) % 2 + 1;
			}
		}
	}

    protected override void GameAi() {
		int[] columnScore = null;
		int[] rowScore = null;
		int startOffset;
		int index;
		int score;
		int bestIndex;
		int bestScore;
		int row;
		int column;
		int cell;
		// Chooses only when no move is pending. Each row and column scores +1 for each side-1
		// stone and -1 for each side-2 stone.
		if (itsActionIndex < 0) {
			columnScore = new int[4];
			rowScore = new int[4];
			for(cell = 0;cell < 4;cell++) {
				columnScore[cell] = 0;
				rowScore[cell] = 0;
			}
			for(row = 0;row < 4;row++) {
				for(column = 0;column < 4;column++) {
					cell = row * 4 + column;
					switch(itsGameTable[cell]) {
					case 1:
						columnScore[column] = columnScore[column] + 1;
						rowScore[row] = rowScore[row] + 1;
						break;
					case 2:
						columnScore[column] = columnScore[column] - 1;
						rowScore[row] = rowScore[row] - 1;
						break;
					}
				}
			}
			startOffset = Random.Range(0, 16);
			bestIndex = 0;
			bestScore = -99;
			// A cell's score is its column score plus its row score. The scan starts at a random
			// offset and keeps the first highest score, so ties break randomly; at the
			// checkerboard start every score is 0.
			for(cell = 0;cell < 16;cell++) {
				index = (cell + startOffset) % 16;
				if (itsGameTable[index] == 1) {
					score = columnScore[index % 4] + rowScore[index / 4];
					if (bestScore < score) {
						bestScore = score;
						bestIndex = index;
					}
				}
			}
			itsActionIndex = bestIndex;
		}
	}

	protected override bool GameAction() {
		int countOne;
		int countTwo;
		int column;
		int row;
		int checkColumn;
		int checkRow;
		int cell;
		// A filled cell means this is the removal step, and returning false leaves the turn
		// unfinished. A call with the same index that finds the cell empty performs the flip
		// instead.
		if (0 < itsGameTable[itsActionIndex]) {
			itsGameTable[itsActionIndex] = 0;
		} else {
			countOne = 0;
			countTwo = 0;
			column = itsActionIndex % 4;
			row = itsActionIndex / 4;
			for(checkRow = 0;checkRow < 4;checkRow++) {
				for(checkColumn = 0;checkColumn < 4;checkColumn++) {
					cell = checkRow * 4 + checkColumn;
					if (0 < itsGameTable[cell]) {
						// Stones in the removed cell's row or column switch sides, and the counts
						// tally every stone after flipping.
						if (checkColumn == column || checkRow == row) {
							if (itsGameTable[cell] == 1) {
								itsGameTable[cell] = 2;
								countTwo++;
							} else {
								itsGameTable[cell] = 1;
								countOne++;
							}
						} else if (itsGameTable[cell] == 1) {
							countOne++;
						} else {
							countTwo++;
						}
					}
				}
			}
			// No stones left gives 0, only side-2 stones gives 2, and only side-1 stones gives 1.
			// With both sides present, itsGameResult keeps its earlier value.
			if (countOne == 0) {
				if (countTwo == 0) {
					itsGameResult = 0;
				} else {
					itsGameResult = 2;
				}
			} else if (countTwo == 0) {
				itsGameResult = 1;
			}
			return true;
		}
		return false;
	}

	protected override void GameEnd() {
		int index;
		for(index = 0;index < 16;index++) {
			itsGameTable[index] = 0;
		}
	}

	protected override void GuiTurn1() {
		int column;
		int row;
		int index;
		GUI.DrawTexture(new Rect(142, 72, 256, 256), itsGameBack);
		for(row = 0;row < 4;row++) {
			for(column = 0;column < 4;column++) {
				index = row * 4 + column;
				switch(itsGameTable[index]) {
				case 1:
					// Cells sit on a 64-pixel grid inset 16 pixels into the 256-pixel board, so
					// column 3, row 0 draws at x 350, y 84.
					GUI.DrawTexture(new Rect(158 + column * 64, 84 + row * 64, 32, 32), itsGameStone1);
					break;
				case 2:
					// Side-2 stones are buttons only while no move is chosen, and a click stores
					// that cell as the move.
					if (itsActionIndex < 0) {
						if (GUI.Button(new Rect(158 + column * 64, 84 + row * 64, 32, 32), string.Empty, itsStoneButtonStyle)) {
							itsActionIndex = index;
						}
					} else {
						GUI.DrawTexture(new Rect(158 + column * 64, 84 + row * 64, 32, 32), itsGameStone2);
					}
					break;
				}
			}
		}
	}

	protected override void GuiTurn2() {
		int column;
		int row;
		int index;
		GUI.DrawTexture(new Rect(142, 72, 256, 256), itsGameBack);
		for(row = 0;row < 4;row++) {
			for(column = 0;column < 4;column++) {
				index = row * 4 + column;
				switch(itsGameTable[index]) {
				case 1:
					GUI.DrawTexture(new Rect(158 + column * 64, 84 + row * 64, 32, 32), itsGameStone1);
					break;
				case 2:
					GUI.DrawTexture(new Rect(158 + column * 64, 84 + row * 64, 32, 32), itsGameStone2);
					break;
				}
			}
		}
	}

	public override string GetHelpString(int theLinage) {
		string text = null;
		switch(theLinage) {
		case 1:
			text = "ゲーム（寝返りmini）開始します。";
			break;
		case 2:
			text = "自分側に向いている矢印のひとつをクリックしてください。";
			break;
		case 3:
			text = "クリックした矢印は消えて、同じ行･列の矢印が反転します。";
			break;
		case 4:
			text = "交互に操作して、残っている矢印が全て相手側を向けば勝ちです。";
			break;
		default:
			text = string.Empty;
			break;
		}
		return text;
	}
}
