/*
 * Holds up to 100 armament prefabs indexed by armament id, plus a persisted list of armament ids
 * kept through UserPrefsManager. Start loads that list or writes a default one; GetSize, GetItem
 * and GetId read it in order, and CountWrecks appends an id once its armament reaches a level
 * above 0, saving the list under the same key.
 */
using System;
using UnityEngine;

[Serializable]
public class ArmamentStoreManager : MonoBehaviour
{
    public GameObject[] itsArmaments;
    private int[] itsOccurrenceTable;
    private int itsEntryCount;

    public ArmamentStoreManager()
    {
        itsArmaments = new GameObject[100];
    }

    public virtual void Start()
    {
        int index = default(int);
        itsOccurrenceTable = UserPrefsManager.GetIntTable("01A00");
        // A stored table counts only if it has exactly 100 entries; entries are read up to the
        // first 0, so [26, 43, 0, ...] gives an entry count of 2.
        if (itsOccurrenceTable != null)
            if (itsOccurrenceTable.Length == 100)
            {
                itsEntryCount = 100;
                index = 0;
                while (index < 100)
                {
                    if (itsOccurrenceTable[index] == 0)
                    {
                        itsEntryCount = index;
                        break;
                    }
                    index++;
                }
            }
            else
                MakeDefaultTable();
        else
            MakeDefaultTable();
    }

    private void MakeDefaultTable()
    {
        itsOccurrenceTable = new int[100];
        // The default list holds only id 26 and is saved at once.
        itsOccurrenceTable[0] = 26;
        itsEntryCount = 1;
        UserPrefsManager.SetIntTable("01A00", itsOccurrenceTable);
    }

    public virtual int GetSize()
    {
        return itsEntryCount;
    }

    public virtual GameObject GetItem(int theIndex)
    {
        int id = default(int);
        id = itsOccurrenceTable[theIndex];
        // Ids of 0 or less stand for an empty slot and give null.
        return id > 0 ? GetItemByEntry(id) : null;
    }

    public virtual GameObject GetItemByEntry(int theEntryIndex)
    {
        GameObject prefab = null;
        prefab = itsArmaments[theEntryIndex];
        // A prefab whose own GetArmamentId differs from its slot is treated as absent.
        if (prefab && prefab.GetComponent<ArmamentAction>().GetArmamentId() != theEntryIndex)
        {
            prefab = null;
        }
        return prefab;
    }

    public virtual int GetId(int theIndex)
    {
        return itsOccurrenceTable[theIndex];
    }

    public virtual int CountWrecks(
        int theWreckId,
        int theWreckCount)
    {
        int level = default(int);
        int i = default(int);
        level = 0;
        if (itsArmaments[theWreckId])
        {
            level = itsArmaments[theWreckId].GetComponent<ArmamentAction>().UpdateTest(theWreckCount);
            // The id is added only when UpdateTest reports a level above 0.
            if (level > 0)
            {
                // Scans for the first free slot, stopping early if the id is already listed; with
                // [26, 43, 0, ...] and id 55, slot 2 becomes 55 and the entry count becomes 3.
                for (i = 0; i < 100; i++)
                    if (itsOccurrenceTable[i] <= 0)
                    {
                        itsOccurrenceTable[i] = theWreckId;
                        itsEntryCount = i + 1;
                        UserPrefsManager.SetIntTable("01A00", itsOccurrenceTable);
                        break;
                    }
                    else if (itsOccurrenceTable[i] == theWreckId)
                        break;
            }
        }
        return level;
    }

    public virtual int TestWrecks()
    {
        int count = default(int);
        GameObject prefab = null;
        ArmamentAction action = null;
        int i = default(int);
        count = 0;
        for (i = 0; i < 100; i++)
        {
            prefab = itsArmaments[i];
            if (prefab)
            {
                action = prefab.GetComponent<ArmamentAction>();
                // Only prefabs whose id matches their slot are summed; mismatches are reported
                // only in the editor.
                if (action.GetArmamentId() == i)
                    count += action.GetWreckCount();
                else if (Application.isEditor)
                    print(
                        "Invalid armament id " +
                        (action.GetArmamentId() + (" in slot " + i))
                    );
            }
        }
        return count;
    }

    public virtual void Main()
    {
    }
}
