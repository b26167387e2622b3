/*
 * Keeps one shared record of the current month, day, hour and minute in static fields, filled
 * either from the system clock or from a debug date set in the inspector. Any code can test that
 * record against fixed calendar days. The instance lifecycle methods and ApplyDebugDate write the
 * record, and the static queries read it.
 */
using UnityEngine;

[System.Serializable]
public class CalenderManager : MonoBehaviour
{
	/// <summary>
	/// Debug date in the same month*100+day form as itsDateIndex, for example 214 for 14 February,
	/// read only when ApplyDebugDate turns debug mode on.
	/// </summary>
	public int itsDebugDate;

	private static int itsMonth					= 0;
	/// <summary>
	/// Month times 100 plus day, so 25 December becomes 12*100+25 = 1225; TestDate compares against
	/// these packed values.
	/// </summary>
	private static int itsDateIndex				= 0;
	private static int itsHour					= 0;
	private static int itsMinute				= 0;

	/// <summary>
	/// Static, so debug mode outlives this component being destroyed and recreated; while it is
	/// set, Awake and OnDestroy leave the stored date alone.
	/// </summary>
	private static bool isDebugMode				= false;

	public virtual void Awake ()
	{
		if(isDebugMode){
			if(Application.isEditor)		print("entry : Today is " + itsMonth + "," + itsDateIndex + " " + itsHour + ":" + itsMinute + " in debug mode");
		}else{
			SetSystemDate();
			if(Application.isEditor)		print("entry : Today is " + itsMonth + "," + itsDateIndex + " " + itsHour + ":" + itsMinute);
		}
	}

	public virtual void OnDestroy ()
	{
		if(!isDebugMode){
			SetSystemDate();
			if(Application.isEditor)		print("exit : Today is " + itsMonth + "," + itsDateIndex + " " + itsHour + ":" + itsMinute);
		}
	}

	/// <summary>
	/// Toggles the mode: leaving debug mode reloads the clock, and entering it copies itsDebugDate
	/// in.
	/// </summary>
	public virtual void ApplyDebugDate ()
	{
		if(isDebugMode){
			SetSystemDate();
			isDebugMode		= false;
			if(Application.isEditor)		print("Stop debug mode " + itsMonth.ToString("D") + "," + itsDateIndex.ToString("D"));
		}else{
			SetDebugDate();
			isDebugMode		= true;
			if(Application.isEditor)		print("Debug date is " + itsMonth.ToString("D") + "," + itsDateIndex.ToString("D"));
		}
	}

	private void SetSystemDate ()
	{
		System.DateTime theDate			= new System.DateTime();
		
		theDate				= System.DateTime.Now;
		itsMonth			= theDate.Month;
		itsDateIndex		= itsMonth * 100 + theDate.Day;
		itsHour				= theDate.Hour;
		itsMinute			= theDate.Minute;
	}

	private void SetDebugDate ()
	{
		// Integer division takes the month from the packed value: 1031 / 100 = 10.
		itsMonth			= itsDebugDate / 100;
		itsDateIndex		= itsDebugDate;
		itsHour				= 10;
		itsMinute			= 10;
	}

	/// <summary>
	/// Reads only the shared fields, so the answer reflects the last date set by any instance;
	/// before any instance sets them, all fields are 0 and only TODAY matches.
	/// </summary>
	public static bool TestDate (CalenderManagerDateType theDateType)
	{
		bool theResult		= false;
		
		switch(theDateType){
		case CalenderManagerDateType.NEWYEAR:
			theResult		= (itsDateIndex == 101);
			break;
		case CalenderManagerDateType.NEWYEARS:
			theResult		= (itsDateIndex == 101 || itsDateIndex == 102 || itsDateIndex == 103);
			break;
		case CalenderManagerDateType.VALENTINE:
			theResult		= (itsDateIndex == 214);
			break;
		case CalenderManagerDateType.APRILFOOL:
			theResult		= (itsDateIndex == 401);
			break;
		case CalenderManagerDateType.SEVENSTARS:
			theResult		= (itsDateIndex == 707);
			break;
		case CalenderManagerDateType.HALLOWEEN:
			theResult		= (itsDateIndex == 1031);
			break;
		case CalenderManagerDateType.CHRISTMAS:
			theResult		= (itsDateIndex == 1224 || itsDateIndex == 1225);
			break;
		case CalenderManagerDateType.NEWYEARSEVE:
			theResult		= (itsDateIndex == 1231);
			break;
		case CalenderManagerDateType.LUCKYDAY:
			theResult		= (itsDateIndex == 101 || itsDateIndex == 303 || itsDateIndex == 505 || itsDateIndex == 707 || itsDateIndex == 909 || itsDateIndex == 1111);
			break;
		case CalenderManagerDateType.TODAY:
			theResult		= true;
			break;
		}
		
		return theResult;
	}

	public static int RefHour ()
	{
		return itsHour;
	}
	
	public static int RefMinute ()
	{
		return itsMinute;
	}
}
