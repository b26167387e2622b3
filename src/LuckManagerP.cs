/*
 * Adds an internal luck value to the external one. The internal value is 1 on a lucky day, plus
 * the first two entries of the stored table under "06A02". Setup also writes 1 into that table's
 * third entry and saves it.
 */
using UnityEngine;

[System.Serializable]
public class LuckManagerP : LuckManager {
   [System.NonSerialized]
   public static int itsPlayerLuckLevel;
   int itsInternalLuck;

   protected override void SetupLuckLevel() {
      int[] luckTable = null;

      itsInternalLuck = CalenderManager.TestDate(CalenderManagerDateType.LUCKYDAY) ? 1 : 0;
      luckTable = UserPrefsManager.GetIntTable("06A02");
      if (null != luckTable) {
         // The table is read only when present; a missing table leaves just the lucky-day bonus.
         itsInternalLuck += luckTable[0] + luckTable[1];
         luckTable[2] = 1;
         UserPrefsManager.SetIntTable("06A02", luckTable);
      }
   }

   protected override int GetLuckLevel(int theExternalLuck) {
      // Also stored in the static field so other code can read the current player level.
      itsPlayerLuckLevel = theExternalLuck + itsInternalLuck;
      return itsPlayerLuckLevel;
   }
}
