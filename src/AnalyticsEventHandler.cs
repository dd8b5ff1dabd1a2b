using UnityEngine;

/// <summary>
/// Reports the player's events through Umeng.
/// </summary>
public class AnalyticsEventHandler
{
    private static AnalyticsEventHandler _instance;

    public static AnalyticsEventHandler Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AnalyticsEventHandler();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The player took the daily bonus; reported with the day it was.
    /// </summary>
    public void DailyBonus()
    {
        Umeng.Analytics.Event("DailyBonus_" + PlayerPrefs.GetInt("daycount"));
    }
}
