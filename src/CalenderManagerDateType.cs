/*
 * Serializable int enum of calendar date kinds, valued 0 to 10.
 */
using System;

[System.Serializable]
public enum CalenderManagerDateType : int {
	NEWYEAR,
	NEWYEARS,
	VALENTINE,
	APRILFOOL,
	SEVENSTARS,
	HALLOWEEN,
	CHRISTMAS,
	NEWYEARSEVE,
	LUCKYDAY,
	TODAY,
	NONE,
}
