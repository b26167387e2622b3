/*
 * Builds an enemy with five child guns in a ring and five minions, then ties its exit to their
 * survival. Each frame it switches the guns between tracking and rest by target distance. It also
 * fills one empty minion slot and checks one gun and one minion slot, cycling through slots 0 to
 * 4. A lost gun, a minion lost after one has been seen, or a ram starts GoawaySequence. That
 * sequence sets the flag that makes MainControll return at once, sends the guns to rest and the
 * minions away, and destroys this GameObject three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ミラズ
/// </summary>
public class EnemyX66aController : EnemyMainController
{
    // ObjectMainController からのパブリックなインスタンス
    public GameObject itsGun;       // 機体の子機
    /// <summary>
    /// Prefab cloned into each empty minion slot by MainControll; the slot stores the clone's
    /// EnemyX02Controller, so a clone without one leaves the slot reading as empty.
    /// </summary>
    public GameObject itsMinion;    // 機体の子分
    /// <summary>
    /// Instantiated once in GoawaySequence, held on the body for one second, then unparented before
    /// the body is destroyed.
    /// </summary>
    public GameObject itsGoawayEffect;  // 去り際エフェクト

    // ObjectMainController からの継承インスタンス
    //
    // Transform itsTransform;              // 機体のTransform

    // 機体の内部データ
    EnemyX66bController[] itsGunControllers;    // 子機の背骨制御
    /// <summary>
    /// Five slots matching the gun indices; a slot is null until MainControll spawns into it, and
    /// Unity's null test is true again once that minion is destroyed.
    /// </summary>
    EnemyX02Controller[] itsMinionControllers;  // 子分の背骨制御
    /// <summary>
    /// Turns true the first time a checked slot holds a live minion; before that an empty slot is
    /// refilled, after it an empty slot starts the goaway sequence.
    /// </summary>
    bool itsMinionFlag;                         // 子分の有無（フラグ）
    /// <summary>
    /// Set first thing in GoawaySequence; while true, MainControll does nothing and ImpactOccurred
    /// cannot start a second sequence.
    /// </summary>
    bool itsGoawayFlag;                         // 去り際（フラグ）
    /// <summary>
    /// 0 means the guns are at rest, 1 means they were told to track, and 2 is set by
    /// GoawaySequence; MainControll only switches between 0 and 1, so SetActive is sent on changes,
    /// not every frame.
    /// </summary>
    int itsGunPhase;                            // 子機の追尾向けフラグ
    /// <summary>
    /// The slot checked on this call, cycling 0,1,2,3,4,0 so each gun and minion slot is examined
    /// once every five calls.
    /// </summary>
    int itsTestIndex;                           // 生存確認用の背骨（反復処理用インデックス）

    /// <summary>
    /// 遊撃開始時に呼び出される処理
    /// </summary>
    public override void StartControll()
    {
        Transform theChildTransform = null; // 子機のTransformを列挙するとき用
        Vector3 theChildPosition = new();   // 子機の配置用
        int theChildIndex;                  // 子機の数

        // 子機の管理コードを初期化する
        itsGunControllers = new EnemyX66bController[5];
        // Minion slots start empty and are filled by MainControll, one slot per call.
        itsMinionControllers = new EnemyX02Controller[5];

        // 子機の作成処理を行う
        theChildPosition = itsTransform.position + Vector3.up * 20.7f;
        // Counting down from 4 builds slots 4 to 0. Each clone starts 20.7 units above the body
        // and is swung around it by index*72-180 degrees about -forward. Indices 4 to 0 get 108,
        // 36, -36, -108 and -180, so the five guns sit 72 degrees apart.
        theChildIndex = 4;
        for (; 0 <= theChildIndex; theChildIndex--)
        {
            // 子機の管理コードを紐づける
            itsGunControllers[theChildIndex] = Instantiate(itsGun, theChildPosition, Quaternion.identity).GetComponent<EnemyX66bController>();

            // 子機の姿勢の制御を行う
            theChildTransform = itsGunControllers[theChildIndex].transform;
            // The swing also turns the gun itself, and EnemyX66bController takes its resulting
            // local z angle as its rest angle.
            theChildTransform.RotateAround(itsTransform.position, - Vector3.forward, theChildIndex * 72 - 180);

            // 子機を機体の背骨下に配置する
            theChildTransform.parent = itsTransform;
        }

        // 子分は出現させない
        itsMinionFlag = false;

        // 去り際の一斉消去を行わない
        itsGoawayFlag = false;

        // 子機は通常配置で追尾になる
        itsGunPhase = 0;

        // 生存確認を背骨#0から行う
        itsTestIndex = 0;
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
        EnemyX66bController theGunController;   // 子機の管理コードを参照するとき用
        GameObject theMinionObject;             // 子分の実態を作るとき用

        // 去り際ならば何もしないで戻る
        if (itsGoawayFlag)
        {
            // GoawaySequence drives the body from here on; returning stops guns from being
            // re-toggled and minions from being spawned while it runs.
            return;
        }

        // A camera distance under 300 requests a left turn; at 300 or more no turn is requested
        // here.
        if (!(300 <= theCameraDistance))
        {
            itsNavigator.TurnLeft();
        }

        // 接近に気づいたら、子機を追尾配置する
        if (!(200 <= theTargetDistance))
        {
            // Only the 0-to-1 change calls SetActive(true), so the guns get one command per
            // approach.
            if (itsGunPhase == 0) {
                // 子機に追尾配置をさせる
                foreach (var currentData in itsGunControllers)
                {
                    theGunController = currentData;
                    // Destroyed guns fail Unity's null test and are skipped.
                    if (theGunController)
                    {
                        theGunController.SetActive(true);
                    }
                }

                // 子機のフェイズを進める
                itsGunPhase = 1;
            }
        }

        // 接近が遠ざかったら、子機の追尾をやめる
        else if (itsGunPhase == 1)
        {
            // 子機に通常配置をさせる
            foreach (var currentData in itsGunControllers)
            {
                theGunController = currentData;
                if (theGunController)
                {
                    // SetActive(false) puts the gun into its return phase, where it steers back to
                    // rest and then idles.
                    theGunController.SetActive(false);
                }
            }

            // 子機のフェイズを進める
            itsGunPhase = 0;
        }

        // 子機が失われていたら去り際へ移る
        if (!itsGunControllers[itsTestIndex])
        {
            // The sequence sets the flag at once; returning here keeps the minion check below from
            // starting it a second time, and the early return above stops later calls.
            StartCoroutine(GoawaySequence());
            return;
        }

        // 子分が在るなら、子分が出た記録をつける
        if (itsMinionControllers[itsTestIndex])
        {
            // Marking while the slot is alive means a minion destroyed later in any slot counts as
            // lost instead of being respawned.
            itsMinionFlag = true;
        }

        // 子分が失われていたら、去り際へ移る
        else if (itsMinionFlag)
        {
            // Unlike the gun branch, this path falls through and still advances itsTestIndex; the
            // goaway flag is already set by then.
            StartCoroutine(GoawaySequence());
        }

        // 子分がまだ出ていなければ、子分を出す
        else
        {
            // 子分を作る
            theMinionObject = Instantiate(itsMinion, itsTransform.position - itsTransform.position.normalized * 70, Quaternion.identity);

            // 子分を整列させる
            theMinionObject.transform.RotateAround(itsTransform.position, Vector3.forward, itsTestIndex * 72 + 36);
        
            // 子分の管理コードを紐づける
            itsMinionControllers[itsTestIndex] = theMinionObject.GetComponent<EnemyX02Controller>();
        }

        // 次の背骨の生存確認へ進む
        itsTestIndex = itsTestIndex >= 4 ? 0 : itsTestIndex + 1;
    }

    /// <summary>
    /// プレイヤーに体当たりを受けたら呼び出される処理
    /// </summary>
    public override void ImpactOccurred()
    {
        // 去り際がまだなら去り際へ移る
        if (!itsGoawayFlag)
        {
            // A ram starts the goaway at once, even with every gun and minion alive; during a
            // running sequence the call is ignored.
            StartCoroutine(GoawaySequence());
        }
    }

    /// <summary>
    /// 去り際の処理
    /// </summary>
    public virtual IEnumerator GoawaySequence()
    {
        // 列挙用
        EnemyX66bController theGunController = null;
        EnemyX02Controller theMinionController = null;
        GameObject theEffectInstance = null;

        // 去り際のフラグを立てる
        itsGoawayFlag = true;

        // 子機を配置姿勢へ戻す
        foreach (var currentData in itsGunControllers)
        {
            theGunController = currentData;
            if (theGunController)
            {
                theGunController.SetActive(false);
            }
        }

        // 一斉消去の動きへ移る
        itsGunPhase = 2;

        // 子分を向こうへ行かせる
        foreach (var currentData in itsMinionControllers)
        {
            theMinionController = currentData;
            if (theMinionController)
            {
                theMinionController.Withdraw();
            }
        }
        // The two-second wait runs while the guns return to rest and the minions withdraw; the
        // effect appears only after it.
        yield return new WaitForSeconds(2);

        // 一斉爆破を起こす
        theEffectInstance = Instantiate(itsGoawayEffect, itsTransform.position- Vector3.forward * 5, Quaternion.identity);
        // The effect is placed 5 units toward -z of the body, and parenting makes it follow the
        // body during the one-second wait.
        theEffectInstance.transform.parent = itsTransform;

        // 一秒経ったら、一斉爆破を本体から外す
        yield return new WaitForSeconds(1);
        // Unparenting before Destroy keeps the effect alive, since destroying a GameObject also
        // destroys its children.
        theEffectInstance.transform.parent = null;

        // 本体を除去する
        Destroy(gameObject);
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
