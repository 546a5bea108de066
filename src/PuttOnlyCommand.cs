using UnityEngine;

namespace PuttOnly
{
    /// <summary>
    /// Adds the <c>puttOnly</c> console command, for example
    /// "puttOnly on", "puttOnly off", or "puttOnly" to print the state.
    /// </summary>
    internal static class PuttOnlyCommand
    {
        private const string ARG_ON = "on";
        private const string ARG_OFF = "off";

        [CCommand(
            "puttOnly",
            "Force every swing to a 0 degree putt: puttOnly [on|off]",
            hostOnly: false,
            serverOnly: false)]
        private static void PuttOnly(string state = "")
        {
            // Null, padding and case are tolerated, so " ON " counts as on.
            var arg = (state ?? string.Empty).Trim().ToLowerInvariant();

            // Both valid arguments fall through to print the new state. An empty argument only
            // prints the state.
            if (arg == ARG_ON || arg == ARG_OFF)
            {
                Plugin.Enabled.Value = arg == ARG_ON;
                Plugin.Log.LogInfo($"[PuttOnly] Enabled set to {Plugin.Enabled.Value} from the console.");
                ApplyToLocalPlayer();
            }
            else if (arg.Length > 0)
            {
                Debug.Log("[PuttOnly] Unknown argument. Use: puttOnly on, puttOnly off, or puttOnly to show the state.");
                return;
            }

            Debug.Log($"[PuttOnly] Putting only is {(Plugin.Enabled.Value ? "ON" : "OFF")}.");
        }

        /// <summary>
        /// Flattens the local pitch right away instead of waiting for the next swing.
        /// Mostly cosmetic since SetPitchInternal gets patched anyway.
        /// </summary>
        private static void ApplyToLocalPlayer()
        {
            // Turning off does not restore any pitch; the player's next aim sets it again.
            if (!Plugin.Enabled.Value || GameManager.LocalPlayerAsGolfer == null)
            {
                return;
            }

            GameManager.LocalPlayerAsGolfer.SetPitch(0f);
        }
    }
}
