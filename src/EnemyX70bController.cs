using UnityEngine;

/// <summary>
/// ウォーダ（子機の制御で使う）
/// </summary>
public class EnemyX70bController : EnemyMainController
{
    // ObjectMainController からのプライベートなインスタンス
    int itsDockPhase;   // 離脱フラグ
    /// <summary>
    /// PositiveInfinity keeps the timeout from firing before DockingAction sets a real time.
    /// </summary>
    float itsLifeTime;  // 余韻時間

    /// <summary>
    /// 遊撃開始時に呼び出される処理
    /// </summary>
    public override void StartControll()
    {
        // 離脱させない
        itsDockPhase = 0;

        // 余韻時間を初期化する
        itsLifeTime = float.PositiveInfinity;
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
        // Phase 2 matches no case, so after ForceEnding the craft does nothing further.
        switch (itsDockPhase)
        {
            // 離脱フラグが立っていないとき、回転を行う
            case 0:
                // While docked it only keeps turning left.
                itsNavigator.TurnLeft();
                break;

            // 離脱フラグが立ったとき、直進をし続けるのちに自爆処理を行う
            case 1:
            
                // 離脱中の直進を行う
                itsNavigator.GoFree();
            
                // 余韻時間を終えたら、自爆処理を行う
                if (!(itsLifeTime >= Time.time)){

                    // 離脱処理を終える段階へ進める
                    itsDockPhase = 2;

                    // 自爆処理を行う
                    GetComponent<LifeManager>().ForceEnding();
                }
                // Ends 0.1 to 0.6 seconds after undocking, so the pieces break off at staggered
                // moments.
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
            itsLifeTime = Time.time + Random.Range(0.1f, 0.6f);
        }
    }

    // EnemyAbstracts からのプロパティ

    /// <summary>
    /// 敵機IDを返す
    /// </summary>
    public override int GetEnemyId()
    {
        // 敵機のIDを返す
        return 70;
    }
}
