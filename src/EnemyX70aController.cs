/*
 * Builds an enemy with four hinged child clubs placed 90 degrees apart around the body, parents
 * each club to it, connects each hinge to its Rigidbody, and switches its armament on. Each frame
 * it chases with the LEFTS mode when the target is within 150 units, otherwise turns left while
 * the camera is under 450 units away. Once any club is destroyed it calls LifeManager.SelfDestroy
 * a single time.
 */
using UnityEngine;

/// <summary>
/// ウォーダ
/// </summary>
public class EnemyX70aController : EnemyMainController
{
    // ObjectMainController からのパブリックなインスタンス
    public GameObject itsClub;      // 子機の実態

    // ObjectMainController からの継承インスタンス
    //
    // Transform itsTransform;              // 機体のTransform

    // 機体の内部データ
    GameObject[] itsClubInstance;   // 子機のインスタンスを纏める配列
    /// <summary>
    /// Latches after the first missing club, so SelfDestroy is requested once even though the null
    /// checks keep failing afterwards.
    /// </summary>
    bool isChildLost;               // 子機を失ったことがあるか

    /// <summary>
    /// 遊撃開始時に呼び出される処理
    /// </summary>
    public override void StartControll()
    {
        // The body's Rigidbody becomes the connectedBody of every club's HingeJoint.
        Rigidbody theBodyPoint = null;  // 子機を動かす仕掛けを指差す用
        int theChildCount;              // 子機の作成回数

        // 機体のRigidbodyを見つける
        theBodyPoint = GetComponent<Rigidbody>();

        // 子機のインスタンスを格納する配列を初期化する
        itsClubInstance = new GameObject[4];

        // 子機の作成処理を行う
        theChildCount = 3;
        // The loop fills slots 3, 2 and 1, swinging clones that start 5.76 units above the body by
        // 270, 180 and 90 degrees about -forward; slot 0 is built after the loop with no swing, so
        // it stays directly above.
        for (; 0 < theChildCount; theChildCount--)
        {
            // 子機の仕込みを行う
            itsClubInstance[theChildCount] = Instantiate(itsClub, itsTransform.position + Vector3.up * 5.76f, Quaternion.identity);

            // 子機を機体の周りに回して据える
            itsClubInstance[theChildCount].transform.RotateAround(itsTransform.position, -Vector3.forward, theChildCount * 90);

            // 子機の置き場を機体の下にする
            itsClubInstance[theChildCount].transform.parent = itsTransform;

            // 子機の蝶番を機体につなぐ
            itsClubInstance[theChildCount].GetComponent<HingeJoint>().connectedBody = theBodyPoint;
        }

        // 子機#0の仕込みを行う
        itsClubInstance[0] = Instantiate(itsClub, itsTransform.position + Vector3.up * 5.76f, Quaternion.identity);

        // 子機#0の置き場を機体の下にする
        itsClubInstance[0].transform.parent = itsTransform;

        // 子機#0の蝶番を機体につなぐ
        itsClubInstance[0].GetComponent<HingeJoint>().connectedBody = theBodyPoint;

        // 子機はまだ失われていない
        isChildLost = false;

        // 武装を作動させる
        itsArmSwitcher.SwitchArmament(true);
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
        // The target test wins over the camera test, so the left turn happens only when the target
        // is 150 or more away and the camera is under 450.
        if (!(150 <= theTargetDistance)) {
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.LEFTS);
        }

        else if (!(450 <= theCameraDistance))
        {
            itsNavigator.TurnLeft();
        }

        // 子機が失われていないかチェックする
        if (!isChildLost) {

            // 何かしら子機の実態がなくなってしまっていれば、自爆へ移る
            if (!itsClubInstance[0] || !itsClubInstance[1] || !itsClubInstance[2] || !itsClubInstance[3])
            {
                // 子機を失った記録をつける
                isChildLost = true;

                //自爆へ移る
                GetComponent<LifeManager>().SelfDestroy();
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
        return 70;
    }
}
