using UnityEngine;

/// <summary>
/// ゼフォール
/// </summary>
public class EnemyX87Controller : EnemyMainController
{
    // EnemyX87Controller からのプライベートなインスタンス
    EnemyNavigatorMode itsAttackMode;   // 攻撃のモード（通常か逃亡か）

    /// <summary>
    /// 遊撃開始時に呼び出される処理
    /// </summary>
    public override void StartControll()
    {
        // 攻撃のモードを通常にする
        itsAttackMode = EnemyNavigatorMode.NORMAL;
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
            // 攻撃方向へ姿勢を向けて、進行方向を整える
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)itsAttackMode);

            // 攻撃できる距離なら
            if (!(20 <= theTargetDistance))
            {
                // 目標の方角へ攻撃をする
                itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
            }
        }

        // 追尾エリア外なら
        else if (!(0 > itsProwlRange))
        {
            // 持ち場へ戻る
            itsNavigator.ProwlAround();
        }

        // 追尾を終えたら
        else
        {
            // Once LifeCritical sets ESCAPE, that mode stays for the rest of its life.
            itsNavigator.GoFree();
        }
    }

    /// <summary>
    /// 機体の生命線がゼロになっていたら呼び出される処理
    /// </summary>
    public override void LifeCritical()
    {
        // 攻撃のモードを逃避にする
        itsAttackMode = EnemyNavigatorMode.ESCAPE;
    }

    // EnemyAbstracts からのプロパティ

    /// <summary>
    /// 敵機IDを返す
    /// </summary>
    public override int GetEnemyId()
    {
        // 敵機のIDを返す
        return 87;
    }
}
