/*
 * Holds the plugin's identifier, name and version as compile-time string constants.
 */
namespace PuttOnly
{
    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "PuttOnly";
        public const string PLUGIN_NAME = "PuttOnly";
        public const string PLUGIN_VERSION = "1.0.1";
    }
}
