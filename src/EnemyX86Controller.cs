using UnityEngine;

/// <summary>
/// ニライド
/// </summary>
public class EnemyX86Controller : EnemyMainController
{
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
        if (!(100 <= theTargetDistance)){
            // 目標の方角へ移動をする
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.FACE);

            // 攻撃できる距離なら
            if (!(60 <= theTargetDistance))
            {
                // 目標の方角へ攻撃をする
                itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
            }
        }
        else if (!(50 <= theCameraDistance))
        {
            // Circles right when no target is within 100 units and the camera is under 50 away.
            itsNavigator.TurnRight();
        }
    }

    /// <summary>
    /// 機体の生命線がゼロになっていたら呼び出される処理
    /// </summary>
    public override void LifeCritical()
    {
        // 自爆をしながら落ちていく
        itsWarheadAction.SelfFire(0.05f);
    }

    // EnemyAbstracts からのプロパティ

    /// <summary>
    /// 敵機IDを返す
    /// </summary>
    public override int GetEnemyId()
    {
        // 敵機のIDを返す
        return 86;
    }
}
