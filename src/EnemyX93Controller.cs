using UnityEngine;

/// <summary>
/// スプリンデロン
/// </summary>
public class EnemyX93Controller : EnemyMainController
{
    // EnemyX93Controller からのプライベートなインスタンス
    bool isVenommistActive;     // 猛毒スチームの作動（オン/オフの切り替え用）

    /// <summary>
    /// 遊撃開始時に呼び出される処理
    /// </summary>
    public override void StartControll()
    {
        // 猛毒スチームの状態をオフにする
        isVenommistActive = false;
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
            // 追尾対象へ近付く
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
        }

        // 追尾エリア外なら
        else if (!(0 > itsProwlRange))
        {
            // 持ち場を衛星移動する
            itsNavigator.PatrolAround(1);
        }

        // 追尾を終えたら
        else
        {
            // The on and off distances differ (49.5 and 50.5) so the weapon does not flicker at
            // the edge.
            itsNavigator.GoFree();
        }

        // 猛毒スチームが作動しているなら
        if (isVenommistActive)
        {
            // 離れたなら
            if (!(50.5f >= theTargetDistance))
            {
                // 猛毒スチームを止める
                itsArmSwitcher.SwitchArmament(false);

                // 猛毒スチームを止めた記録をつける
                isVenommistActive = false;
            }
        }

        // 猛毒スチームが作動していないなら
        else
        {
            // 近付いたら
            if (!(49.5f <= theTargetDistance))
            {
                // 猛毒スチームを作動させる
                itsArmSwitcher.SwitchArmament(true);

                // 猛毒スチームを作動させた記録をつける
                isVenommistActive = true;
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
        return 93;
    }
}
