using UnityEngine;

/// <summary>
/// ラシュロン
/// </summary>
public class EnemyX73Controller : EnemyMainController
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
        // Under 200 units it chases; under 30 it also fires.
        if (!(200 <= theTargetDistance)) {

            // Without a target, a negative itsProwlRange means drift free instead of returning to
            // its post.
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.SHOOTING2);

            // 攻撃できる距離なら
            if (!(30 <= theTargetDistance))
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
            // The same chase, prowl, free-flight pattern is used by X74a, X81 and X87.
            itsNavigator.GoFree();
        }
    }

    // EnemyAbstracts からのプロパティ

    /// <summary>
    /// 敵機IDを返す
    /// </summary>
    public override int GetEnemyId()
    {
        // 敵機のIDを返す
        return 73;
    }
}
