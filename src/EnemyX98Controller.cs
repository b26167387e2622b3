/*
 * Moves toward the first object named EnemyX99Prefab(Clone), which a coroutine searches for every
 * 0.1 seconds. The coroutine stores that Transform in itsX99, and MainControll reads it on each
 * call. A target within 25 units takes priority; otherwise the body heads for itsX99 while it is
 * alive, or turns right when it is not. Firing depends only on the target being under 30 units
 * away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ボルテンジェフォール
/// </summary>
public class EnemyX98Controller : EnemyMainController
{
    // EnemyX98Controller からのプライベートなインスタンス
    Transform itsX99;   // X99の座標を見つけるとき用の変域

    /// <summary>
    /// 遊撃開始時に呼び出される処理
    /// </summary>
    public override void StartControll()
    {
        // X99の置き場を空にする
        itsX99 = null;

        // X99の探索をまわしておく
        StartCoroutine(TrackX99());
    }

    /// <summary>
    /// X99を見つけ出すまで探索をまわすコルーチン処理
    /// </summary>
    private IEnumerator TrackX99()
    {
        // Once the Transform is found, the second loop only waits while it exists. When that
        // object is destroyed, the coroutine ends without searching again, so MainControll turns
        // right from then on.
        GameObject theX99Object = null;          // 見つけたオブジェクトを受け取るとき用
        
        // X99を見つけ出すまで探索を回し続ける
        while (!itsX99)
        {
            // 0.1秒待つ
            yield return new WaitForSeconds(0.1f);

            // EnemyX99Prefab(Clone)と紐付いたゲームオブジェクトを見つけ出す
            theX99Object = GameObject.Find("EnemyX99Prefab(Clone)");

            // ゲームオブジェクトが見つかったら
            if (theX99Object)
            {
                // そのゲームオブジェクトの座標をX99の置き場にする
                itsX99 = theX99Object.transform;
            }
        }

        // X99の捜索を終えたあとは、10秒おきに見回りをまわす
        while (itsX99) yield return new WaitForSeconds(10);
        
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
        Vector2 theVectorX99;   // X99の座標
        // The local point is cut to x and y, and its angle from local up is signed by x, positive
        // to the right. Example: (10, 10) gives 45 and (-10, 0) gives -90; an x of 0 counts as
        // positive because Mathf.Sign(0) is 1.
        float theAngleX99;     // X99の方角
        // Magnitude of the same local point, so it is measured in the body's local units; it is
        // passed to MoveDirection with a speed of 0.
        float theDistanceX99;   // X99の距離

        // 追尾対象が近付いたら
        if (!(25 <= theTargetDistance))
        {
            // 離れる
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.FACE);
        }

        // 接近を受けていなければ、X99のいる方角へ進む
        else if (itsX99)
        {
            // X99の方角座標を機体ローカルの座標で得る
            theVectorX99 = itsTransform.InverseTransformPoint(itsX99.position);

            // X99の座標を換算式に通して、方角を作る
            theAngleX99 = Vector2.Angle(theVectorX99, Vector2.up) * Mathf.Sign(theVectorX99.x);

            // X99の座標を換算式に通して、距離を作る
            theDistanceX99 = theVectorX99.magnitude;

            // X99へ向かって直進する
            itsNavigator.MoveDirection(theAngleX99, theDistanceX99, 0, (int)EnemyNavigatorMode.FACE);
        }

        // X99が見つかっていなければ右に回る
        else
        {
            // Reached before the search succeeds, and again after the found object is gone.
            itsNavigator.TurnRight();
        }

        // 攻撃できる距離なら
        if (!(30 <= theTargetDistance))
        {
            // 目標の方角へ攻撃をする
            itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
        }
    }

    // EnemyAbstracts からのプロパティ

    /// <summary>
    /// 敵機IDを返す
    /// </summary>
    public override int GetEnemyId()
    {
        // 敵機のIDを返す
        return 98;
    }
}
