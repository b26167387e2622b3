/*
 * Loads and saves two user settings under the key "99B00": a volume position from 0 to 1000, and
 * the static meddler-mode flag that PlayerLogManager reads. Between StartVolumeSetting and
 * EndVolumeSetting, Update turns the Thrust axis into volume steps and shows level / 10 on the
 * volume display. An audio clip plays meanwhile, and each change of its position, counted in
 * blocks of 14720 samples, makes the character jump. From block 3 on, once adjusting has ended,
 * the clip fades out.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSettingManager : MonoBehaviour {
	[System.NonSerialized]
	public static bool isMeddlerMode = true;
	private NpcCharacterMotor itsCharacterMotor;
	private AudioVolumeManager itsAudioVolumeManager;
	private SoundVolumeDisplayController itsSoundVolumeDisplayController;
    private AudioSource itsAudioSource;
	private int itsVoluneLevel;
	private float itsFloatDelta;
	private float itsAdjustSpeed;
	private int itsClipPhase;
	private bool isAdjustActive;

	public virtual void Awake() {
		int[] table = null;
		itsCharacterMotor = GetComponent<NpcCharacterMotor>();
		itsAudioVolumeManager = GetComponent<AudioVolumeManager>();
		itsAudioSource = GetComponent<AudioSource>();
		//変数の初期化
		itsVoluneLevel = 80;
		itsFloatDelta = 0;
		itsAdjustSpeed = 5;
		itsClipPhase = 0;
		isAdjustActive = false;
		//ユーザー設定の読み込み
        table = UserPrefsManager.GetIntTable("99B00");
		// Stored values of 1000 or more are positions offset by 1000, so 1850 gives 850. Smaller
		// values are read as a percentage and converted, so 80 becomes LinearToPosition(0.8).
		if(null != table) {
			itsVoluneLevel = table[0];
			isMeddlerMode = 0 < table[1];
			//整合性チェック
			if(1000 > itsVoluneLevel) {
				//前回と同じ値
				itsVoluneLevel = itsAudioVolumeManager.LinearToPosition(itsVoluneLevel * .01f);
			} else {
				//位置指定
				itsVoluneLevel -= 1000;
			}
		} else {
			//標準条件
			itsVoluneLevel = 850;
			// With no entry, the defaults are position 850 and meddler mode on. The stored text
			// holds 1850 and 1, the offset form that SaveSettings writes.
			isMeddlerMode = true;
            //新規の作成
			UserPrefsManager.SetStringEntry("99B00", "1850 1");
		}
	}

	public virtual void Start() {
		//音量表示機能の取得
		itsSoundVolumeDisplayController = transform.Find("SoundVolumeDisplay").GetComponent<SoundVolumeDisplayController>();
		//音量の設定
		itsAudioVolumeManager.SetVolumePosition(itsVoluneLevel);
		//音量表示の設定
		itsSoundVolumeDisplayController.SetValue(itsVoluneLevel / 10);
	}

	/// <summary>
	/// The accumulated delta grows by axis × time × speed, where speed climbs 40 per second up to
	/// 200 and drops back to 5 inside the 0.1 dead zone. Whole units are applied and the fraction
	/// kept: 2.4 adds 2 and leaves 0.4, while -1.3 subtracts 1 and leaves -0.3, because
	/// Mathf.Repeat with length -1 keeps the negative fraction. The level is clamped to 0..1000.
	/// </summary>
	public virtual void Update() {
		float axisValue;
		int newLevel;
		int clipPhase;
		//調整中であるとき
		if (isAdjustActive) {
			//入力値を取得
			axisValue = Input.GetAxis("Thrust");
			//0近辺でないとき
			if (0.1f < Mathf.Abs(axisValue)) {
				//累積値を増加
				itsFloatDelta += axisValue * Time.deltaTime * itsAdjustSpeed;
				//1以上変化したとき
				if(1 <= Mathf.Abs(itsFloatDelta)) {
					//累積値の方向検証
					if(0 < itsFloatDelta) {
						//正方向
						//累積値を変化量に変換し新規値を算出
						newLevel = Mathf.Min(itsVoluneLevel + Mathf.FloorToInt(itsFloatDelta),1000);
						//端数を切り捨て
						itsFloatDelta = Mathf.Repeat(itsFloatDelta,1);
					} else {
						//負方向
						//累積値を変化量に変換し新規値を算出
						newLevel = Mathf.Max(itsVoluneLevel + Mathf.CeilToInt(itsFloatDelta),0);
						//端数を切り捨て
						itsFloatDelta = Mathf.Repeat(itsFloatDelta,-1);
					}
					//値が変化しているか検証
					if (newLevel != itsVoluneLevel) {
						//新規に設定
						itsVoluneLevel = newLevel;
						//音声の調整
						itsAudioVolumeManager.SetVolumePosition(itsVoluneLevel);
						//音量表示の設定
						itsSoundVolumeDisplayController.SetValue(itsVoluneLevel / 10);
					}
				}
				//調節速度を加速
				itsAdjustSpeed = Mathf.Min(itsAdjustSpeed + 10 * 4 * Time.deltaTime, 200);
			} else {
				//調節速度を初期化
				itsAdjustSpeed = 5;
			}
		}
		//音源が再生中であるとき
		if (itsAudioSource.isPlaying) {
			//再生が停止するまで減衰する
			if(1 > itsAudioSource.volume) {
				//減衰を維持
				itsAudioSource.volume = Mathf.Max(itsAudioSource.volume - 4 * Time.deltaTime, 0);
				// A volume below 1 marks a fade: it drops 4 per second, about a quarter second
				// from 0.99, and playback stops below 0.01.
				if(0.01f > itsAudioSource.volume) {
					//再生を停止する
					itsAudioSource.Stop();
				}
			} else {
				//再生途中であるとき
				//再生位置を検査
				//現在位置を取得
				clipPhase = itsAudioSource.timeSamples / 14720;
				//再生位置に変化があるとき
				if(clipPhase != itsClipPhase) {
					//新しい位置に設定
					itsClipPhase = clipPhase;
					//位置に従って演出を分岐
					switch(itsClipPhase) {
					case 0:
						//ジャンプ演出を開始
						itsCharacterMotor.SetJump(0.6f);
						break;
					case 1:
						//ジャンプ演出を開始
						itsCharacterMotor.SetJump(0.4f);
						break;
					case 2:
						//ジャンプ演出を開始
						itsCharacterMotor.SetJump(0.5f);
						break;
					default:
						//ジャンプ演出を開始
						itsCharacterMotor.SetJump(0.3f);
						// While adjusting, the volume stays at 1 so the clip keeps running;
						// otherwise 0.99 switches to the fade branch above.
						if(!isAdjustActive) {
							//減衰を開始
							itsAudioSource.volume = 0.99f;
						}
						break;
					}
				}
			}
		}
	}

	#region	設定調節
	
	public virtual void StartVolumeSetting() {
		//新規に調節する場合
		if (!isAdjustActive) {
			isAdjustActive = true;
			//変数の初期化
			itsFloatDelta = 0;
			itsAdjustSpeed = 5;
			//音量表示を開始
			itsSoundVolumeDisplayController.SetDisplayActive(true);
			//音源の調整
			itsAudioSource.volume = 1;
			//再生位置を開始
			itsClipPhase = 3;
			// itsClipPhase was set to 3 just before, so any computed phase other than 3, such as 0
			// at the clip's start, counts as a change and triggers a jump.
			itsAudioSource.Play();
		}
	}

	public virtual void EndVolumeSetting() {
		// Resetting itsClipPhase to 0 makes a current phase of 3 or more register as new again.
		// Since isAdjustActive is false by then, that pass starts the fade.
		if (isAdjustActive) {
			//再生位置を終了
			itsClipPhase = 0;
			//音量表示を終了
			itsSoundVolumeDisplayController.SetDisplayActive(false);
			//ユーザー設定の保存
			SaveSettings();
			//調節中フラグを落とす
			isAdjustActive = false;
		}
	}

	public virtual void ToggleMeddlerMode() {
		//モードの切替
		isMeddlerMode = !isMeddlerMode;
		//ユーザー設定の保存
		SaveSettings();
	}

	private void SaveSettings() {
		int[] table = null;
		table = new int[2];
		// Adds 1000 so that Awake reads the value back as a position, not a percentage.
		table[0] = itsVoluneLevel + 1000;
		table[1] = (isMeddlerMode) ? 1 : 0;
        UserPrefsManager.SetIntTable("99B00", table);
	}

	#endregion
}
