/*
 * Keeps a persistent list of encountered enemy ids and shows it as a paged IMGUI dialog. The list
 * is a 100-slot int table stored through UserPrefsManager, filled from the front, with the first
 * zero marking its end. AddEnemy appends new ids and saves the table. OpenDialog and CloseDialog
 * switch the dialog by setting itsCataloguePage, and each page change calls SetCatalogueText,
 * which builds the description from a text asset and the armament store and replaces the shown 3D
 * model.
 */
using UnityEngine;

[System.Serializable]
public class EnemyCatalogueManager : MonoBehaviour {
	public GameObject		itsArmamentStore;
	public TextAsset[]		itsCatalogueTexts		= new TextAsset[100];
	public GameObject[]		itsCatalogueModels		= new GameObject[100];
	public GUIStyle			itsCatalogueStyle;
	public GUIStyle			itsPageStyle;
	public GUIStyle			itsPageButtonStyle;
	public Texture2D		itsTopButtonPicture;
	public Texture2D		itsPrevjButtonPicture;
	public Texture2D		itsPrevButtonPicture;
	public Texture2D		itsNextButtonPicture;
	public Texture2D		itsNextjButtonPicture;
	public Texture2D		itsLastButtonPicture;
	public Texture2D		itsBlankButtonPicture;
	private ArmamentStoreManager	itsArmamentStoreManager;
	private int[]			itsEnemyCatalogue;
	private int				itsCatalogCount;
	/// <summary>
	/// A value of -1 means the dialog is closed, and OnGUI then draws nothing.
	/// </summary>
	private int				itsCataloguePage;
	private string			itsCatalogueText;
	private GameObject		itsCatalogueModel;
	private Matrix4x4		itsGuiMatrix;


	public virtual void Awake(){
		int		theIndex;
		
		itsEnemyCatalogue = UserPrefsManager.GetIntTable ("03A00");
		if (itsEnemyCatalogue != null){
			// Starts at 100, so a table with no zero slot counts as full.
			itsCatalogCount = 100;
			for (theIndex=0; theIndex<100; theIndex++){
				if (itsEnemyCatalogue[theIndex] == 0){
					itsCatalogCount = theIndex;
					break;
				}
			}
		}else{
			// When no saved table exists, an all-empty one is created and saved at once.
			itsEnemyCatalogue = new int[100];
			for (theIndex=0; theIndex<100; theIndex++){
				itsEnemyCatalogue[theIndex] = 0;
			}
			itsCatalogCount = 0;
			UserPrefsManager.SetIntTable ("03A00", itsEnemyCatalogue);
		}
		itsCataloguePage = -1;
	}
	// end of Awake

	public virtual void Start(){
		itsGuiMatrix = ScreenManager.GetGuiMatrix (Vector2.zero, 1, 0);
	}
	// end of Start

	public virtual void OnGUI(){
		if (0 <= itsCataloguePage){
			useGUILayout = false;
			GUI.matrix = itsGuiMatrix;
			GUI.BeginGroup (new Rect (50, 40, 500, 370), string.Empty);
				GUI.Label (new Rect (0, 0, 500, 330), itsCatalogueText, itsCatalogueStyle);
				// Shows a 1-based page number over the count: page index 4 of 12 reads "5 / 12".
				GUI.Label (new Rect (0, 345, 80, 20), (itsCataloguePage + 1).ToString ("D")+" / "+itsCatalogCount.ToString ("D"), itsPageStyle);
				if (0 < itsCataloguePage){
					if (GUI.Button (new Rect (129, 339, 32, 32), itsTopButtonPicture, itsPageButtonStyle)){
						itsCataloguePage = 0;
						SetCatalogueText ();
					}
					if (GUI.Button (new Rect (169, 339, 32, 32), itsPrevjButtonPicture, itsPageButtonStyle)){
						// Moves back ten pages but stops at the first, so from index 6 it goes to
						// 0.
						itsCataloguePage = Mathf.Max (itsCataloguePage - 10, 0);
						SetCatalogueText ();
					}
					if (GUI.Button (new Rect (209, 339, 32, 32), itsPrevButtonPicture, itsPageButtonStyle)){
						itsCataloguePage -= 1;
						SetCatalogueText ();
					}
				}else{	// itsCataloguePage == 0
					GUI.DrawTexture (new Rect (129, 339, 32, 32), itsBlankButtonPicture);
					GUI.DrawTexture (new Rect (169, 339, 32, 32), itsBlankButtonPicture);
					GUI.DrawTexture (new Rect (209, 339, 32, 32), itsBlankButtonPicture);
				}
				// Forward buttons appear only before the last page; otherwise blank pictures fill
				// their places.
				if (itsCataloguePage < itsCatalogCount - 1){
					if (GUI.Button (new Rect (259, 339, 32, 32), itsNextButtonPicture, itsPageButtonStyle)){
						itsCataloguePage += 1;
						SetCatalogueText ();
					}
					if (GUI.Button (new Rect (299, 339, 32, 32), itsNextjButtonPicture, itsPageButtonStyle)){
						itsCataloguePage = Mathf.Min (itsCataloguePage + 10, itsCatalogCount - 1);
						SetCatalogueText ();
					}
					if (GUI.Button (new Rect (339, 339, 32, 32), itsLastButtonPicture, itsPageButtonStyle)){
						itsCataloguePage = itsCatalogCount - 1;
						SetCatalogueText ();
					}
				}else{
					GUI.DrawTexture (new Rect (259, 339, 32, 32), itsBlankButtonPicture);
					GUI.DrawTexture (new Rect (299, 339, 32, 32), itsBlankButtonPicture);
					GUI.DrawTexture (new Rect (339, 339, 32, 32), itsBlankButtonPicture);
				}
			GUI.EndGroup ();
		}
	}
	// end of OnGUI

	public virtual void AddEnemy(int theEnemyId){
		int		theIndex;
		
		// The loop stops at an existing match, so duplicates are never added; a full table with no
		// match is left unchanged.
		for (theIndex = 0; theIndex < 100; theIndex++){
			if (0 < itsEnemyCatalogue[theIndex]){
				if (itsEnemyCatalogue[theIndex] == theEnemyId){
					return;
				}
			}else{
				itsEnemyCatalogue[theIndex] = theEnemyId;
				itsCatalogCount = theIndex + 1;
				UserPrefsManager.SetIntTable ("03A00", itsEnemyCatalogue);
				break;
			}
		}
	}
	// end of AddEnemy

	public virtual void OpenDialog(){
		// Fetched on first open from the ArmamentLab on the same object, because SetCatalogueText
		// needs it.
		if (!itsArmamentStoreManager) itsArmamentStoreManager = GetComponent<ArmamentLab> ().RefArmamentStoreManager ();
		itsCataloguePage = 0;
		if (0 < itsCatalogCount){
			SetCatalogueText ();
		}else{
			// A fixed Japanese message saying no information exists yet and that bringing back
			// enemy wreckage adds entries here.
			itsCatalogueText = "まだ情報が有りません。\n\n敵機が残した残骸を持ち帰ると、その敵機に関する情報が\nここに表示されます。";
			itsCatalogueModel = null;
		}
	}
	// end of OpenDialog

	public virtual void CloseDialog(){
		itsCataloguePage = -1;
		itsCatalogueText = string.Empty;
		if (itsCatalogueModel) Destroy (itsCatalogueModel);
	}
	// end of CloseDialog

	private void SetCatalogueText(){
		int				theId;
		TextAsset		theTextAsset;
		GameObject		theArmamentModel;
		ArmamentAction	theArmament;
		GameObject		theCataloguemodel;
		int				theWreckCount;
		
		// The stored id indexes both itsCatalogueTexts and itsCatalogueModels, so ids must stay
		// below the lengths of those arrays.
		theId             = itsEnemyCatalogue[itsCataloguePage];
		theTextAsset      = itsCatalogueTexts[theId];
		if (theTextAsset){
			theArmamentModel = itsArmamentStoreManager.GetItemByEntry (theId);
			if (theArmamentModel){
				theArmament = theArmamentModel.GetComponent<ArmamentAction> ();
				theWreckCount = theArmament.GetWreckCount ();
				// The wreck-count line is added only when at least one wreck has been recovered.
				if (0 < theWreckCount){
					itsCatalogueText  = theTextAsset.text + "\n\n装備：" + theArmament.GetDisplayName ();
					itsCatalogueText += "\n\n残骸回収：" + theWreckCount.ToString ("D");
				}else{
					itsCatalogueText  = theTextAsset.text + "\n\n装備：" + theArmament.GetDisplayName ();
				}
			}else{
				itsCatalogueText  = theTextAsset.text + "\n\n装備：無し";
			}
		}else{
			// Without a text asset, the id is shown with at least two digits, so 7 appears as 07.
			itsCatalogueText  = "No information. ID=" + itsEnemyCatalogue[itsCataloguePage].ToString ("D2");
		}
		// Only one model exists at a time; the previous page's copy is destroyed before the new
		// one is made.
		if (itsCatalogueModel) Destroy (itsCatalogueModel);
		theCataloguemodel = itsCatalogueModels [itsEnemyCatalogue [itsCataloguePage]];
		if (theCataloguemodel){
			itsCatalogueModel = Instantiate (theCataloguemodel);
		}else{
			itsCatalogueModel = null;
		}
	}
	// end of SetCatalogueText

	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix){
		itsGuiMatrix = theGuiMatrix;
	}
	// end of ChangeGuiMatrix

	public virtual void Main(){}
}
// end of EnemyCatalogueManager
