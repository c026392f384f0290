/*
 * Keeps the notification settings and a persisted asked-once flag, and computes evening reminder
 * times; the remaining lifecycle and scheduling methods have empty bodies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalroDor.Internal.Settings;
using TalroDor.Internal.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    public class NotificationHelper : MonoBehaviour
    {
        
        public AASauceSettings settings;
        public bool isDailyReward;
        public bool remoteConfigCallbackDone;
        /// <summary>
        /// Reads through settings on every access, so a missing settings asset throws here.
        /// </summary>
        public bool activate_notification => settings.activateNotification;
        private int notifCount = 0;


        
        /// <summary>
        /// Stored in PlayerPrefsX under the key alreadyAskForNotif, so the value survives restarts.
        /// </summary>
        public static bool alreadyAskForNotif
        {
            get { return PlayerPrefsX.GetBool("alreadyAskForNotif"); }
            set { PlayerPrefsX.SetBool("alreadyAskForNotif", value); }
        }

        public void ActivateNotif()
        {

        }

        void CancelAllNotification()
        {

        }
        
        // Start is called before the first frame update
        void Start()
        {
        }
        
        /// <summary>
        /// Returns 19:00 local time, day days after today: midnight today, plus day days, plus 19
        /// hours. Called at 10:30 with day 1, it gives 19:00 tomorrow; day 0 gives 19:00 today even
        /// if that time has already passed.
        /// </summary>
        public DateTime GetNextDay(int day)
        {
            DateTime date = DateTime.Now;
            DateTime result = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            result = result.AddDays(day);
            return result.AddHours(19.0);
        }
        
        public void DOStart()
        {
        }

        IEnumerator AskForNotif()
        {
            yield break;
        }

        void ResetAppBadgeIcon()
        {
        }

        void RegisterForNotif()
        {
            
        }

        void ScheduleNotification()
        {
   
        }

        void ScheduleNotificationDay(int day)
        {

        }
    }
}
