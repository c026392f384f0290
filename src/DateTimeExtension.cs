/*
 * Saves and reads dates in PlayerPrefs as ToBinary strings under a key. It also adds time spans,
 * clamping at the TimeSpan limits instead of overflowing.
 */
using System;
using UnityEngine;

public static class DateTimeExtension
{
    private const string LAST_OPEN_TIME = "LAST_OPEN_TIME";

    public static void SaveDate(this DateTime _date, string Key = LAST_OPEN_TIME)
    {
        // Stores the given date under the key in ToBinary form.
        PlayerPrefs.SetString(Key, _date.ToBinary().ToString());
    }

    public static DateTime GetSavedDate(string key = LAST_OPEN_TIME)
    {
        
        // A missing key and unparsable text both yield DateTime.MinValue.
        if (PlayerPrefs.HasKey(key))
        {
            long temp;
            if (!Int64.TryParse(PlayerPrefs.GetString(key, ""), out temp))
                return DateTime.MinValue;
            else
                return DateTime.FromBinary(temp);

        }
       
        return DateTime.MinValue;


    }

    public static void ResetSavedDate()
    {
        // Clears only the default key, not other keys passed to SaveDate.
        PlayerPrefs.DeleteKey(LAST_OPEN_TIME);
    }

    public static TimeSpan AddTimeSpan(this TimeSpan ts1, TimeSpan ts2)
    {
        bool ts1Negative = ts1 < TimeSpan.Zero;
        bool ts2Negative = ts2 < TimeSpan.Zero;
        if (ts1Negative && ts2Negative)
        {
            if (TimeSpan.MinValue - ts1 > ts2) return TimeSpan.MinValue;
        }
        else if (!ts1Negative && !ts2Negative)
        {
            // Checks the headroom before adding, since TimeSpan addition throws on overflow. Mixed
            // signs cannot overflow, so they skip both checks.
            if (TimeSpan.MaxValue - ts1 < ts2) return TimeSpan.MaxValue;
        }

        return ts1 + ts2;
    }

}
