using UnityEngine;

/// <summary>
/// ヴェリア
/// </summary>
public class EnemyX99Controller : EnemyMainController
{
    // EnemyX99Controller からのプライベートなインスタンス
    bool isChaosfestActive;     // カオスフェストの作動（オン/オフの切り替え用）

    /// <summary>
    /// 遊撃開始時に呼び出される処理
    /// </summary>
    public override void StartControll()
    {
        // カオスフェストの状態をオフにする
        isChaosfestActive = false;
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
        if (!(100 <= theTargetDistance))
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
            // Like X93, 29.5 on and 30.5 off give a one-unit band that keeps the weapon from
            // toggling every frame.
            itsNavigator.GoFree();
        }

        // カオスフェストが作動しているなら
        if (isChaosfestActive)
        {
            // 離れたなら
            if (!(30.5f >= theTargetDistance))
            {
                // カオスフェストを止める
                itsArmSwitcher.SwitchArmament(false);

                // カオスフェストを止めた記録をつける
                isChaosfestActive = false;
            }
        }

        // カオスフェストが作動していないなら
        else
        {
            // 近付いたら
            if (!(29.5f <= theTargetDistance))
            {
                // カオスフェストを作動させる
                itsArmSwitcher.SwitchArmament(true);

                // カオスフェストを作動させた記録をつける
                isChaosfestActive = true;
            }
        }
    }

    /// <summary>
    /// 機体の生命線がゼロになっていたら呼び出される処理
    /// </summary>
    public override void LifeCritical()
    {
        // 導火線を焼き切る
        itsWarheadAction.UnlockFuse();
    }

    // EnemyAbstracts からのプロパティ

    /// <summary>
    /// 敵機IDを返す
    /// </summary>
    public override int GetEnemyId()
    {
        // 敵機のIDを返す
        return 99;
    }
}
