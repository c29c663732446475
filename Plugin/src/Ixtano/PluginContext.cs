using Resto.Front.Api;

namespace Plugin.Ixtano
{
    /// <summary>
    /// What the Ixtano part takes from the till.
    /// </summary>
    public static class PluginContext
    {
        public static HostNotifications Notifications { get; private set; }

        public static void Initialize()
        {
            Notifications = Resto.Front.Api.PluginContext.Notifications;
        }
    }
}
