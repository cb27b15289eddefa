using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Keeps the next daily bonus time in player prefs and reports when it is due.
/// </summary>
public class DailyBonusModel : TTUSingleton<DailyBonusModel> {

	protected override void Awake ()
	{
		base.Awake ();
		// Only the very first launch sets a time; later launches keep the stored one.
		if (!HasNextTime) InitFirstTime ();
	}

	private void InitFirstTime()
	{
		ResetDailyBonusCount ();
		// ResetDailyBonusCount has just stored the next 20:00, so the first bonus comes 48 hours
		// after that.
		NextTime = NextTime.AddHours (48d); //first client will be reday in 2 days by defult, dont be before our daily bonus screen cut in
		Debug.Log ("DailyBonusModel.InitFirstTime NextTime " + NextTime.ToString ());
	}

	public void ResetDailyBonusCount()
	{
		DateTime nextDate = DateTime.Now;


		// Next bonus falls at 20:00 local time; at 21:00 it moves to 20:00 the next day.
		nextDate = new DateTime (nextDate.Year, nextDate.Month, nextDate.Day, 20, 0, 0);
		if (nextDate <= DateTime.Now) 
		{
			nextDate = nextDate.AddHours (24d);
		}
		
		NextTime = nextDate;
		Debug.Log ("DailyBonusModel.ResetDailyBonusCount NextTime " + NextTime.ToString ());
	}
	
	public bool HasDailBonus
	{
		get
		{
			if (DateTime.Now >= NextTime )
			{
				return true;
			}
			return false;
		}
	}

	private bool HasNextTime
	{
		get
		{
			return TTUPlayerPrefsWrapperSc.HasKey("DailyBonusModelNextTime");
		}
	}
	public DateTime NextTime
	{
		get
		{
			// Stored as invariant culture text, so a change of device language reads it back the same.
			return DateTime.Parse (TTUPlayerPrefsWrapperSc.GetValue ("DailyBonusModelNextTime",string.Empty), CultureInfo.InvariantCulture);
		}
		set
		{
			TTUPlayerPrefsWrapperSc.SetValue ("DailyBonusModelNextTime",value.ToString(CultureInfo.InvariantCulture));
		}
	}
}
