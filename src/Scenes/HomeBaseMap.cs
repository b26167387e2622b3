using UnityEngine;

/// <summary>
/// The base on the grid, one character a cell, north row first: the hall with the A26 chamber
/// beyond its door (z above 1), and the warehouse beyond the side door (x below -2, where the
/// warehouse lights shine). Each part is a map chunk template that its loader clones when the
/// player reaches the loader's cell.
/// </summary>
public static class HomeBaseMap {

	// # wall  . floor  @ start  D door  S side door  L locked door  P placard (read facing north)
	// l warehouse light  a A26 model  H shrine; the people (HomeBasePeople) stand on R the lab,
	// M mail, G mini game, V settings, K knowledge, W helper and E the gate
	static readonly string[] itsRows = {
		"      ########",
		"      #..a...#",
		"      #R.....#",
		"########D######",
		"#.l...S.@...P.#",
		"#.....#......G#",
		"#E....#M.....V#",
		"#..l..#..H...K#",
		"###L###.....W.#",
		"      #########",
	};
	const int itsWest = -8;		// 最初の列のx
	const int itsNorth = 4;		// 最初の行のz

	public static Vector3 CellOf(char theMark) {
		for (int theRow = 0; theRow < itsRows.Length; theRow++) {
			int theColumn = itsRows[theRow].IndexOf(theMark);
			if (0 <= theColumn)
				return new Vector3(itsWest + theColumn, 0, itsNorth - theRow);
		}
		return Vector3.zero;
	}

	/// <summary>
	/// The map container with the two loaders: the hall's at the start cell, the warehouse's at
	/// the side door. The chunk templates go under theTemplates.
	/// </summary>
	public static GameObject Build(Transform theTemplates, GameObject thePlayer) {
		GameObject theHall = SceneBuilder.MakeObject("MapChunk_Hall", theTemplates);
		GameObject theWarehouse = SceneBuilder.MakeObject("MapChunk_Warehouse", theTemplates);
		Material theWallMaterial = SceneBuilder.MakeMaterial("WallMaterial");
		Material theFloorMaterial = SceneBuilder.MakeMaterial("FloorMaterial");
		Material theDoorMaterial = SceneBuilder.MakeMaterial("DoorMaterial");
		AudioClip theDoorSound = SceneBuilder.MakeSound("DoorSound", 0.3f);

		for (int theRow = 0; theRow < itsRows.Length; theRow++) {
			for (int theColumn = 0; theColumn < itsRows[theRow].Length; theColumn++) {
				char theMark = itsRows[theRow][theColumn];
				Vector3 theCell = new Vector3(itsWest + theColumn, 0, itsNorth - theRow);
				Transform theChunk = (theCell.x < -2) ? theWarehouse.transform : theHall.transform;
				// Walls block by their collider; the locked door carries its own floor and wall.
				if (theMark == '#') {
					GameObject theWall = MakeBlock("Wall", theChunk, theCell, theWallMaterial);
					theWall.AddComponent<BoxCollider>();
					theWall.AddComponent<FieldCollisionAction>().itsType = 1;
				}else if (theMark != ' ' && theMark != 'L') {
					MakeBlock("Floor", theChunk, theCell + Vector3.down * 0.5f, theFloorMaterial);
				}

				switch (theMark) {
				case 'D':
					GameObject theDoor = SceneBuilder.MakeObject("Door", theChunk, theCell);
					theDoor.AddComponent<FieldDoorAction>();
					theDoor.AddComponent<AudioSource>().clip = theDoorSound;
					MakeLeaf("FieldDoorR", theDoor.transform, new Vector3(0.25f, 0, 0), theDoorMaterial);
					MakeLeaf("FieldDoorL", theDoor.transform, new Vector3(-0.25f, 0, 0), theDoorMaterial);
					break;
				case 'S':
					// A side door stands in a north-south wall and shows its leaves on both faces.
					GameObject theSideDoor = SceneBuilder.MakeObject("SideDoor", theChunk, theCell);
					theSideDoor.transform.rotation = Quaternion.Euler(0, 90, 0);
					theSideDoor.AddComponent<FieldSideDoorAction>();
					theSideDoor.AddComponent<AudioSource>().clip = theDoorSound;
					MakeLeaf("FieldDoorR1", theSideDoor.transform, new Vector3(0.25f, 0, -0.5f), theDoorMaterial);
					MakeLeaf("FieldDoorL1", theSideDoor.transform, new Vector3(-0.25f, 0, -0.5f), theDoorMaterial);
					MakeLeaf("FieldDoorR2", theSideDoor.transform, new Vector3(0.25f, 0, 0.5f), theDoorMaterial);
					MakeLeaf("FieldDoorL2", theSideDoor.transform, new Vector3(-0.25f, 0, 0.5f), theDoorMaterial);
					break;
				case 'L':
					// Closed: only the shut door shows and its wall blocks, until DoorOpen(true).
					GameObject theLockedDoor = SceneBuilder.MakeObject("LockedDoor", theChunk, theCell);
					theLockedDoor.AddComponent<FieldLockedDoorAction>();
					theLockedDoor.AddComponent<AudioSource>().clip = theDoorSound;
					MakeBlock("FieldDoorX", theLockedDoor.transform, Vector3.zero, theDoorMaterial);
					MakeLeaf("FieldDoorR", theLockedDoor.transform, new Vector3(0.25f, 0, 0), theDoorMaterial);
					MakeLeaf("FieldDoorL", theLockedDoor.transform, new Vector3(-0.25f, 0, 0), theDoorMaterial);
					MakeBlock("FloorPlane", theLockedDoor.transform, Vector3.down * 0.5f, theFloorMaterial);
					foreach (string theHidden in new string[] { "FieldDoorR", "FieldDoorL", "FloorPlane" })
						theLockedDoor.transform.Find(theHidden).GetComponent<Renderer>().enabled = false;
					GameObject theWallCollision = SceneBuilder.MakeObject("WallCollision", theLockedDoor.transform, Vector3.zero);
					theWallCollision.AddComponent<BoxCollider>();
					theWallCollision.AddComponent<FieldCollisionAction>().itsType = 1;
					break;
				case 'P':
					GameObject thePlacard = SceneBuilder.MakeObject("Placard", theChunk, theCell);
					FieldPlacardAction thePlacardAction = thePlacard.AddComponent<FieldPlacardAction>();
					thePlacardAction.itsPlacardPicture = SceneBuilder.MakePicture("Placard", 320, 160);
					thePlacardAction.itsPlacardAplPicture = SceneBuilder.MakePicture("PlacardApl", 320, 160);
					thePlacard.AddComponent<AudioSource>().clip = SceneBuilder.MakeSound("PlacardSound", 0.3f);
					thePlacard.AddComponent<ScreenManagerGui>();
					break;
				case 'l':
					GameObject theLight = SceneBuilder.MakeObject("WarehouseLight", theChunk, theCell + Vector3.up * 2);
					theLight.AddComponent<Light>();
					theLight.AddComponent<WarehouseLightController>().itsTarget = thePlayer.transform;
					break;
				}
			}
		}

		GameObject theMap = SceneBuilder.MakeObject("Map", null);
		MakeLoader("MapLoader_Hall", theMap.transform, CellOf('@'), theHall, thePlayer);
		MakeLoader("MapLoader_Warehouse", theMap.transform, CellOf('S'), theWarehouse, thePlayer);
		return theMap;
	}

	//----部品--------

	static GameObject MakeBlock(string theName, Transform theParent, Vector3 thePosition, Material theMaterial) {
		GameObject theBlock = SceneBuilder.MakeObject(theName, theParent, thePosition);
		theBlock.AddComponent<MeshFilter>();
		theBlock.AddComponent<MeshRenderer>().sharedMaterial = theMaterial;
		return theBlock;
	}

	// A door leaf shows half of the closed door's picture, whose full rect is its itsUvRect.
	static GameObject MakeLeaf(string theName, Transform theDoor, Vector3 thePosition, Material theMaterial) {
		GameObject theLeaf = MakeBlock(theName, theDoor, thePosition, theMaterial);
		theLeaf.AddComponent<UnitPlaneUtil>().itsUvRect = new Rect(0, 0, 1, 1);
		return theLeaf;
	}

	static void MakeLoader(string theName, Transform theMap, Vector3 theCell, GameObject theChunk, GameObject thePlayer) {
		FieldMapLoader theLoader = SceneBuilder.MakeObject(theName, theMap, theCell).AddComponent<FieldMapLoader>();
		theLoader.itsMap = theChunk;
		theLoader.itsTarget = thePlayer;
	}

}
