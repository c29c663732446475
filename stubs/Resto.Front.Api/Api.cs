// Stand-in for the till's plugin API, which the till hands to the plugin it loads: the till's log
// is the console, and the host terminal, restaurant and order changes are what the till's part sets.
using System;
using System.Reactive.Subjects;

namespace Resto.Front.Api
{
    /// <summary>
    /// What the till hands to the plugin.
    /// </summary>
    public static class PluginContext
    {
        public static HostLog Log { get; } = new HostLog();
        public static HostOperations Operations { get; } = new HostOperations();
        public static HostNotifications Notifications { get; } = new HostNotifications();
    }

    /// <summary>
    /// The till's log: one console line a message.
    /// </summary>
    public sealed class HostLog
    {
        public void Error(string message) => Write("ERROR", message);
        public void Error(string message, Exception exception) => Write("ERROR", $"{message} {exception.GetType()}: {exception.Message}");
        public void Info(string message) => Write("INFO", message);
        public void Warn(string message) => Write("WARN", message);

        private static void Write(string level, string message) => Console.WriteLine(level + " " + message);
    }

    /// <summary>
    /// Answers for the terminal and restaurant the till runs in; asked before they are set, it throws.
    /// </summary>
    public sealed class HostOperations
    {
        public Terminal HostTerminal { get; set; }
        public Restaurant HostRestaurant { get; set; }

        public Terminal GetHostTerminal() => HostTerminal ?? throw new InvalidOperationException("The till has no host terminal.");
        public Restaurant GetHostRestaurant() => HostRestaurant ?? throw new InvalidOperationException("The till has no host restaurant.");
    }

    /// <summary>
    /// The till's notifications; the till pushes each order change into OrderChanged.
    /// </summary>
    public sealed class HostNotifications
    {
        public Subject<OrderChange> OrderChanged { get; } = new Subject<OrderChange>();
    }

    /// <summary>
    /// A terminal of the till.
    /// </summary>
    public sealed class Terminal
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The restaurant the till belongs to.
    /// </summary>
    public sealed class Restaurant
    {
        public string Name { get; set; }
        public string DepartmentCode { get; set; }
    }

    /// <summary>
    /// An order whose status changed.
    /// </summary>
    public sealed class OrderChange
    {
        public OrderChange(int number, string status)
        {
            Number = number;
            Status = status;
        }

        public int Number { get; }
        public string Status { get; }
    }

    /// <summary>
    /// A plugin that the till creates on load and disposes on unload.
    /// </summary>
    public interface IFrontPlugin : IDisposable
    {
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>
    /// Names the licence module a plugin belongs to; the till checks it, nothing here does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}
