/*
 * Drives one ring gun of EnemyX66aController through three phases, which the parent sets through
 * SetActive: idle at rest (0), tracking (1) and returning to rest (2). StartControll records the
 * gun's initial z rotation as its rest angle and starts in phase 2, which becomes phase 0 once the
 * gun is within a degree of rest. While tracking, a target between 10 and 52 units away and within
 * 75 degrees of the rest direction makes the gun turn toward it. It fires while it is less than 72
 * degrees off rest; otherwise it swings back toward rest.
 */
using UnityEngine;

/// <summary>
/// ミラズ（子機の制御で使う）
/// </summary>
public class EnemyX66bController : EnemyMainController
{
    // EnemyX66bController からのプライベートなインスタンス
    float itsAngleMed;      // 子機の配置回転
    /// <summary>
    /// 0 returns immediately, 1 tracks, and any other value steers back to rest before dropping to
    /// 0; SetActive writes only 1 or 2.
    /// </summary>
    int itsGunPhase;            // 子機の追尾フラグ

    /// <summary>
    /// 遊撃開始時に呼び出される処理
    /// </summary>
    public override void StartControll()
    {
        // 子機の配置回転を初期化する
        itsAngleMed = Mathf.Repeat(-itsTransform.localEulerAngles.z + 540, 360) - 180;

        // 子機は追尾無しで配置する
        itsGunPhase = 2;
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
        float theAngleRatio;    // 配置姿勢を確認するとき用
        // Computed as -z minus the rest angle, wrapped into [-180, 180). Example: rest 108 and
        // local z 252 give -252-108+900=540, Repeat gives 180, and minus 180 leaves 0.
        float theAngleError;    // 配置姿勢の変位（配置から真下へ何度回っているか）
        // In tracking this is the target bearing measured from rest; in the return paths it is the
        // negated error.
        float theGunAngle;      // 攻撃の方角

        // Every branch rotates by a clamped rate times Time.deltaTime, so turns never exceed 180
        // degrees per second whatever the frame rate.
        switch (itsGunPhase)
        {
            // 子機を追尾させない
            case 0:
                // 何もしないで戻る
                return;

            // 子機を追尾させる
            case 1:
                // 配置姿勢からの変位を求める
                theAngleError = Mathf.Repeat(-itsTransform.localEulerAngles.z - itsAngleMed + 900, 360) - 180;

                // 攻撃できる距離なら
                if (!(52 <= theTargetDistance))
                {

                    // 近すぎなければ
                    if (!(10 >= theTargetDistance))
                    {
                        // 配置姿勢込みの目標方角を求める
                        theGunAngle = Mathf.Repeat(theAngleError + theTargetAngle + 900, 360) - 180;

                        // 目標が配置姿勢から遠くなければ
                        if (!(75 <= Mathf.Abs(theGunAngle)))
                        {
                            // 目標の方角に姿勢を傾ける
                            itsTransform.Rotate(Vector3.forward * Mathf.Clamp(theTargetAngle * -5, -180, 180) * Time.deltaTime);

                            // 配置姿勢から角度をつけすぎていなければ攻撃する
                            if (!(72 <= Mathf.Abs(theAngleError))) 
                            {
                                // 目標の方角へ攻撃をする
                                itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
                            }
                        }

                        // 目標が配置姿勢から遠ければ
                        else
                        {
                            // 配置姿勢へ戻す
                            theGunAngle = Mathf.Repeat(- theAngleError + 540, 360) - 180;
                            // Rotating about +forward by twice the error shrinks the error in
                            // proportion: an error of 30 degrees turns at 60 degrees per second,
                            // and nothing is fired on this path.
                            itsTransform.Rotate(Vector3.forward * Mathf.Clamp(theGunAngle * -2, -180, 180) * Time.deltaTime);
                        }
                    }

                    // 近すぎるなら
                    else
                    {
                        // 配置姿勢へ戻す
                        theGunAngle = Mathf.Repeat(- theAngleError + 540, 360) - 180;
                        // Targets 10 units away or nearer also send the gun home, still in phase
                        // 1, so it aims again once the target backs off.
                        itsTransform.Rotate(Vector3.forward * Mathf.Clamp(theGunAngle * -2, -180, 180) * Time.deltaTime);
                    }
                }

                // 攻撃できない距離なら
                else
                {
                    // 配置姿勢へ戻す
                    theGunAngle = Mathf.Repeat(- theAngleError + 540, 360) - 180;
                    // Beyond 52 units the tracking gun only returns to rest; it stays in phase 1
                    // and resumes aiming when the target comes back.
                    itsTransform.Rotate(Vector3.forward * Mathf.Clamp(theGunAngle * -2, -180, 180) * Time.deltaTime);
                }

                // 子機の回転を終える
                break;

            // 子機を配置姿勢にする
            default:
                // 配置姿勢からの変位を求める
                theAngleError = Mathf.Repeat(-itsTransform.localEulerAngles.z - itsAngleMed + 900, 360) - 180;
            
                // 配置姿勢へ戻す
                theGunAngle = Mathf.Repeat(- theAngleError + 540, 360) - 180;

                // 配置姿勢へ向けて回るなら
                if (!(1 >= Mathf.Abs(theGunAngle)))
                {
                    // The 1-degree band ends the return; at the band edge the proportional rate is
                    // only 2 degrees per second.
                    itsTransform.Rotate(Vector3.forward * Mathf.Clamp(theGunAngle * -2, -180, 180) * Time.deltaTime);
                }

                // 配置姿勢になったなら
                else
                {
                    // Phase 0 makes later calls return at once until SetActive(true) arrives.
                    itsGunPhase = 0;
                }

                // 子機の回転を終える
                break;
        }
    }

    /// <summary>
    /// 子機の設置状態を変える処理
    /// </summary>
    public virtual void SetActive(bool theValue)
    {
        // Any false request, including the one from GoawaySequence, selects phase 2 rather than 0,
        // so the gun first steers back to rest.
        if (theValue)
        {
            itsGunPhase = 1;
        }
        else
        {
            itsGunPhase = 2;
        }

    }
    // EnemyAbstracts からのプロパティ

    /// <summary>
    /// 敵機IDを返す
    /// </summary>
    public override int GetEnemyId()
    {
        // 敵機のIDを返す
        return 66;
    }
}
