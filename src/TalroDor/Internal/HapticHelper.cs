/*
 * Forwards haptic requests to MMVibrationManager, with a static switch that can turn all of them
 * off. Medium, light and selection impacts are also throttled. They fire only when at least 0.02 s
 * of real time has passed since lastHaptic, and they stamp lastHaptic when they do. The other
 * types neither check nor update the timestamp. canHapticLONG applies a 0.04 s window, but nothing
 * in this class reads it.
 */
namespace TalroDor.Internal
{
    using MoreMountains.NiceVibrations;
    using UnityEngine;
    public class HapticHelper
    {
        /// <summary>
        /// When false, every method in the class returns without vibrating.
        /// </summary>
        public static bool vibrationEnabled = true;

        /// <summary>
        /// Seconds since startup from realtimeSinceStartup; its starting value of 0 blocks
        /// throttled calls during the first 0.02 s of the app.
        /// </summary>
        public static float lastHaptic;
        public static bool canHaptic
        {
            get
            {
                // Example: lastHaptic 5.00 and now 5.01 gives a gap of 0.01, which is below 0.02,
                // so the call is refused.
                if (Time.realtimeSinceStartup - lastHaptic < 0.02f)
                    return false;
                else
                    return true;
            }
        }

        public static bool canHapticLONG
        {
            get
            {
                if (Time.realtimeSinceStartup - lastHaptic < 0.04f)
                    return false;
                else
                    return true;
            }
        }
        public static void Failure()
        {
            if (vibrationEnabled)
                MMVibrationManager.Haptic(HapticTypes.Failure, false);
        }

        /// <summary>
        /// Passes any type straight through, with no throttle and no timestamp update.
        /// </summary>
        public static void Haptic(HapticTypes hapticTypes)
        {
            if (vibrationEnabled)
                MMVibrationManager.Haptic(hapticTypes, false);
        }

        public static void HeavyImpact()
        {
            if (vibrationEnabled)
                MMVibrationManager.Haptic(HapticTypes.HeavyImpact, false);
        }
        public static void MediumImpact()
        {
            if (vibrationEnabled&& canHaptic)
            {
                // Only calls that pass the gate refresh the window, so refused calls do not extend
                // it.
                lastHaptic = Time.realtimeSinceStartup;
                MMVibrationManager.Haptic(HapticTypes.MediumImpact, false);
            }
        }
        public static void LightImpact()
        {
            if (vibrationEnabled && canHaptic)
            {
                lastHaptic = Time.realtimeSinceStartup;
                MMVibrationManager.Haptic(HapticTypes.LightImpact, false);
            }
        }

        public static void Selection()
        {
            if (vibrationEnabled && canHaptic)
            {
                lastHaptic = Time.realtimeSinceStartup;
                MMVibrationManager.Haptic(HapticTypes.Selection, false);
            }

        }
        public static void Success()
        {
            if (vibrationEnabled)
                MMVibrationManager.Haptic(HapticTypes.Success, false);

        }

        public static void Warning()
        {
            if (vibrationEnabled)
                MMVibrationManager.Haptic(HapticTypes.Warning, false);
        }
    }
}
