/*
 * Build makes a screen camera, a main camera with a fader plane built from its transform, and a
 * title object carrying the manager and the prefs, audio and screen GUI components. It then fills
 * the manager's fields with the fader, the loaded texts, the made sounds with their volumes, the
 * styles and the pictures. Only after that are the three objects handed together to
 * SceneBuilder.Activate.
 */
using UnityEngine;

/// <summary>
/// The title screen with its nine save slots: the letterbox camera, the main camera with the
/// fader plane, and the title object that runs the menu.
/// </summary>
public static class EntranceHallScene {

	public static void Build() {
		GameObject theScreenCamera = SceneBuilder.MakeScreenCamera();
		GameObject theMainCamera = SceneBuilder.MakeMainCamera(null, new Rect(0, 0, 1, 1));
		GameObject theFaderPlane = SceneBuilder.MakeFaderPlane(theMainCamera.transform);

		GameObject theTitle = SceneBuilder.MakeObject("Title", null);
		EntranceHallManager theManager = theTitle.AddComponent<EntranceHallManager>();
		theTitle.AddComponent<UserPrefsManager>();
		theTitle.AddComponent<AudioSource>();
		theTitle.AddComponent<ScreenManagerGui>();

		theManager.itsFaderPlane			= theFaderPlane;
		theManager.itsHelpTexts				= SceneBuilder.LoadTexts("EntranceHall/Help");
		theManager.itsVersionTextData		= SceneBuilder.LoadText("EntranceHall/Version.txt");
		// Each clip is paired with its volume. As in EnemyPrefabs.MakeEffect, MakeSound's second
		// argument is the clip's length in seconds, so the select sound lasts 0.1 and the opening
		// sound 2.
		theManager.itsSelectSoundClip		= SceneBuilder.MakeSound("SelectSound", 0.1f);
		theManager.itsSelectSoundVolume		= 0.5f;
		theManager.itsDeleteSoundClip		= SceneBuilder.MakeSound("DeleteSound", 0.3f);
		theManager.itsDeleteSoundVolume		= 0.5f;
		theManager.itsReadySoundClip		= SceneBuilder.MakeSound("ReadySound", 0.3f);
		theManager.itsReadySoundVolume		= 0.5f;
		theManager.itsOpeningSoundClip		= SceneBuilder.MakeSound("OpeningSound", 2);
		theManager.itsOpeningSoundVolume	= 0.8f;
		theManager.itsDisplayStyle			= SceneBuilder.MakeStyle("Display");
		theManager.itsHiliteStyle			= SceneBuilder.MakeStyle("Hilite");
		theManager.itsDimStyle				= SceneBuilder.MakeStyle("Dim");
		theManager.itsEditingStyle			= SceneBuilder.MakeStyle("Editing");
		theManager.itsMessageStyle			= SceneBuilder.MakeStyle("Message");
		theManager.itsInformStyle			= SceneBuilder.MakeStyle("Inform");
		theManager.itsLoadingStyle			= SceneBuilder.MakeStyle("Loading");
		theManager.itsVersionStyle			= SceneBuilder.MakeStyle("Version");
		theManager.itsHelpStyle				= SceneBuilder.MakeStyle("Help");
		theManager.itsPageLtStyle			= SceneBuilder.MakeStyle("PageLt");
		theManager.itsPageRtStyle			= SceneBuilder.MakeStyle("PageRt");
		theManager.itsButtonStyle			= SceneBuilder.MakeStyle("Button");
		theManager.itsBlankButtonPicture	= SceneBuilder.MakePicture("BlankButton", 96, 32);
		theManager.itsEditFieldPicture		= SceneBuilder.MakePicture("EditField", 500, 30);
		theManager.itsByePicture			= SceneBuilder.MakePicture("Bye", 200, 100);

		// This comes last, so every manager field is already set when the objects are handed over.
		SceneBuilder.Activate(theScreenCamera, theMainCamera, theTitle);
	}

}
