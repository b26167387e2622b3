/*
 * Aims one side gun of EnemyX74aController while docked and, after undocking, flies free for a
 * short random time before forcing its own end. StartControll stores the gun's starting roll as a
 * centre angle, with limits 100 degrees either side. In phase 0 a target within 50 units makes the
 * gun roll toward a point at most 100 degrees from centre and fire every frame.
 * DockingAction(false) moves to phase 1, whose timer calls LifeManager.ForceEnding and moves to
 * phase 2, where nothing more runs.
 */
using UnityEngine;

/// <summary>
/// ペラ・オウサダ（子機の制御で使う）
/// </summary>
public class EnemyX74bController : EnemyMainController
{
    // EnemyX74bController からのプライベートなインスタンス
    int itsDockPhase;       // 離脱フラグ
    /// <summary>
    /// Starts at positive infinity, so the phase-1 time test cannot pass until DockingAction sets a
    /// real deadline 0.2 to 0.5 seconds ahead.
    /// </summary>
    float itsLifeTime;      // 余韻時間
    /// <summary>
    /// Negated local z, wrapped into [-180, 180): a gun rolled to z 90 gets -90, and one rolled to
    /// -90 gets 90 whether z reads back as -90 or 270.
    /// </summary>
    float itsAngleMed;      // 子機の姿勢中央
    /// <summary>
    /// The limits are the centre minus and plus 100 without wrapping, so a centre of 90 gives -10
    /// and 190.
    /// </summary>
    float itsAngleMin;      // 子機の姿勢右限
    float itsAngleMax;      // 子機の姿勢左限

    /// <summary>
    /// 遊撃開始時に呼び出される処理
    /// </summary>
    public override void StartControll()
    {
        // 離脱させない
        itsDockPhase = 0;

        // 余韻時間を初期化する
        itsLifeTime = float.PositiveInfinity;

        // 子機の姿勢中央を初期化する
        itsAngleMed = Mathf.Repeat(-itsTransform.localEulerAngles.z + 540, 360) - 180;

        // 子機の姿勢右限を初期化する
        itsAngleMin = itsAngleMed - 100;

        // 子機の姿勢左限を初期化する
        itsAngleMax = itsAngleMed + 100;
    }

    /// <summary>
    /// 遊撃中に呼び出される処理
    /// </summary>
    /// <param name="theTargetAngle">目標物の方角</param>
    /// <param name="theTargetDistance">目標物の距離</param>
    /// <param name="theTargetSpeed">目標物の相対速度</param>
    /// <param name="theCameraDistance">主人公のカメラ距離</param>
    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        float theOwnAngle;                                                  // 子機の姿勢
        // theSideError is the target bearing relative to the centre; theAngeAdjust is the gap
        // between the desired roll and the current roll.
        float theSideError, theAngeAdjust;                                        // 子機の姿勢手直しで（横、調整）
        // The offset from centre the gun aims for: the side error clamped to ±100, or 0 when the
        // target is more than 120 degrees off centre.
        float theGumAngle;                                                          // 敵位置から変位を出す移項時用

        switch (itsDockPhase)
        {
            // 離脱フラグが立っていないとき、機体に沿って回る
            case 0:
                // 攻撃できる距離なら
                if (!(50 <= theTargetDistance))
                {
                    // 子機の変位を補正できるように、転がる姿勢を求める
                    theOwnAngle = Mathf.Repeat(-itsTransform.localEulerAngles.z + 540, 360) - 180;

                    // 移項して傍にいる敵位置で、転がる向きを指定する
                    theSideError = Mathf.Repeat(theOwnAngle + theTargetAngle - itsAngleMed + 900, 360) - 180;

                    // 攻撃対象が転がる向きの増減が収まっているかどうかを見て、転がる向きから変位を手直しする
                    theGumAngle = 120 >= Mathf.Abs(theSideError)? Mathf.Clamp(theSideError, -100, 100): 0;                                
                    // Turning by -5 times this gap closes it. Example: centre 90, roll 90 and
                    // target bearing 30 give a side error of 30, an offset of 30 and a gap of 30,
                    // so the gun turns at 150 degrees per second. With a bearing of 150 the side
                    // error exceeds 120, the offset is 0, and a gun already at centre stays put.
                    theAngeAdjust = Mathf.Repeat(itsAngleMed + theGumAngle - theOwnAngle + 900, 360) - 180;

                    // 変位を見て、目標へ向けて回る。
                    itsTransform.Rotate(Vector3.forward * Mathf.Clamp(theAngeAdjust * -5, -180, 180) * Time.deltaTime);

                    // 目標の方角へ攻撃をする
                    itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
                }
                // At 50 units or more the docked gun neither turns nor fires and keeps its last
                // roll.
                break;

            // 離脱フラグが立ったとき、直進をし続けるのちに自爆処理を行う
            case 1:
            
                // 離脱中の直進を行う
                itsNavigator.GoFree();
            
                // 余韻時間を終えたら、自爆処理を行う
                if (!(itsLifeTime >= Time.time))
                {
                    // 離脱処理を終える段階へ進める
                    itsDockPhase = 2;

                    // 自爆処理を行う
                    ((LifeManager)GetComponent(typeof(LifeManager))).ForceEnding();
                }
                // Phase 2 and any other value fall through with no action, so ForceEnding is
                // requested once per deadline.
                break;
        }
    }

    /// <summary>
    /// 機体の運行状態が変わったら呼び出される処理
    /// </summary>
    /// <param name="theStatus">機体と接続状態か</param>
    public override void DockingAction(bool theStatus)
    {
        // 子機が親機から離れれば、余韻時間を設けて離脱処理を開始する
        if (!theStatus)
        {
            // 離脱フラグを立てる
            itsDockPhase = 1;

            // 少しの余韻時間を置いて抜ける
            itsLifeTime = Time.time + Random.Range(0.2f, 0.5f);
        }
    }

    // EnemyAbstracts からのプロパティ

    /// <summary>
    /// 敵機IDを返す
    /// </summary>
    public override int GetEnemyId()
    {
        // 敵機のIDを返す
        return 74;
    }
}
