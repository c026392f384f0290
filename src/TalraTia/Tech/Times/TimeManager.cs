using System;
using System.Globalization;

namespace TalraTia.Tech.Times
{
    /// <summary>
    /// Counts the sessions and the days played, kept in BinaryPrefs across launches. The session
    /// of the launch is counted on first use, or at Awake for one placed in a scene.
    /// </summary>
    public class TimeManager : SingletonMB<TimeManager>
    {
        private const string DayCountKey = "TimeManager_DayCount";
        private const string DailySessionCountKey = "TimeManager_DailySessionCount";
        private const string SessionCountKey = "TimeManager_SessionCount";
        private const string LastSessionDateKey = "TimeManager_LastSessionDate";

        private bool sessionCounted;

        /// <summary>
        /// Days with at least one session: 1 on the first day played.
        /// </summary>
        public int DayCount
        {
            get { return Read(DayCountKey); }
        }

        /// <summary>
        /// Sessions on the current day: 1 on its first session.
        /// </summary>
        public int DailySessionCount
        {
            get { return Read(DailySessionCountKey); }
        }

        /// <summary>
        /// Sessions since the first launch: 1 on the first.
        /// </summary>
        public int SessionCount
        {
            get { return Read(SessionCountKey); }
        }

        private void Awake()
        {
            CountSession();
        }

        private int Read(string _key)
        {
            CountSession();
            return BinaryPrefs.GetInt(_key, 0);
        }

        /// <summary>
        /// Once per launch: a session on a new date starts a new day, whose session count begins
        /// again at 1.
        /// </summary>
        private void CountSession()
        {
            if (sessionCounted)
                return;
            sessionCounted = true;

            string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (BinaryPrefs.GetString(LastSessionDateKey, "") != today)
            {
                BinaryPrefs.SetString(LastSessionDateKey, today);
                BinaryPrefs.SetInt(DayCountKey, BinaryPrefs.GetInt(DayCountKey, 0) + 1);
                BinaryPrefs.SetInt(DailySessionCountKey, 0);
            }
            BinaryPrefs.SetInt(DailySessionCountKey, BinaryPrefs.GetInt(DailySessionCountKey, 0) + 1);
            BinaryPrefs.SetInt(SessionCountKey, BinaryPrefs.GetInt(SessionCountKey, 0) + 1);
            BinaryPrefs.ForceSave();
        }

        /// <summary>
        /// Moves on to the next day, as if this session were its first one.
        /// </summary>
        public static void IncreaseDayCount()
        {
            Instance.CountSession();
            BinaryPrefs.SetInt(DayCountKey, BinaryPrefs.GetInt(DayCountKey, 0) + 1);
            BinaryPrefs.SetInt(DailySessionCountKey, 1);
            BinaryPrefs.ForceSave();
        }

        /// <summary>
        /// Clears the counts: they read 0 until the next launch, which counts as the first session
        /// of day 1.
        /// </summary>
        public static void ResetValues()
        {
            Instance.CountSession();
            BinaryPrefs.DeleteKey(DayCountKey);
            BinaryPrefs.DeleteKey(DailySessionCountKey);
            BinaryPrefs.DeleteKey(SessionCountKey);
            BinaryPrefs.DeleteKey(LastSessionDateKey);
            BinaryPrefs.ForceSave();
        }
    }
}
