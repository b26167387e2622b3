using UnityEngine;

/// <summary>
/// Base of the home base's conversations. NpcController starts one when the player touches the NPC,
/// and PlayerLogManager reads it line by line; each conversation is a subclass.
/// </summary>
[System.Serializable]
public class DialogManager : MonoBehaviour {

	protected Transform itsPlayerTransform;	// 会話の相手
	protected int itsPlayerDirection;		// 接触した方向

	// [外部]会話を開始する
	public virtual void StartDialog( Transform thePlayerTransform, int theDirection ){
		// The direction is the 0 to 3 grid side the player touched, or -1 before the first touch.
		itsPlayerTransform = thePlayerTransform;
		itsPlayerDirection = theDirection;
	}

	// [外部]次の会話行を返す
	public virtual string GetLine( int theKey ){
		// theKey is -1 to go on, or the number key answering a choice. A line is a type digit
		// followed by its text; this empty line ends the dialog.
		return string.Empty;
	}

}
