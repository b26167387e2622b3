/*
 * Returns the icon texture stored at the given enemy ID's index.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyIconArrey : MonoBehaviour
{
	public Texture2D[] itsIcons = new Texture2D[100];

	//参照アイコンを返す
	public virtual Texture2D GetIcon( int theEnemyId ){
		return itsIcons[ theEnemyId ];
	}
}
