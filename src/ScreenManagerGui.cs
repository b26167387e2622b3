/*
 * Forwards a new GUI matrix to each script on this object that defines ChangeGuiMatrix and ignores
 * objects that have none.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ScreenManagerGui : MonoBehaviour
{
    public virtual void ChangeMatrix(Matrix4x4 theGuiMatrix)
    {
        gameObject.SendMessage("ChangeGuiMatrix", theGuiMatrix, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Main()
    {
    }
}
