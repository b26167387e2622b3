/*
 * Uses the external luck value directly as the luck level.
 */
using UnityEngine;

[System.Serializable]
public class LuckManagerE : LuckManager {
   protected override int GetLuckLevel(int theExternalLuck) {
      return theExternalLuck;
   }
}
