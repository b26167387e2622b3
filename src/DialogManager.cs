using UnityEngine;

/// <summary>
/// Base of the home base's conversations. NpcController starts one when the player touches the NPC,
/// and PlayerLogManager reads it line by line; each conversation is a subclass.
/// </summary>
[System.Serializable]
public class DialogManager : MonoBehaviour {

	protected int itsStep;	// 会話の段階

	// [外部]会話を開始する
	public virtual void StartDialog( Transform thePlayerTransform, int theDirection ){
		// Each talk begins at the first step, whichever side the player touched (0 to 3, or -1
		// before the first touch).
		itsStep = 0;
	}

	// [外部]次の会話行を返す
	public virtual string GetLine( int theKey ){
		// theKey is -1 to go on, or the number key answering a choice. A line is a type digit
		// followed by its text; this empty line ends the dialog.
		return string.Empty;
	}

}
