// Stand-in for the NiceVibrations plug-in (MoreMountains.NiceVibrations): a phone's vibration,
// which can't be had here. A haptic prints "haptic: Type".
using System;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { LightImpact, Failure }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) => Console.WriteLine("haptic: " + type);
    }
}
