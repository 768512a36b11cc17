// Stand-in for the haptics library (MoreMountains.NiceVibrations): a device that keeps the haptic it is playing.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact, None }

    public static class MMVibrationManager
    {
        /// <summary>The haptic being played, or null when none is.</summary>
        public static HapticTypes? Playing { get; private set; }

        public static void iOSInitializeHaptics() => Debug.Log("[Haptics] initialized");

        public static void iOSReleaseHaptics() => Debug.Log("[Haptics] released");

        public static void Haptic(HapticTypes type, bool defaultToRegularVibrate = false)
        {
            Playing = type;
            Debug.Log("[Haptics] " + type);
        }

        public static void StopAllHaptics()
        {
            Playing = null;
            Debug.Log("[Haptics] stopped");
        }

        internal static void Reset() => Playing = null;
    }
}
