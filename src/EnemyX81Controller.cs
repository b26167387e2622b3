/*
 * Runs a timed attack cycle on top of the navigator. Within 300 units the body flies by in FLYBY
 * mode, and a target under 50 units starts 0.3 seconds of ESCAPE, then 3 seconds of FREE, then
 * FLYBY again. The mode chosen on each call goes straight to MoveDirection, and the gun fires
 * whenever the target is under 50 units, whatever the phase. Leaving the 300-unit area resets the
 * cycle and hands movement to prowling or GoFree, depending on itsProwlRange.
 */
using UnityEngine;

/// <summary>
/// 翼亀
/// </summary>
public class EnemyX81Controller : EnemyMainController
{
    // EnemyX81Controller からのプライベートなインスタンス
    EnemyNavigatorMode itsAttackMode;   // 攻撃のモード
    /// <summary>
    /// 0 is idle FLYBY, 1 is ESCAPE and 2 is FREE; the phase changes only when Time.time passes
    /// itsPhaseLimit or when the target leaves the 300-unit area.
    /// </summary>
    int itsAttackPhase;                 // 攻撃のフェイズ
    /// <summary>
    /// Time.time deadline for the current phase; positive infinity in phase 0 keeps the time tests
    /// from passing.
    /// </summary>
    float itsPhaseLimit;                // 攻撃のフェイズ切り替わり

    /// <summary>
    /// 遊撃開始時に呼び出される処理
    /// </summary>
    public override void StartControll()
    {
        // 攻撃モードを初期化する
        itsAttackMode = EnemyNavigatorMode.FLYBY;

        // 攻撃フェイズを初期化する
        itsAttackPhase = 0;

        // 攻撃フェイズの切り替わり時刻を初期化する
        itsPhaseLimit = float.PositiveInfinity;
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
        // 追尾エリア内なら
        if (!(300 <= theTargetDistance))
        {
            // 攻撃フェイズを分岐させる
            switch (itsAttackPhase)
            {
                // 逃避中は
                case 1:
                    // 逃避の終了時刻になったら
                    if (!(itsPhaseLimit >= Time.time))
                    {
                        // 突き抜ける直進のモードへ移る
                        itsAttackMode = EnemyNavigatorMode.FREE;

                        // 突き抜けのフェイズへ進む
                        itsAttackPhase = 2;
                        // Example: an escape starting at t=10.0 ends after 10.3, and the
                        // pass-through then runs until after 13.3.
                        itsPhaseLimit = Time.time + 3;
                    }
                    // In phase 1 the target distance no longer matters; only the deadline moves
                    // the cycle on.
                    break;

                // 突き抜けの先は
                case 2:
                    // 突き抜け終わったら
                    if (!(itsPhaseLimit >= Time.time))
                    {
                        // すれ違いのモードへ戻る
                        itsAttackMode = EnemyNavigatorMode.FLYBY;

                        // 攻撃が終了したので、攻撃フェイズを0に戻す
                        itsAttackPhase = 0;
                        // Back in phase 0, a target already under 50 units restarts the escape on
                        // the next call.
                        itsPhaseLimit = float.PositiveInfinity;
                    }
                    break;

                // 攻撃フェイズに入っていなければ
                default:

                    // 攻撃できそうなら逃げながら攻撃準備をする
                    if (!(50 <= theTargetDistance))
                    {
                        // 逃避のモードへ移る
                        itsAttackMode = EnemyNavigatorMode.ESCAPE;
    
                        // 0.3秒後に逃避のフェイズを終える
                        itsAttackPhase = 1;
                        // Mode and phase change before the MoveDirection call below, so the escape
                        // begins on this same call.
                        itsPhaseLimit = Time.time + 0.3f;
                    }

                    break;
            }

            // 攻撃方向へ姿勢を向けて、進行方向を整える
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)itsAttackMode);

            // 攻撃対象の方角に攻撃できる距離なら
            if (!(50 <= theTargetDistance))
            {
                // 攻撃対象の方角に攻撃をかける
                itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
            } 
        }

        // 追尾エリア外なら
        else{
            // 攻撃フェイズに入っていたら
            if (0 < itsAttackPhase)
            {
                // 攻撃モードを元に戻す
                itsAttackMode = EnemyNavigatorMode.FLYBY;
                
                // 攻撃フェイズを元に戻す
                itsAttackPhase = 0;
                // Resetting here means a target that comes back later starts a fresh cycle instead
                // of resuming mid-phase.
                itsPhaseLimit = float.PositiveInfinity;
            }

            // 持ち場へ戻る
            if (!(0 > itsProwlRange))
            {
                // An itsProwlRange of zero or more returns the body to its post; a negative value
                // hands movement to GoFree.
                itsNavigator.ProwlAround();
            }

            // 追尾を終えたら
            else
            {
                itsNavigator.GoFree();
            }
        }
    }

    // EnemyAbstracts からのプロパティ

    /// <summary>
    /// 敵機IDを返す
    /// </summary>
    public override int GetEnemyId()
    {
        // 敵機のIDを返す
        return 81;
    }
}
