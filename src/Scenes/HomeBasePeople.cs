using UnityEngine;
using System.IO;

/// <summary>
/// The base's people, each an NPC the player talks to by walking into it: the lab with the enemy
/// catalogue, the mail clerk, the game keeper, the settings NPC with the volume dial, the
/// archivist, the helper and the gatekeeper. They stand on their map cells outside the map
/// chunks, so they are there from the start; the mail texts, the mini game and the catalogue
/// models come with them.
/// </summary>
public static class HomeBasePeople {

	public static GameObject[] Build(Transform theTemplates, GameObject theConsole, GameObject thePlayer, GameObject theArmamentStore, GameObject theSubWindow) {
		SortieManager theSortieManager = theConsole.GetComponent<SortieManager>();
		ArmamentLab theLab = BuildLab(theTemplates, theSortieManager, theArmamentStore, theSubWindow);

		MailManager theMailManager = theConsole.GetComponent<MailManager>();
		theMailManager.itsMailTexts = LoadById("HomeBase/Mail/", theMailManager.itsMailTexts.Length);
		MailDialog theMail = MakeNpc<MailDialog>("Npc_Mail", 'M', 1);
		theMail.itsMailManager = theMailManager;

		MiniGameManager theMiniGameManager = theConsole.GetComponent<MiniGameManager>();
		theMiniGameManager.itsMiniGames[0] = BuildMiniGame(theTemplates);
		MiniGameDialog theMiniGame = MakeNpc<MiniGameDialog>("Npc_MiniGame", 'G', 3);
		theMiniGame.itsMiniGameManager = theMiniGameManager;

		SettingDialog theSetting = BuildSetting();

		KnowledgeDialog theKnowledge = MakeNpc<KnowledgeDialog>("Npc_Knowledge", 'K', 3);
		theKnowledge.itsKnowledgeBaseManager = theConsole.GetComponent<KnowledgeBaseManager>();

		WeaklingDialog theHelper = MakeNpc<WeaklingDialog>("Npc_Helper", 'W', 0);
		theHelper.itsWeaklingHelper = theConsole.GetComponent<WeaklingHelper>();
		theHelper.itsArmamentLab = theLab;

		GateDialog theGate = MakeNpc<GateDialog>("Npc_Gate", 'E', 1);
		theGate.itsPlayerController = thePlayer.GetComponent<GamePlayerController1>();
		theGate.itsSortieManager = theSortieManager;

		return new GameObject[] {
			theLab.gameObject, theMail.gameObject, theMiniGame.gameObject, theSetting.gameObject,
			theKnowledge.gameObject, theHelper.gameObject, theGate.gameObject,
		};
	}

	//----人物--------

	// A root on its map cell, facing theDirection (0 +z, 1 +x, 2 -z, 3 -x). Its box answers the
	// player's step with an encounter (FieldCollisionAction type 0), which starts the dialog.
	static T MakeNpc<T>(string theName, char theMark, int theDirection) where T : DialogManager {
		GameObject theNpc = SceneBuilder.MakeObject(theName, null, HomeBaseMap.CellOf(theMark));
		theNpc.AddComponent<NpcCharacterMotor>().itsInitialDirection = theDirection;
		NpcController theController = theNpc.AddComponent<NpcController>();
		T theDialog = theNpc.AddComponent<T>();
		theNpc.AddComponent<BoxCollider>();
		FieldCollisionAction theCollision = theNpc.AddComponent<FieldCollisionAction>();
		theCollision.itsType = 0;
		theCollision.itsNpcController = theController;
		HomeBaseScene.MakeBillboard(theNpc.transform, theName + "Sprite");
		return theDialog;
	}

	// The lab turns in the booty and equips the slots with its own copy of the store; the
	// catalogue on the same object shows the collected enemies and their models in the sub-window.
	static ArmamentLab BuildLab(Transform theTemplates, SortieManager theSortieManager, GameObject theArmamentStore, GameObject theSubWindow) {
		ArmamentLab theLab = MakeNpc<ArmamentLab>("Npc_Lab", 'R', 1);
		EnemyCatalogueManager theCatalogue = theLab.gameObject.AddComponent<EnemyCatalogueManager>();
		theLab.gameObject.AddComponent<ScreenManagerGui>();

		theLab.itsArmamentStore					= theArmamentStore;
		theLab.itsSortieManager					= theSortieManager;
		theLab.itsSubWindowController			= theSubWindow.GetComponent<SubWindowController>();

		// itsArmamentStore is never read; the catalogue asks the lab for its store.
		theCatalogue.itsArmamentStore			= theArmamentStore;
		theCatalogue.itsCatalogueTexts			= LoadById("HomeBase/Catalogue/", 100);
		theCatalogue.itsCatalogueModels			= new GameObject[100];
		for (int theId = 0; theId < 100; theId++) {
			if (theCatalogue.itsCatalogueTexts[theId])
				theCatalogue.itsCatalogueModels[theId] = MakeCatalogueModel(theTemplates, theId, theSubWindow.transform.position);
		}
		theCatalogue.itsCatalogueStyle			= SceneBuilder.MakeStyle("Catalogue");
		theCatalogue.itsPageStyle				= SceneBuilder.MakeStyle("Page");
		theCatalogue.itsPageButtonStyle			= SceneBuilder.MakeStyle("PageButton");
		theCatalogue.itsTopButtonPicture		= SceneBuilder.MakePicture("TopButton", 32, 32);
		theCatalogue.itsPrevjButtonPicture		= SceneBuilder.MakePicture("PrevjButton", 32, 32);
		theCatalogue.itsPrevButtonPicture		= SceneBuilder.MakePicture("PrevButton", 32, 32);
		theCatalogue.itsNextButtonPicture		= SceneBuilder.MakePicture("NextButton", 32, 32);
		theCatalogue.itsNextjButtonPicture		= SceneBuilder.MakePicture("NextjButton", 32, 32);
		theCatalogue.itsLastButtonPicture		= SceneBuilder.MakePicture("LastButton", 32, 32);
		theCatalogue.itsBlankButtonPicture		= SceneBuilder.MakePicture("BlankButton", 32, 32);
		return theLab;
	}

	// Renderers only, no scripts (the enemy controllers look for the Player): the clone appears
	// where the template stands, in front of the sub-window's camera.
	static GameObject MakeCatalogueModel(Transform theTemplates, int theId, Vector3 thePosition) {
		GameObject theModel = SceneBuilder.MakeObject("CatalogueModel_" + theId.ToString("D2"), theTemplates, thePosition);
		theModel.AddComponent<MeshFilter>();
		theModel.AddComponent<MeshRenderer>().sharedMaterial = SceneBuilder.MakeMaterial("Enemy" + theId.ToString("D2") + "Material");
		return theModel;
	}

	// The settings NPC hops to the test tune while the volume is set: every 14720 samples of the
	// looping tune, four hops a pass. The dial above it shows the volume; its renderer starts off.
	static SettingDialog BuildSetting() {
		SettingDialog theDialog = MakeNpc<SettingDialog>("Npc_Setting", 'V', 3);
		GameObject theNpc = theDialog.gameObject;
		theNpc.AddComponent<PlayerSettingManager>();
		AudioVolumeManager theVolume = theNpc.AddComponent<AudioVolumeManager>();
		AudioSource theTune = theNpc.AddComponent<AudioSource>();
		// PlayerSettingManager keeps the volume in 99B00 itself, so the manager reads no key.
		theVolume.itsPrefsKey = "";
		theVolume.itsDefaultPosition = 850;
		theTune.clip = SceneBuilder.MakeSound("VolumeTune", 1.4f);
		theTune.loop = true;

		// The dial mesh is 10 units across.
		GameObject theDisplay = SceneBuilder.MakeObject("SoundVolumeDisplay", theNpc.transform, new Vector3(0, 1.5f, 0));
		theDisplay.transform.localScale = Vector3.one * 0.1f;
		theDisplay.AddComponent<MeshFilter>();
		MeshRenderer theRenderer = theDisplay.AddComponent<MeshRenderer>();
		theRenderer.sharedMaterial = SceneBuilder.MakeMaterial("VolumeDialMaterial");
		theRenderer.enabled = false;
		theDisplay.AddComponent<SoundVolumeDisplayController>().itsDisplayStyle = SceneBuilder.MakeStyle("VolumeValue");
		return theDialog;
	}

	//----ミニゲーム--------

	// The 4x4 arrow game in the dialog window's place. The player's arrows are buttons drawn only
	// in itsStoneButtonStyle, whose background would be the player's arrow (GUIStyle here carries
	// no background).
	static GameObject BuildMiniGame(Transform theTemplates) {
		GameObject theGame = SceneBuilder.MakeObject("MiniGame01", theTemplates);
		MiniGameAction01 theAction = theGame.AddComponent<MiniGameAction01>();
		theGame.AddComponent<ScreenManagerGui>();
		theAction.itsPlayerIcon1			= SceneBuilder.MakePicture("PlayerIcon1", 48, 32);
		theAction.itsPlayerIcon2			= SceneBuilder.MakePicture("PlayerIcon2", 48, 32);
		theAction.itsWhiteBack				= SceneBuilder.MakePicture("WhiteBack", 540, 400);
		theAction.itsResultStyle			= SceneBuilder.MakeStyle("Result");
		theAction.itsGameBack				= SceneBuilder.MakePicture("GameBack", 256, 256);
		theAction.itsGameStone1				= SceneBuilder.MakePicture("GameStone1", 32, 32);
		theAction.itsGameStone2				= SceneBuilder.MakePicture("GameStone2", 32, 32);
		theAction.itsGameStone1r			= SceneBuilder.MakePicture("GameStone1r", 32, 32);
		theAction.itsGameStone2r			= SceneBuilder.MakePicture("GameStone2r", 32, 32);
		theAction.itsStoneButtonStyle		= SceneBuilder.MakeStyle("StoneButton");
		return theGame;
	}

	//----テキスト--------

	// theFolder + id + ".txt" for every id that has a file; the others stay null.
	static TextAsset[] LoadById(string theFolder, int theCount) {
		TextAsset[] theTexts = new TextAsset[theCount];
		for (int theId = 0; theId < theCount; theId++) {
			if (File.Exists(SceneBuilder.DataPath(theFolder + theId + ".txt")))
				theTexts[theId] = SceneBuilder.LoadText(theFolder + theId + ".txt");
		}
		return theTexts;
	}

}
