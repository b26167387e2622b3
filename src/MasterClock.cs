/*
 * Holds the move speed as an index from 1 to 9 that Up and Down change and Save stores under
 * "99B01". The speed drives a shared animation phase. Each frame, Update advances a phase in [0,1)
 * by deltaTime times the speed and pushes it into static fields of BillboardPlaneController,
 * BillboardCharacterMotor and FieldMapLoader. After a key press, OnGUI shows a dial for about a
 * second, with the pointer turning toward the current index and the scale chosen by the saved
 * index.
 */
using UnityEngine;
using System;
public class MasterClock : MonoBehaviour {
public Texture2D itsMoveSpeedPointerPicture;
public Texture2D itsMoveSpeedScalePicture;
public AudioClip itsSoundUpClip;
public AudioClip itsSoundDnClip;
public AudioClip itsSoundSvClip;
public float itsSoundVolume;
int itsSpeedInitial;
int itsSpeedIndex;
float itsMoveSpeed;
int itsKeyStatus;
float itsLastPhase;
bool itsDisplayFlag;
float itsDisplayLimit;
float itsPointerAngle;
Vector2 itsGuiPosition;
Matrix4x4 itsGuiMatrix;
public void  Awake (){
		int[] anInt = null;
		//保存データがあればそれを使用する.
		anInt = UserPrefsManager.GetIntTable("99B01");
		if (anInt != null) itsSpeedInitial = anInt[0];
		else {
			//保存データが無ければ, 予め標準スピードを保存しておく.
			itsSpeedInitial = 4;
			SaveData();
		}
		//保存データがあればそれを使用する.
		itsSpeedIndex = itsSpeedInitial;
		// Speed is (index+1)*0.5, so the default 4 gives 2.5 phases per second, 1 gives 1.0 and 9
		// gives 5.0.
		itsMoveSpeed = (itsSpeedIndex+1)*0.5f;
		itsKeyStatus = 0;
		itsLastPhase = 0;
		itsDisplayFlag = false;
		itsDisplayLimit = 0;
		// The angle is index*30-150, so 1 maps to -120, 4 to -30 and 9 to 120 degrees.
		itsPointerAngle = itsSpeedIndex*30-150;
	}
public void Start() {
		itsGuiPosition = new Vector2(0.375f,0.36666667f);
		itsGuiMatrix = ScreenManager.GetGuiMatrix(itsGuiPosition,0.5f,0);
	}
public void  Update (){
		float aPhase;
		// While Void is held, no key changes the speed or saves. A key pressed while its opposite
		// is held is ignored.
		if (!Input.GetButton("Void")) {
			//上キーでスピードアップ.
			if (Input.GetButtonDown("Up")&&!Input.GetButton("Down")){
				if(itsSpeedIndex < 9) {
					GetComponent<AudioSource>().PlayOneShot(itsSoundUpClip,itsSoundVolume);
					++itsSpeedIndex;
					itsMoveSpeed = (itsSpeedIndex+1)*0.5f;
				}
				itsDisplayFlag = true;
				itsDisplayLimit = Time.time+1;
			}
			//下キーでスピードダウン.
			if (Input.GetButtonDown("Down")&&!Input.GetButton("Up")){
				if(1 < itsSpeedIndex) {
					GetComponent<AudioSource>().PlayOneShot(itsSoundDnClip,itsSoundVolume);
					--itsSpeedIndex;
					itsMoveSpeed = (itsSpeedIndex+1)*0.5f;
				}
				itsDisplayFlag = true;
				itsDisplayLimit = Time.time+1;
			}
			//Saveボタンでスピードセーブ.
			if (Input.GetButtonDown("Save")&&!Input.GetButton("Up")&&!Input.GetButton("Down")){
				GetComponent<AudioSource>().PlayOneShot(itsSoundSvClip,itsSoundVolume);
				//変更があれば保存.
				if (itsSpeedIndex != itsSpeedInitial) {
					itsSpeedInitial = itsSpeedIndex;
					SaveData();
				}
				itsDisplayFlag = true;
				itsDisplayLimit = Time.time+1;
			}
		}
		if (itsDisplayFlag)
			if (itsDisplayLimit < Time.time)
				itsDisplayFlag = false;
			else {
				//押下中はタイムアウトしない.
				if (Input.GetButton("Up")) itsDisplayLimit = Time.time+1;
				if (Input.GetButton("Down")) itsDisplayLimit = Time.time+1;
				if (Input.GetButton("Save")) itsDisplayLimit = Time.time+1;
			}
		//View側のPhaseの変更.
		aPhase = Mathf.Repeat(itsLastPhase+Time.deltaTime*itsMoveSpeed, 1);
		BillboardPlaneController.itsPhase = (0.5f < aPhase) ? 1 : 0;
		// The motor gets 0 on the frame the phase wraps or when a frame takes over half a second,
		// and otherwise gets the phase itself.
		BillboardCharacterMotor.itsMovePhase = (!(aPhase < itsLastPhase) && (0.5f >= Time.deltaTime)) ? aPhase : 0;
		FieldMapLoader.itsPhase = (0.5f < aPhase) ? 1 : 0;
		itsLastPhase = aPhase;
	}

public void  OnGUI() {
		float aDegree;
		float anAngle;
		if (itsDisplayFlag) {
			//Pointerの移動.
			aDegree = itsSpeedIndex*30-150;
			anAngle = aDegree-itsPointerAngle;
			//最短経路で遷移する.
			if (0 != anAngle) itsPointerAngle += Mathf.Sign(anAngle)*Mathf.Min(150*Time.deltaTime,Mathf.Abs(anAngle));
			//Scaleの表示.
			GUI.matrix = itsGuiMatrix;
			GUI.BeginGroup(new Rect(-64,-64,128,128));
			// The scale picture is a 3x3 sheet of 128-pixel cells. Saved index n picks column
			// (n-1) mod 3 and row (n-1)/3, so 4 shows column 0, row 1.
			GUI.DrawTexture(new Rect(Mathf.Repeat(itsSpeedInitial-1,3)*-128,((itsSpeedInitial-1)/3)*-128,384,384),itsMoveSpeedScalePicture);
			GUI.EndGroup();
			//Pointerの表示は移動中でも止まっていても角度は変化するので, このタイミングに.
			GUI.matrix = ScreenManager.GetGuiMatrix(itsGuiPosition,0.5f,itsPointerAngle);
			GUI.DrawTexture(new Rect(-64,-64,128,128),itsMoveSpeedPointerPicture);
		}
	}
public void  SaveData (){
		int[] anInt;
		anInt = new int[2];
		anInt[0] = itsSpeedInitial;
		anInt[1] = 0;
		UserPrefsManager.SetIntTable("99B01",anInt);
	}
public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = ScreenManager.GetGuiMatrix(itsGuiPosition,0.5f,0);
	}
}
