/*
 * Holds an external luck value and, after a 5 second delay, recomputes the luck level every 30
 * seconds through the overridable GetLuckLevel. When the level changes it broadcasts SetLuckLevel
 * to this object and its children. Subclasses supply setup through SetupLuckLevel, which runs from
 * Awake.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class LuckManager : MonoBehaviour {
   int itsExternalLuck;
   int itsLuckLevel;

	public virtual void Awake() {
      itsExternalLuck = 0;
      itsLuckLevel = 0;
      SetupLuckLevel();
	}

   public virtual void Start() {
      StartCoroutine(MessageSequence());
   }

   IEnumerator MessageSequence() {
      int theNewLevel;

      yield return new WaitForSeconds(5f);
      for ( ; ; ) {
         theNewLevel = GetLuckLevel(itsExternalLuck);
         if (theNewLevel != itsLuckLevel) {
            itsLuckLevel = theNewLevel;
            BroadcastMessage("SetLuckLevel", itsLuckLevel, SendMessageOptions.DontRequireReceiver);
            if (Application.isEditor) print(tag + ":LuckLevel = " + itsLuckLevel.ToString("D"));
         }
         yield return new WaitForSeconds(30f);
      }
   }

   /// <summary>
   /// Hook run once from Awake; the base version does nothing.
   /// </summary>
   protected virtual void SetupLuckLevel() {}

   /// <summary>
   /// The base version always yields 0, so no SetLuckLevel broadcast is ever sent.
   /// </summary>
   protected virtual int GetLuckLevel(int theExternalLuck) {
      return 0;
   }

   public virtual void SetExternalLuck(int theExternalLuck) {
      itsExternalLuck = theExternalLuck;
   }

   public virtual int RefLuckLevel() {
      return itsLuckLevel;
   }
}
