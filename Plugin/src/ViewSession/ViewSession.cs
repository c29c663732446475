using Serilog;

namespace Awesome.Iiko.ViewSession
{
    /// <summary>
    /// The plugin's view session, open while the plugin is loaded.
    /// </summary>
    public static class ViewSession
    {
        public static void Initialize()
        {
            Log.Information("View session started");
        }

        public static void Shutdown()
        {
            Log.Information("View session closed");
        }
    }
}
