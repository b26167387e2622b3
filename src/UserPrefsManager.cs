/*
 * Stores player settings in PlayerPrefs under one of nine numbered slots by prefixing each key
 * with the slot number, so the same key names hold separate values per slot. Awake loads the
 * selected slot, and the static getters and setters read and write through the static prefix.
 * Until some instance has awakened, that prefix is the undefined one. SetCurrentEntry switches
 * slots and saves at once, while the setters leave saving to SaveEntries.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UserPrefsManager : MonoBehaviour
{
    [NonSerialized]
    private static int itsCurrentEntry;
    [NonSerialized]
    private static string itsCurrentPrefix = "UserPrefs_undefined_";

    public virtual void Awake()
    {
        // The default of 10 is out of range, so a missing key is handled like a bad one: slot 1 is
        // chosen and written back.
        itsCurrentEntry = PlayerPrefs.GetInt("UserPrefs_0_CurrentEntry", 10);
        if (itsCurrentEntry < 1 || 9 < itsCurrentEntry)
        {
            itsCurrentEntry = 1;
            PlayerPrefs.SetInt("UserPrefs_0_CurrentEntry", itsCurrentEntry);
        }
        // Slot 3 gives the prefix UserPrefs_3_, so the key Volume is stored as UserPrefs_3_Volume.
        itsCurrentPrefix = RuntimeServices.op_Addition(RuntimeServices.op_Addition("UserPrefs_", itsCurrentEntry.ToString("D")), "_");
    }

    public virtual void SetCurrentEntry(int theEntry)
    {
        // Only slots 1 to 9 are accepted. An out-of-range or unchanged slot is ignored and nothing
        // is saved.
        if (0 < theEntry && theEntry < 10 && theEntry != itsCurrentEntry)
        {
            itsCurrentEntry = theEntry;
            itsCurrentPrefix = RuntimeServices.op_Addition(RuntimeServices.op_Addition("UserPrefs_", itsCurrentEntry.ToString("D")), "_");
            PlayerPrefs.SetInt("UserPrefs_0_CurrentEntry", itsCurrentEntry);
            PlayerPrefs.Save();
        }
    }

    public virtual int GetCurrentEntry()
    {
        return itsCurrentEntry;
    }

    public virtual string GetStringIndexed(int theIndex, string theKey)
    {
        // Reads from any slot by number without changing the current one; a missing key gives an
        // empty string.
        return PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("UserPrefs_", theIndex.ToString("D")), "_"), theKey), String.Empty);
    }

    public static void SaveEntries()
    {
        PlayerPrefs.Save();
    }

    public static bool HasEntry(string theKey)
    {
        return PlayerPrefs.HasKey(RuntimeServices.op_Addition(itsCurrentPrefix, theKey));
    }

    public static void DeleteEntry(string theKey)
    {
        PlayerPrefs.DeleteKey(RuntimeServices.op_Addition(itsCurrentPrefix, theKey));
    }

    public static int GetIntEntry(string theKey, int theDefaultValue)
    {
        return PlayerPrefs.GetInt(RuntimeServices.op_Addition(itsCurrentPrefix, theKey), theDefaultValue);
    }

    public static float GetFloatEntry(string theKey, float theDefaultValue)
    {
        return PlayerPrefs.GetFloat(RuntimeServices.op_Addition(itsCurrentPrefix, theKey), theDefaultValue);
    }

    public static string GetStringEntry(string theKey, string theDefaultValue)
    {
        return PlayerPrefs.GetString(RuntimeServices.op_Addition(itsCurrentPrefix, theKey), theDefaultValue);
    }

    public static void SetIntEntry(string theKey, int theValue)
    {
        PlayerPrefs.SetInt(RuntimeServices.op_Addition(itsCurrentPrefix, theKey), theValue);
    }

    public static void SetFloatEntry(string theKey, float theValue)
    {
        PlayerPrefs.SetFloat(RuntimeServices.op_Addition(itsCurrentPrefix, theKey), theValue);
    }

    public static void SetStringEntry(string theKey, string theValue)
    {
        PlayerPrefs.SetString(RuntimeServices.op_Addition(itsCurrentPrefix, theKey), theValue);
    }

    public static int[] GetIntTable(string theKey)
    {
        string data = null;
        string[] dataTable = null;
        int[] theTable = null;
        int cnt = default(int);
        data = GetStringEntry(theKey, String.Empty);
        if (0 < data.Length)
        {
            // An empty separator array makes Split break on whitespace, matching the single spaces
            // SetIntTable joins with. A non-numeric piece makes Convert.ToInt32 throw.
            dataTable = data.Split(new char[0]);
            theTable = new int[dataTable.Length];
            for (cnt = 0; cnt < dataTable.Length; cnt++)
            {
                theTable[cnt] = Convert.ToInt32(dataTable[cnt]);
            }
        }
        else
        {
            // A missing or empty entry returns null, not an empty array.
            theTable = null;
        }
        return theTable;
    }

    public static void SetIntTable(string theKey, int[] theTable)
    {
        string data = null;
        string[] dataTable = null;
        int cnt = default(int);
        data = String.Empty;
        if (theTable != null && 0 < theTable.Length)
        {
            dataTable = new string[theTable.Length];
            for (cnt = 0; cnt < theTable.Length; cnt++)
            {
                dataTable[cnt] = theTable[cnt].ToString("D");
            }
            // The table {3, -1, 20} is stored as "3 -1 20". A null or empty table stores an empty
            // string, which GetIntTable reads back as null.
            data = String.Join(" ", dataTable);
        }
        SetStringEntry(theKey, data);
    }

    public virtual void Main()
    {
    }
}
