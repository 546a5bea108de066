using System;

namespace PuttOnly.Core
{
    /// <summary>
    /// The whole rule: a putt is straight along the ground, so drop the vertical part
    /// and normalise what is left.
    ///
    /// Pure and has no dependencies so it can be tested without the game running,
    /// which matters because this decides what players actually hit.
    /// </summary>
    internal static class PuttDirection
    {
        // Below this there is nothing left to aim with, so use the fallback instead.
        private const float MIN_HORIZONTAL_LENGTH = 0.0001f;

        /// <summary>
        /// Returns a unit vector along the horizontal of the given direction.
        /// The vertical component is ignored, so this is 0 degrees parallel to the ground
        /// whatever pitch was aimed.
        ///
        /// If the direction is vertical, falls back to the supplied horizontal
        /// direction, and then to +Z.
        /// </summary>
        public static (float x, float y, float z) Flatten(float x, float y, float z,
            float fallbackX, float fallbackY, float fallbackZ)
        {
            // For example, (3, 5, 4) has horizontal length 5 and gives (0.6, 0, 0.8); the 5 is
            // ignored.
            if (TryNormalizeHorizontal(x, z, out var nx, out var nz))
            {
                return (nx, 0f, nz);
            }

            // The fallback's y is dropped too, so a tilted forward still yields a flat direction.
            if (TryNormalizeHorizontal(fallbackX, fallbackZ, out nx, out nz))
            {
                return (nx, 0f, nz);
            }

            // Both the direction and the fallback have no usable horizontal part.
            return (0f, 0f, 1f);
        }

        private static bool TryNormalizeHorizontal(float x, float z, out float nx, out float nz)
        {
            var length = (float)Math.Sqrt((x * x) + (z * z));

            // This avoids dividing by a near-zero length, which would give huge or NaN components.
            if (length < MIN_HORIZONTAL_LENGTH)
            {
                nx = 0f;
                nz = 0f;
                return false;
            }

            nx = x / length;
            nz = z / length;
            return true;
        }
    }
}
