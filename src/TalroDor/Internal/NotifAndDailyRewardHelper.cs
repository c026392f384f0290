/*
 * Holds a NotificationHelper reference and a static instance field, and declares notification and
 * daily-reward entry points whose bodies are empty, so calling any of them has no effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using UnityEngine;

using Random = UnityEngine.Random;

namespace TalroDor.Internal
{
    public class NotifAndDailyRewardHelper : MonoBehaviour
    {
        public NotificationHelper notificationHelper;
         
        // Singleton
        public static NotifAndDailyRewardHelper instance;

        IEnumerator DODailyReward()
        {
            
            yield break;
        }

        public static void ResetAllNotifications()
        {
        }
        
        /// <summary>
        /// Takes the delay as separate hours, minutes and seconds, plus title, body and subtitle
        /// texts.
        /// </summary>
        public static void ScheduleNotif(int hours, int minutes, int seconds, string _Title, string _Body, string _subtitle)
        {
        }
        
        public static void ScheduleNotifWheelOfFortune(int hours, int minutes, int seconds)
        {
        }
        
        void OnApplicationPause(bool pauseStatus)
        {
        }
    }
}
