/*
 * Drives the player ship by turning input into thrust, rotation, firing and armament selection,
 * and by showing short timed messages on the HUD. Start runs a coroutine that waits for the
 * console's BattleFieldManager to become active and for the entry portal to finish. It then
 * briefly fires armament slots 10 to 12 and only afterwards enables control. Until then, and again
 * after leaving or dying, Update keeps the ship still. LifeGone, PortalClosed and OnDestroy each
 * report how the run ended to the BattleFieldManager through ReturnToHome.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GamePlayerController2 : MonoBehaviour {
   public GameObject itsConsole;
   public AudioClip itsReadySoundClip;
   public float itsReadySoundVolume;
   public GUIStyle itsHudStyle;
   [System.NonSerialized]
   static string[] itsSelectButtonName;
   ThrustMotor itsThrustMotor;
   ArmamentManager itsArmamentManager;
   ArmamentAction itsArmamentAction;
   EntryPortalController itsEntryPortal;
   ReturnPortalController itsReturnPortal;
   BattleFieldManager itsBattleFieldManager;
   string[] itsHudString;
   float[] itsHudLimit;
   int itsHudCurrent;
   bool itsAutoFireFlag;
   int itsEndStatus;
   bool isControllEnable;
   Matrix4x4 itsGuiMatrix;

   public virtual void Awake() {
      int n;

      if (null == itsSelectButtonName) {
          itsSelectButtonName = new string[10];
         for (n = 0; n < 10; n++) itsSelectButtonName[n] = "Select" + n.ToString("D");
      }
      itsThrustMotor = GetComponent<ThrustMotor>();
      itsArmamentManager = GetComponent<ArmamentManager>();
      itsHudString = new string[5];
      itsHudString[0] = string.Empty;
      itsHudString[1] = string.Empty;
      itsHudString[2] = string.Empty;
      itsHudString[3] = string.Empty;
      itsHudString[4] = string.Empty;
      itsHudLimit = new float[5];
      itsHudLimit[0] = 0;
      itsHudLimit[1] = 0;
      itsHudLimit[2] = 0;
      itsHudLimit[3] = 0;
      itsHudLimit[4] = 0;
      // Starts at the last of the five ring slots so the first SetHudString wraps to slot 0.
      itsHudCurrent = 4;
      itsAutoFireFlag = false;
      itsEndStatus = 0;
      isControllEnable = false;
   }

   public virtual IEnumerator Start() {
      itsEntryPortal = transform.Find("EntryPortal").GetComponent<EntryPortalController>();
      itsReturnPortal = transform.Find("ReturnPortal").GetComponent<ReturnPortalController>();
      itsBattleFieldManager = itsConsole.GetComponent<BattleFieldManager>();
      itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
      // Waits half a second, then polls the console every frame until it reports active.
      yield return new WaitForSeconds(0.5f);
      while (!itsBattleFieldManager.RefConsoleActive()) yield return null;
      yield return StartCoroutine(itsEntryPortal.OpenPortal());
      while (itsEntryPortal) yield return null;
      itsArmamentAction = itsArmamentManager.SelectArmament(0);
      yield return null;
      // Slots 10 to 12 are each tried in turn. Any armament whose id is not 26 gets
      // itsAutoFireFlag set, which Update turns into a one-frame trigger pull while control is
      // still off. It also posts a HUD line such as "Start Name_2" when the max level is above 1,
      // then reselects slot 0.
      itsArmamentAction = itsArmamentManager.SelectArmament(10);
      if (itsArmamentAction.GetArmamentId() != 26) {
         itsAutoFireFlag = true;
         if (1 < itsArmamentAction.GetMaxLevel()) SetHudString("Start " + itsArmamentAction.GetDisplayName() + "_" + itsArmamentAction.GetPlayerLevel());
         else SetHudString("Start " + itsArmamentAction.GetDisplayName());
         yield return new WaitForSeconds(0.1f);
         itsArmamentAction = itsArmamentManager.SelectArmament(0);
         yield return null;
      }
      itsArmamentAction = itsArmamentManager.SelectArmament(11);
      if (itsArmamentAction.GetArmamentId() != 26) {
         itsAutoFireFlag = true;
         if (1 < itsArmamentAction.GetMaxLevel()) SetHudString("Start " + itsArmamentAction.GetDisplayName() + "_" + itsArmamentAction.GetPlayerLevel());
         else SetHudString("Start " + itsArmamentAction.GetDisplayName());
         yield return new WaitForSeconds(0.1f);
         itsArmamentAction = itsArmamentManager.SelectArmament(0);
         yield return null;
      }
      itsArmamentAction = itsArmamentManager.SelectArmament(12);
      if (itsArmamentAction.GetArmamentId() != 26) {
         itsAutoFireFlag = true;
         if (1 < itsArmamentAction.GetMaxLevel()) SetHudString("Start " + itsArmamentAction.GetDisplayName() + "_" + itsArmamentAction.GetPlayerLevel());
         else SetHudString("Start " + itsArmamentAction.GetDisplayName());
         yield return new WaitForSeconds(0.1f);
         itsArmamentAction = itsArmamentManager.SelectArmament(0);
         yield return null;
      }
      // Input is enabled only after the start sequence, together with the ready sound and message.
      itsArmamentManager.SetDisplayActive(true);
      isControllEnable = true;
      AudioSource.PlayClipAtPoint(itsReadySoundClip, transform.position, itsReadySoundVolume);
      SetHudString("Ready");
   }

   public virtual void Update() {
      int selected;
      int button;

      if (isControllEnable) {
         // Holding "Void" cuts thrust, turn and trigger even though control is enabled.
         if (Input.GetButton("Void")) {
            if (itsThrustMotor) {
               itsThrustMotor.SetThrust(0);
               itsThrustMotor.SetRotate(0);
            }
            if (itsArmamentAction) itsArmamentAction.SetTrigger(false);
         } else {
            if (itsThrustMotor) {
                itsThrustMotor.SetThrust(Input.GetAxis("Thrust"));
                itsThrustMotor.SetRotate(Input.GetAxis("Turn"));
            }
            if (itsArmamentAction) itsArmamentAction.SetTrigger(Input.GetButton("Fire"));
            selected = 10;
            // The scan runs from 9 down to 0, so the lowest pressed index wins; 10 means none was
            // pressed. For example, if 3 and 7 go down in the same frame, slot 3 is selected.
            for (button = 9; 0 <= button; button--) if (Input.GetButtonDown(itsSelectButtonName[button])) selected = button;
            if (selected < 10) {
                // Releases the trigger on the old armament so it doesn't keep firing after the
                // switch.
                itsArmamentAction.SetTrigger(false);
                itsArmamentAction = itsArmamentManager.SelectArmament(selected);
            }
            if (Input.GetButtonDown("Break")) {
                // Control is dropped and LeaveForHome broadcast only when the return portal
                // reports that it opened.
                if (itsReturnPortal.OpenPortal()) {
                    isControllEnable = false;
                    BroadcastMessage("LeaveForHome", SendMessageOptions.DontRequireReceiver);
                }
            }
         }
      } else {
         if (itsThrustMotor) {
            itsThrustMotor.SetThrust(0);
            itsThrustMotor.SetRotate(0);
         }
         if (itsArmamentAction) {
            // The auto-fire pull lasts exactly one frame: the flag is cleared here, so the next
            // frame releases the trigger.
            if (itsAutoFireFlag) {
               itsArmamentAction.SetTrigger(true);
               itsAutoFireFlag = false;
            } else itsArmamentAction.SetTrigger(false);
         }
      }
   }

   public virtual void OnGUI() {
      int row;
      int slot;

      // The newest message always has the latest expiry, so if it has expired all older ones have
      // too.
      if (Time.time < itsHudLimit[itsHudCurrent]) {
         GUI.depth = 5;
         GUI.matrix = itsGuiMatrix;
         for (row = 0; row < 5; row++) {
            // Walks back from the newest slot with wraparound. For example, with itsHudCurrent 1
            // the rows show slots 1, 0, 4, 3, 2, newest at the top and each older one 20 units
            // lower.
            slot = (int)Mathf.Repeat(itsHudCurrent - row + 5, 5);
            if (Time.time < itsHudLimit[slot])  GUI.Label(new Rect(200, 330 + row * 20, 200, 20), itsHudString[slot], itsHudStyle);
         }
      }
   }

   public virtual void OnDestroy() {
      // A status below 1 means neither PortalClosed nor LifeGone ran, so the exit is still
      // reported as unsuccessful.
      if (itsEndStatus < 1) {
         if (Application.isEditor) print("Illegal EndStatus " + itsEndStatus.ToString());
         if (itsBattleFieldManager) itsBattleFieldManager.ReturnToHome(false);
      }
   }

   public virtual void SetHudString(string theHudString) {
      // Advances the five-slot ring, overwriting the oldest message, and keeps the new one visible
      // for 3 seconds.
      itsHudCurrent = itsHudCurrent >= 4 ? 0 : itsHudCurrent + 1;
      itsHudString[itsHudCurrent] = theHudString;
      itsHudLimit[itsHudCurrent] = Time.time + 3;
   }

   public virtual void LifeEnding() {
      StartCoroutine(LifeEndingSequence());
   }

   /// <summary>
   /// Control is switched off one frame after LifeEnding is called.
   /// </summary>
   IEnumerator LifeEndingSequence() {
      yield return null;
      isControllEnable = false;
   }

   public virtual void LifeGone() {
      // Status 2 marks a loss, so OnDestroy won't report again.
      itsEndStatus = 2;
      itsBattleFieldManager.ReturnToHome(false);
   }

   public virtual void PortalClosed() {
      // Status 1 marks a return through the portal; booty is saved before the successful
      // ReturnToHome.
      itsEndStatus = 1;
      GetComponent<WreckCatcherP>().SaveBooty();
      itsBattleFieldManager.ReturnToHome(true);
   }

   public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
      // Replaces the matrix set in Start; OnGUI applies it from the next frame.
      itsGuiMatrix = theGuiMatrix;
   }
}
