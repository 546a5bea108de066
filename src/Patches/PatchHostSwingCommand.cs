/*
 * Finds the game's host-side swing command handler on Hittable by reflection and attaches a
 * Harmony prefix, so swings sent by other players go through PuttEnforcer.Flatten before the
 * handler uses them. Apply needs the plugin's Harmony instance; when no handler matches, it logs
 * an error and leaves swings from players without the mod unchanged.
 */
using System.Linq;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace PuttOnly.Patches
{
    /// <summary>
    /// The host's half: flattens swings that *other* players send.
    ///
    /// The command handler is found by name at runtime and patched manually.
    /// </summary>
    internal static class PatchHostSwingCommand
    {
        private const string HANDLER_NAME_PREFIX = "UserCode_CmdHitWithGolfSwing";

        internal static void Apply(Harmony harmony)
        {
            // Takes the first instance method, public or not, whose name starts with the prefix; a
            // prefix match tolerates generated suffixes on the handler name.
            var target = typeof(Hittable).GetMethods(
                    BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(method => method.Name.StartsWith(HANDLER_NAME_PREFIX));

            if (target == null)
            {
                Plugin.Log.LogError(
                    "[PuttOnly] No 'UserCode_CmdHitWithGolfSwing*' method found on Hittable. "
                    + "Swings from players without the mod will not be flattened. "
                    + "The game may have changed how it sends swing commands since this mod was built.");
                return;
            }

            harmony.Patch(target, prefix: new HarmonyMethod(typeof(PatchHostSwingCommand), nameof(Prefix)));
            Plugin.Log.LogInfo($"[PuttOnly] Patched host swing handler: {target.Name}");
        }

        /// <summary>
        /// Harmony binds these by parameter name to the handler's own arguments, and ref lets the
        /// prefix replace the direction and putt flag the handler then reads.
        /// </summary>
        private static void Prefix(ref Vector3 worldDirection, ref bool isPutt, PlayerGolfer hitter)
        {
            PuttEnforcer.Flatten(ref worldDirection, ref isPutt, hitter, "remote");
        }
    }
}
