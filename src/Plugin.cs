/*
 * BepInEx entry point: Awake publishes the logger and the Enabled setting through static fields
 * that the patches read, then installs every patch.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using PuttOnly.Patches;

namespace PuttOnly
{
    [BepInPlugin(GUID, NAME, VERSION)]
    public class Plugin : BaseUnityPlugin
    {
        public const string GUID = "com.sbg.puttonly";
        public const string NAME = "PuttOnly";
        public const string VERSION = "1.0.1";

        private const string SECTION_GENERAL = "General";

        internal static ManualLogSource Log;
        internal static ConfigEntry<bool> Enabled;

        private void Awake()
        {
            Log = Logger;

            Enabled = Config.Bind(
                SECTION_GENERAL,
                "Enabled",
                true,
                "Force every swing to be a 0 degree putt. The console command 'puttOnly on|off' changes this for the current session.");

            var harmony = new Harmony(GUID);
            // PatchAll applies only the HarmonyPatch-attributed classes; the host handler is
            // located by name at runtime, so it is patched separately next with the same instance.
            harmony.PatchAll();

            PatchHostSwingCommand.Apply(harmony);

            Log.LogInfo($"[PuttOnly] {NAME} v{VERSION} loaded. Enabled={Enabled.Value}");
        }
    }
}
