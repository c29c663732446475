/*
 * Groups compile-time constants for the plugin. Because they are const, their values are copied
 * into each referencing assembly at build time, so changing one means rebuilding those assemblies
 * too.
 */
namespace Plugin.Extension
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        
        public const string IikoUserPin = "USER_PIN";
        public const string SentryDsn = "https://SENTRY_PUBLIC_KEY@sentry.vendor.example/49";
        public const string ElkUrl = "https://crm4rest.elk.vendor.example";

        public const string ReleaseVersion = "0.4.5";
        public const string ReleaseType = "dev";

        public const string ProjectName = "iiko-ixtano";
        public const string SourceName = "plugin";

        public const string PluginName = "IxtanoPlugin";
    }
}
