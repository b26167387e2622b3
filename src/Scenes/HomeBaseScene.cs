using UnityEngine;

/// <summary>
/// The home base: the console with the sortie list, the mail, the guide and the clock; the player
/// with the camera rig that follows it; the base on the grid (HomeBaseMap), the A26 chamber, the
/// shrine, the sub-window and the base's people (HomeBasePeople). The armament store is the
/// template shared with the battle field.
/// </summary>
public static class HomeBaseScene {

	public static void Build() {
		GameObject theTemplates = SceneBuilder.MakeObject("Templates", null);
		GameObject theArmamentStore = ArmamentPrefabs.BuildStore(theTemplates.transform);

		GameObject theScreenCamera = SceneBuilder.MakeScreenCamera();
		GameObject thePlayer = SceneBuilder.MakeObject("Player", null, HomeBaseMap.CellOf('@'));

		// The camera rig follows the player on the ground; the 3D view is the upper left of the screen.
		GameObject theFollower = SceneBuilder.MakeObject("PlayerFollower", null, thePlayer.transform.position);
		theFollower.AddComponent<PlayerFollowerMotor>().itsTarget = thePlayer;
		GameObject theMainCamera = SceneBuilder.MakeMainCamera(theFollower.transform, new Rect(0, 0.25f, 0.75f, 0.75f));
		theMainCamera.transform.localPosition = new Vector3(0, 1.5f, -3);
		theMainCamera.transform.localRotation = Quaternion.Euler(15, 0, 0);
		GameObject theFaderPlane = SceneBuilder.MakeFaderPlane(theMainCamera.transform);

		GameObject theA26Chamber = BuildA26Chamber(thePlayer);
		GameObject theA26Model = theA26Chamber.transform.Find("A26Model").gameObject;
		GameObject theConsole = BuildConsole(theFaderPlane, theA26Model, theArmamentStore);
		GameObject theDummy = BuildDummy(thePlayer.transform.position + Vector3.down * 100);
		BuildPlayer(thePlayer, theConsole, theDummy);
		GameObject theMap = HomeBaseMap.Build(theTemplates.transform, thePlayer);
		GameObject theShrine = BuildShrine(thePlayer, theConsole.GetComponent<LuckyShrine>());
		GameObject theSubWindow = BuildSubWindow();
		GameObject[] thePeople = HomeBasePeople.Build(theTemplates.transform, theConsole, thePlayer, theArmamentStore, theSubWindow);

		SceneBuilder.Activate(theScreenCamera, theFollower, theConsole, thePlayer, theDummy, theMap,
			theA26Chamber, theShrine, theSubWindow);
		SceneBuilder.Activate(thePeople);
	}

	//----コンソール--------

	static GameObject BuildConsole(GameObject theFaderPlane, GameObject theA26Model, GameObject theArmamentStore) {
		GameObject theConsole = SceneBuilder.MakeObject("HomeBaseConsole", null);
		HomeBaseManager theManager = theConsole.AddComponent<HomeBaseManager>();
		SortieManager theSortieManager = theConsole.AddComponent<SortieManager>();
		MailManager theMailManager = theConsole.AddComponent<MailManager>();
		theConsole.AddComponent<StrategyGuide>();
		WeaklingHelper theWeaklingHelper = theConsole.AddComponent<WeaklingHelper>();
		MasterClock theClock = theConsole.AddComponent<MasterClock>();
		KnowledgeBaseManager theKnowledge = theConsole.AddComponent<KnowledgeBaseManager>();
		MiniGameManager theMiniGameManager = theConsole.AddComponent<MiniGameManager>();
		theConsole.AddComponent<LuckyShrine>();
		theConsole.AddComponent<CalenderManager>();
		theConsole.AddComponent<AudioSource>();
		theConsole.AddComponent<ScreenManagerGui>();

		theManager.itsFaderPlane			= theFaderPlane;
		theManager.itsA26Model				= theA26Model;
		theManager.itsConsolePicture		= SceneBuilder.MakePicture("Console", 200, 600);
		theManager.itsBlackPicture			= SceneBuilder.MakePicture("Black", 200, 600);
		theManager.itsOpenSoundClip			= SceneBuilder.MakeSound("OpenSound", 0.5f);
		theManager.itsOpenSoundVolume		= 0.5f;
		theManager.itsEntrynameStyle		= SceneBuilder.MakeStyle("Entryname");
		theManager.itsLoadingStyle			= SceneBuilder.MakeStyle("Loading");

		// The areas' names come from the field definitions, which do nothing else here.
		GameObject theFieldNames = SceneBuilder.MakeObject("FieldNames", theConsole.transform);
		theSortieManager.itsFieldDefinitions = new EnemyFieldDefinition[] {
			theFieldNames.AddComponent<EnemyField0>(), theFieldNames.AddComponent<EnemyField1>(),
			theFieldNames.AddComponent<EnemyField2>(), theFieldNames.AddComponent<EnemyField3>(),
			theFieldNames.AddComponent<EnemyField4>(), theFieldNames.AddComponent<EnemyField5>(),
			theFieldNames.AddComponent<EnemyField6>(), theFieldNames.AddComponent<EnemyField7>(),
			theFieldNames.AddComponent<EnemyField8>(), theFieldNames.AddComponent<EnemyField9>(),
		};
		theSortieManager.itsSelectSoundClip		= SceneBuilder.MakeSound("SelectSound", 0.1f);
		theSortieManager.itsSelectSoundVolume	= 0.5f;
		theSortieManager.itsInfoStyle			= SceneBuilder.MakeStyle("Info");

		// The mail texts by id come with the base's people; no fixed mails, so the pages are the
		// received mail only. itsDummyModel is never read.
		theMailManager.itsMailTexts				= new TextAsset[250];
		theMailManager.itsInitialMails			= new int[10];
		theMailManager.itsMailStart				= 10;
		theMailManager.itsMailStyle				= SceneBuilder.MakeStyle("Mail");
		theMailManager.itsPageStyle				= SceneBuilder.MakeStyle("Page");
		theMailManager.itsPageButtonStyle		= SceneBuilder.MakeStyle("PageButton");
		theMailManager.itsTopButtonPicture		= SceneBuilder.MakePicture("TopButton", 32, 32);
		theMailManager.itsPrevjButtonPicture	= SceneBuilder.MakePicture("PrevjButton", 32, 32);
		theMailManager.itsPrevButtonPicture		= SceneBuilder.MakePicture("PrevButton", 32, 32);
		theMailManager.itsNextButtonPicture		= SceneBuilder.MakePicture("NextButton", 32, 32);
		theMailManager.itsNextjButtonPicture	= SceneBuilder.MakePicture("NextjButton", 32, 32);
		theMailManager.itsLastButtonPicture		= SceneBuilder.MakePicture("LastButton", 32, 32);
		theMailManager.itsBlankButtonPicture	= SceneBuilder.MakePicture("BlankButton", 32, 32);

		theWeaklingHelper.itsArmamentStore		= theArmamentStore;
		theWeaklingHelper.itsWeaklingPicture	= new Texture2D[] {
			SceneBuilder.MakePicture("Weakling1", 100, 68), SceneBuilder.MakePicture("Weakling2", 100, 68),
			SceneBuilder.MakePicture("Weakling3", 100, 68),
		};

		theClock.itsMoveSpeedPointerPicture		= SceneBuilder.MakePicture("SpeedPointer", 128, 128);
		theClock.itsMoveSpeedScalePicture		= SceneBuilder.MakePicture("SpeedScale", 384, 384);
		theClock.itsSoundUpClip					= SceneBuilder.MakeSound("SpeedUpSound", 0.1f);
		theClock.itsSoundDnClip					= SceneBuilder.MakeSound("SpeedDownSound", 0.1f);
		theClock.itsSoundSvClip					= SceneBuilder.MakeSound("SpeedSaveSound", 0.2f);
		theClock.itsSoundVolume					= 0.5f;

		// The mini game's template comes with the base's people.
		theKnowledge.itsKnowledgeBaseA			= SceneBuilder.LoadTexts("HomeBase/KnowledgeA");
		theKnowledge.itsKnowledgeBoundA			= theKnowledge.itsKnowledgeBaseA.Length;
		theKnowledge.itsKnowledgeBaseB			= SceneBuilder.LoadTexts("HomeBase/KnowledgeB");
		theKnowledge.itsKnowledgeBoundB			= theKnowledge.itsKnowledgeBaseB.Length;
		theKnowledge.itsTestIndex				= 0;
		theMiniGameManager.itsMiniGames			= new GameObject[1];
		return theConsole;
	}

	//----プレイヤー--------

	static void BuildPlayer(GameObject thePlayer, GameObject theConsole, GameObject theDummy) {
		PlayerCharacterMotor theMotor = thePlayer.AddComponent<PlayerCharacterMotor>();
		GamePlayerController1 theController = thePlayer.AddComponent<GamePlayerController1>();
		PlayerLogManager theLogManager = thePlayer.AddComponent<PlayerLogManager>();
		thePlayer.AddComponent<AudioSource>();
		thePlayer.AddComponent<ScreenManagerGui>();
		MakeBillboard(thePlayer.transform, "PlayerSprite");

		theMotor.itsInitialDirection			= 0;
		theMotor.itsFootSoundClip				= SceneBuilder.MakeSound("FootSound", 0.1f);
		theMotor.itsFootSoundVolume				= 0.3f;
		theController.itsHomeBaseManager		= theConsole.GetComponent<HomeBaseManager>();
		theController.itsSortieManager			= theConsole.GetComponent<SortieManager>();
		theController.itsDummy					= theDummy;
		theLogManager.itsHomeBaseManager		= theConsole.GetComponent<HomeBaseManager>();
		theLogManager.itsFramePicture			= SceneBuilder.MakePicture("LogFrame", 600, 150);
		theLogManager.itsReadySoundClip			= SceneBuilder.MakeSound("LogSound", 0.3f);
		theLogManager.itsReadySoundVolume		= 0.5f;
		// Line types 0 to 4; type 3 is the red question.
		theLogManager.itsLineStyle				= new GUIStyle[5];
		for (int n = 0; n < 5; n++)
			theLogManager.itsLineStyle[n]		= SceneBuilder.MakeStyle("Line" + n);
		theLogManager.itsLineStyle[3].normal.textColor = Color.red;
	}

	// The figure that stands in the player's place at a sortie, hidden below the base until then.
	static GameObject BuildDummy(Vector3 thePosition) {
		GameObject theDummy = SceneBuilder.MakeObject("PlayerDummy", null, thePosition);
		theDummy.AddComponent<NpcCharacterMotor>().itsInitialDirection = 0;
		MakeBillboard(theDummy.transform, "PlayerSprite");
		return theDummy;
	}

	// The sprite a walking character shows: a 4 by 2 atlas of directions and walk frames.
	public static void MakeBillboard(Transform theCharacter, string theAtlas) {
		GameObject thePlane = SceneBuilder.MakeObject("BillboardPlane", theCharacter, new Vector3(0, 0.5f, 0));
		thePlane.AddComponent<MeshFilter>();
		thePlane.AddComponent<MeshRenderer>().sharedMaterial = SceneBuilder.MakeMaterial(theAtlas);
		thePlane.AddComponent<UnitPlaneUtil>().itsUvRect = new Rect(0, 0, 1, 1);
		thePlane.AddComponent<BillboardPlaneController>();
	}

	//----基地の設備--------

	// Seen only from inside: the line lies between the door row and the chamber's first row, off
	// the grid, as the controller never yields while the player rests on it. The model warps away when
	// the sortie starts here.
	static GameObject BuildA26Chamber(GameObject thePlayer) {
		GameObject theChamber = SceneBuilder.MakeObject("A26Chamber", null);
		A26ChamberController theController = theChamber.AddComponent<A26ChamberController>();
		AudioSource theAmbience = theChamber.AddComponent<AudioSource>();
		theController.itsTarget = thePlayer;
		theController.itsLimitLine = 1.5f;
		theAmbience.clip = SceneBuilder.MakeSound("ChamberSound", 4);
		theAmbience.loop = true;

		GameObject theModel = SceneBuilder.MakeObject("A26Model", theChamber.transform, HomeBaseMap.CellOf('a'));
		theModel.AddComponent<MeshFilter>();
		theModel.AddComponent<MeshRenderer>().sharedMaterial = SceneBuilder.MakeMaterial("A26Material");
		A26ModelController theModelController = theModel.AddComponent<A26ModelController>();
		theModel.AddComponent<AudioSource>().clip = SceneBuilder.MakeSound("WarpSound", 1);
		theModel.AddComponent<BoxCollider>();
		theModel.AddComponent<FieldCollisionAction>().itsType = 1;
		theModelController.itsLampR = MakeLamp("LampR", theModel.transform, 0.3f);
		theModelController.itsLampL = MakeLamp("LampL", theModel.transform, -0.3f);
		return theChamber;
	}

	static GameObject MakeLamp(string theName, Transform theModel, float theX) {
		GameObject theLamp = SceneBuilder.MakeObject(theName, theModel, new Vector3(theX, 0.6f, 0));
		theLamp.AddComponent<MeshFilter>();
		theLamp.AddComponent<MeshRenderer>().sharedMaterial = SceneBuilder.MakeMaterial("LampMaterial");
		return theLamp;
	}

	// Circling it clockwise about five laps lights Object5 and the luck of the next battle.
	static GameObject BuildShrine(GameObject thePlayer, LuckyShrine theLuckyShrine) {
		GameObject theShrine = SceneBuilder.MakeObject("HallShrine", null, HomeBaseMap.CellOf('H'));
		HallShrineController theController = theShrine.AddComponent<HallShrineController>();
		theShrine.AddComponent<AudioSource>().clip = SceneBuilder.MakeSound("ChimeSound", 2);
		theShrine.AddComponent<SphereCollider>();
		theShrine.AddComponent<FieldCollisionAction>().itsType = 1;
		theController.itsTarget = thePlayer;
		theController.itsLuckyShrine = theLuckyShrine;

		GameObject theObject5 = SceneBuilder.MakeObject("Object5", theShrine.transform, new Vector3(0, 1, 0));
		theObject5.AddComponent<MeshFilter>();
		theObject5.AddComponent<MeshRenderer>().sharedMaterial = SceneBuilder.MakeMaterial("Object5Material");
		theObject5.AddComponent<Object5Motor>().itsTurnSpeed = 45;
		theController.itsObject5 = theObject5;
		return theShrine;
	}

	// The window's camera zooms in behind the dialog window when it opens; it starts off.
	static GameObject BuildSubWindow() {
		GameObject theWindow = SceneBuilder.MakeObject("SubWindow", null, new Vector3(0, -50, 0));
		theWindow.AddComponent<SubWindowController>();
		GameObject theCameraObject = SceneBuilder.MakeObject("SubWindowCamera", theWindow.transform, new Vector3(0, 0, -3));
		Camera theCamera = theCameraObject.AddComponent<Camera>();
		theCamera.rect = new Rect(0.37f, 0.651f, 0.01f, 0.01f);
		theCamera.depth = 1;
		theCamera.enabled = false;
		theCameraObject.AddComponent<ScreenManagerCamera>();
		GameObject theLight = SceneBuilder.MakeObject("SubWindowLight", theWindow.transform, new Vector3(0, 2, -2));
		theLight.AddComponent<Light>().enabled = false;
		return theWindow;
	}

}
