// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations, a haptics plug-in, not available
// here): no vibration; the last haptic asked for is kept for the tests.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact }

    public static class MMVibrationManager
    {
        /// <summary>Not a Unity API: the last haptic played since the launch, null when none.</summary>
        public static HapticTypes? lastHaptic;

        static MMVibrationManager()
        {
            EngineLoop.onReset += () => lastHaptic = null;
        }

        public static void Haptic(HapticTypes type, bool defaultToRegularVibrate)
        {
            lastHaptic = type;
        }
    }
}
