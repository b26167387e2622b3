/*
 * Navigator modes; SHOOTING aliases SHOOTING2 (3), so FLYBY is 4.
 */
using System;

[System.Serializable]
public enum EnemyNavigatorMode : int {
	IDLE,
	NORMAL,
	SHOOTING1,
	SHOOTING2,
	SHOOTING = SHOOTING2,
	FLYBY,
	DISTANCE,
	ESCAPE,
	FREE,
	FACE,
	STOP,
	LEFT,
	RIGHT,
	LEFTS,
	RIGHTS
}
