using HarmonyLib;
using UnityEngine;

namespace PuttOnly.Patches
{
    /// <summary>
    /// The local player's half: flattens every swing passed to HitWithGolfSwing.
    /// </summary>
    [HarmonyPatch(typeof(Hittable), "HitWithGolfSwing")]
    internal static class PatchLocalSwing
    {
        /// <summary>
        /// Parameters are bound by name, as in the host prefix, and rewritten before
        /// HitWithGolfSwing uses them.
        /// </summary>
        private static void Prefix(ref Vector3 worldDirection, ref bool isPutt, PlayerGolfer hitter)
        {
            PuttEnforcer.Flatten(ref worldDirection, ref isPutt, hitter, "local");
        }
    }

    /// <summary>
    /// Keeps the aim pointer at 0 degree pitch, so the aiming matches the corrected swing.
    /// </summary>
    [HarmonyPatch(typeof(PlayerGolfer), "SetPitchInternal")]
    internal static class PatchPitchLock
    {
        private static void Prefix(ref float pitch)
        {
            // When disabled the pitch passes through unchanged. Enabling only affects later calls.
            if (Plugin.Enabled.Value)
            {
                pitch = 0f;
            }
        }
    }
}
