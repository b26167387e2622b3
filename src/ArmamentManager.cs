/*
 * Equips this object with armaments and shows their names on the battle console. At start it
 * instantiates the store prefab, spawns slot 0 from store item 0 and slots 1–12 from a saved
 * integer table as children of this object, builds a label for each slot, then destroys the store.
 * OnGUI lists the first ten slot labels inside the console panel only while BattleFieldManager
 * reports the console active, with a ">" beside the selected slot. SelectArmament changes the
 * current slot and returns its ArmamentAction, and SetDisplayActive controls both the marker and
 * the selection sound.
 */
using UnityEngine;
using System;
using System.Collections;

public class ArmamentManager : MonoBehaviour
{
	public GameObject itsArmamentStore;
	public GameObject itsConsole;

	public AudioClip itsSelectSoundClip;
	public float itsSelectSoundVolume;

	public GUIStyle ItsInfoStyle0;
	public GUIStyle ItsInfoStyle1;

	private int[] itsEquippedIndex;
	private ArmamentAction[] itsEquippedArmaments;
	private string[] itsArmamentNames;
	private int itsArmamentIndex;

	private BattleFieldManager itsBattleFieldManager;
	private AudioSource itsConsoleAudioSource;

	private bool isDisplayActive;
	private Matrix4x4 itsGuiMatrix;

	public void Awake()
	{
		// OnGUI places every control in a fixed Rect, so the layout pass is turned off.
		useGUILayout = false;

		itsArmamentIndex = 0;

		isDisplayActive = false;
	}

	public IEnumerator Start()
	{
		ArmamentStoreManager anArmamentStore = (Instantiate(itsArmamentStore)).GetComponent<ArmamentStoreManager>();
		itsBattleFieldManager = itsConsole.GetComponent<BattleFieldManager>();
		itsConsoleAudioSource = itsConsole.GetComponent<AudioSource>();
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);

		// Thirteen slots: slot 0 always comes from store item 0, and slots 1–12 come from the
		// saved table.
		itsEquippedIndex = new int[13];
		itsEquippedArmaments = new ArmamentAction[13];
		itsArmamentNames = new String[13];

		// The arrays are allocated before this yield, so an OnGUI pass that runs in the meantime
		// finds null slots and draws nothing for them.
		yield return null;

		itsEquippedIndex[0] = 0;
		GameObject anArmamentPrefab = anArmamentStore.GetItem(0);
		GameObject anArmament;

		// Armaments whose offset mode is set spawn 2.2 units along this object's up axis, and the
		// others spawn at its origin.
		if (((ArmamentAction)(anArmamentPrefab.GetComponent(typeof(ArmamentAction)))).GetOffsetMode())
		{
			anArmament = (Instantiate(anArmamentPrefab,
					transform.position + transform.up * 2.2f,
					transform.rotation));
		}
		else
		{
			anArmament = (Instantiate(anArmamentPrefab,
					transform.position,
					transform.rotation));
		}

		// Parenting makes each armament follow this object's movement.
		anArmament.transform.parent = transform;
		itsEquippedArmaments[0] = (ArmamentAction)anArmament.GetComponent(typeof(ArmamentAction));
		itsEquippedArmaments[0].SetLayer(gameObject.layer);
		// Slot 0's label always carries the level suffix, e.g. "0 : X_3" for display name X at
		// level 3.
		itsArmamentNames[0] = "0 : " + itsEquippedArmaments[0].GetDisplayName() +
				"_" + itsEquippedArmaments[0].GetPlayerLevel();

		int[] anIntTable = UserPrefsManager.GetIntTable("01B00");

		for (int i = 1; i < 13; i ++)
		{
			itsEquippedIndex[i] = 0;
			itsEquippedArmaments[i] = null;
			itsArmamentNames[i] = "-";

			// Table entry i-1 feeds slot i, so a table of 5 entries fills slots 1–5 and leaves
			// 6–12 at index 0 with the label "-".
			if ((anIntTable != null) && (i <= anIntTable.Length))
			{
				itsEquippedIndex[i] = anIntTable[i - 1];

				// A zero or negative stored index leaves the slot empty.
				if (0 < itsEquippedIndex[i])
				{
					if (itsEquippedIndex[i] < anArmamentStore.GetSize())
					{
						anArmamentPrefab = anArmamentStore.GetItem(itsEquippedIndex[i]);

						if (((ArmamentAction)(anArmamentPrefab.GetComponent(typeof(ArmamentAction)))).GetOffsetMode())
						{
							// The extra -0.01 along forward places these slightly behind slot 0's
							// position.
							anArmament = (Instantiate(anArmamentPrefab,
									transform.position + transform.up * 2.2f + transform.forward * -0.01f,
									transform.rotation));
						}
						else
						{
							anArmament = (Instantiate(anArmamentPrefab,
									transform.position + transform.forward * -0.01f,
									transform.rotation));
						}

						anArmament.transform.parent = transform;
						ArmamentAction anArmamentAction = (ArmamentAction)anArmament.GetComponent(typeof(ArmamentAction));
						anArmamentAction.SetLayer(gameObject.layer);
						itsArmamentNames[i] = i.ToString("D") + " : " + anArmamentAction.GetDisplayName();

						// The level suffix is added only for armaments that have more than one
						// level.
						if (1 < anArmamentAction.GetMaxLevel())
						{
							itsArmamentNames[i] += "_" + anArmamentAction.GetPlayerLevel();
						}
						itsEquippedArmaments[i] = anArmamentAction;
					}
					else
					{
						// An index at or beyond the store size spawns nothing; the slot is reset
						// to 0 and labelled "?" so it cannot be selected.
						itsEquippedIndex[i] = 0;
						itsArmamentNames[i] = "?";
					}
				}
			}
		}

		// The store is only needed for its prefabs, so it is removed once every slot has been
		// spawned.
		Destroy(anArmamentStore.gameObject);
	}

	public void OnGUI()
	{
		GUI.matrix = itsGuiMatrix;

		if (itsBattleFieldManager.RefConsoleActive())
		{
			GUI.BeginGroup(new Rect(610, 310, 180, 180), String.Empty);

			// Only slots 0–9 get a row, at 18 px each, so slots 10–12 are never listed and the
			// marker is hidden while one of them is selected.
			for (int i = 0; i < 10; i ++)
			{
				if (itsEquippedArmaments[i])
				{
					// Style 1 is used while the armament's status is true, and style 0 otherwise.
					if (itsEquippedArmaments[i].GetStatus())
					{
						GUI.Label(new Rect(20, i * 18, 160, 18), itsArmamentNames[i], ItsInfoStyle1);
					}
					else
					{
						GUI.Label(new Rect(20, i * 18, 160, 18), itsArmamentNames[i], ItsInfoStyle0);
					}
				}
			}

			if ((isDisplayActive) && (itsArmamentIndex < 10))
			{
				 GUI.Label(new Rect(5, itsArmamentIndex * 18, 15, 18), ">", ItsInfoStyle0);
			}

			GUI.EndGroup();
		}
	}

	public ArmamentAction SelectArmament(int theIndex)
	{
		// Only slot 0 or a slot with a positive validated index can be selected; for an empty slot
		// the current selection stays, e.g. asking for empty slot 4 while slot 2 is selected
		// returns slot 2's armament.
		if ((theIndex == 0) || (0 < itsEquippedIndex[theIndex]))
		{
			if (theIndex != itsArmamentIndex)
			{
				if (isDisplayActive)
				{
					// The sound plays only when the selection actually changes and the display is
					// active.
					itsConsoleAudioSource.PlayOneShot(itsSelectSoundClip, itsSelectSoundVolume);
				}
				itsArmamentIndex = theIndex;
			}
		}

		// Because selection is limited to slots that spawned an armament, the result is non-null
		// once Start has finished.
		return itsEquippedArmaments[itsArmamentIndex];
	}

	public void SetDisplayActive(bool theValue)
	{
		isDisplayActive = theValue;
	}

	/// <summary>
	/// Replaces the matrix taken from ScreenManager in Start; the next OnGUI uses it.
	/// </summary>
	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
}
