using PuttOnly.Core;
using UnityEngine;

namespace PuttOnly
{
    /// <summary>
    /// Applies the core rule to a golf swing's direction vector.
    /// </summary>
    internal static class PuttEnforcer
    {
        private const float LOG_ANGLE_THRESHOLD_DEGREES = 1f;
        private const float RADIANS_TO_DEGREES = 57.29578f;

        /// <summary>
        /// Flattens the swing to horizontal, marks it as a putt, and logs if the
        /// swing was aimed upwards by more than the threshold.
        /// </summary>
        internal static void Flatten(ref Vector3 worldDirection, ref bool isPutt, PlayerGolfer hitter, string source)
        {
            if (!Plugin.Enabled.Value)
            {
                return;
            }

            // The pitch is measured only for the log. Normalising first keeps y within unit range,
            // and the clamp guards rounding just past 1. For example, y of 0.5 on a unit vector
            // gives 30 degrees.
            float originalPitch = Mathf.Asin(Mathf.Clamp(worldDirection.normalized.y, -1f, 1f))
                * RADIANS_TO_DEGREES;

            // This is only used when the aim is straight up or down. A null hitter falls back to
            // world forward.
            var fallbackForward = hitter != null ? hitter.transform.forward : Vector3.forward;

            var (x, y, z) = PuttDirection.Flatten(
                worldDirection.x, worldDirection.y, worldDirection.z,
                fallbackForward.x, fallbackForward.y, fallbackForward.z);

            worldDirection = new Vector3(x, y, z);
            isPutt = true;

            // Downward swings have negative pitch and are never logged.
            if (originalPitch > LOG_ANGLE_THRESHOLD_DEGREES)
            {
                Plugin.Log.LogDebug($"[PuttOnly] Flattened a {originalPitch:0.#} degree swing ({source}).");
            }
        }
    }
}
