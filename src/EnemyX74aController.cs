/*
 * Spawns two side guns 3.05 units left and right of the body, parents them, and rolls them to
 * local z of 90 and -90. It then tells physics to ignore contacts between the body's X74a child
 * collider and each gun's X74b child collider. Each frame it chases in SHOOTING2 mode, firing
 * under 50 units, when the target is within 300 units and the navigator's prowl error is below
 * 0.9. Otherwise it returns to its post if itsProwlRange is zero or more, or hands movement to
 * GoFree.
 */
using UnityEngine;

/// <summary>
/// ペラ・オウサダ
/// </summary>
public class EnemyX74aController : EnemyMainController
{
    // ObjectMainController からのパブリックなインスタンス
    public GameObject itsGun;       // 機体の子機

    // ObjectMainController からの継承インスタンス
    //
    // Transform itsTransform;              // 機体のTransform

    // 機体の内部データ
    Transform itsGunTransformL;     // 子機のTransform（左）
    /// <summary>
    /// The two guns differ only in side and roll; EnemyX74bController derives its centre angle from
    /// that roll.
    /// </summary>
    Transform itsGunTransformR;     // 子機のTransform（右）

    /// <summary>
    /// 遊撃開始時に呼び出される処理
    /// </summary>
    public override void StartControll()
    {
        // Looked up once and shared by both IgnoreCollision calls.
        Collider theOwnCollider = null; // 当たり判定を無視するとき用

        // 本体の当たり判定を書き出す
         theOwnCollider = itsTransform.Find("X74a").GetComponent<Collider>();

        // 子機Lの作成処理を行う
        itsGunTransformL = Instantiate(
            
            // 左へ横に転がすとき用の子機の実態を仕込む
            itsGun, 
            
            // 機体の左へ
            itsTransform.position + Vector3.left * 3.05f,

            // 回転なしの姿勢で
            Quaternion.identity

        // 登録されたTransformに持ち替える
        ).transform;

        // 子機の置き場を機体の中にする
        itsGunTransformL.parent = itsTransform;

        // 子機の姿勢を横に転がすように、傾けておく
        itsGunTransformL.localEulerAngles = Vector3.forward * 90;

        // 子機が機体本体にぶつからないよう、当たり判定を消去する
        Physics.IgnoreCollision(theOwnCollider, itsGunTransformL.Find("X74b").GetComponent<Collider>());

        // 子機Rの作成処理を行う
        itsGunTransformR = Instantiate(

            // 右へ横に転がすとき用の子機の実態を仕込む
            itsGun,

            // 機体の右へ
            itsTransform.position + Vector3.right * 3.05f,

            // 回転なしの姿勢で
            Quaternion.identity

        // 登録されたTransformに持ち替える
        ).transform;

        // 子機の置き場を機体の中にする
        itsGunTransformR.parent = itsTransform;

        // 子機の姿勢を横に転がすように、傾けておく
        itsGunTransformR.localEulerAngles = Vector3.back * 90;

        // 子機が機体本体にぶつからないよう、当たり判定を消去する
        Physics.IgnoreCollision(theOwnCollider, itsGunTransformR.Find("X74b").GetComponent<Collider>());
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
        // Both limits must hold to chase. At 300 units or more, or with a prowl error of 0.9 or
        // higher, control falls to the post or free branches; for example, a target 120 away with
        // a prowl error of 0.95 still sends the body back to its post.
        if (!(300 <= theTargetDistance || 0.9f <= itsNavigator.GetProwlError()))
        {
            // Movement runs on every chasing frame, while firing is added only within 50 units.
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.SHOOTING2);

            // 攻撃できる距離なら
            if (!(50 <= theTargetDistance))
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
            // A negative itsProwlRange means there is no return to the post, so movement is handed
            // to GoFree.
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
        return 74;
    }
}
