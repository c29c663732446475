/*
 * Each test captures what the till's console log receives during an action and compares it line by
 * line: order changes before and after disposing the plugin, a start without a host terminal, and
 * Serilog levels through the IikoSink.
 */
using System;
using System.IO;
using Plugin.Extension;
using Resto.Front.Api;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
    /// <summary>
    /// One class, since the till's log and Serilog's logger are static.
    /// </summary>
    public class PluginTests
    {
        // Returns the till's log lines written while the action ran.
        private static string[] TillLog(Action action)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            action();
            // Empty entries are dropped, so output ending in a newline, such as "INFO a" and "INFO
            // b" each followed by a newline, yields exactly two entries and no empty last one.
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void StartFollowsOrdersUntilStop()
        {
            // Both are static host settings; without a terminal the host throws on start, which
            // the second test relies on.
            PluginContext.Operations.HostTerminal = new Terminal { Id = Guid.NewGuid(), Name = "Till 1" };
            PluginContext.Operations.HostRestaurant = new Restaurant { Name = "Cafe", DepartmentCode = "D01" };
            var log = TillLog(() =>
            {
                var plugin = new EntryPoint();
                PluginContext.Notifications.OrderChanged.OnNext(new OrderChange(7, "New"));
                plugin.Dispose();
                // Order 8 arrives after Dispose and has no line in the expected log, so disposal
                // must end the subscription.
                PluginContext.Notifications.OrderChanged.OnNext(new OrderChange(8, "Closed"));
            });
            // Serilog renders a string property in quotes, hence "New" in quotes while the number
            // 7 stays bare.
            Assert.Equal(new[]
            {
                "INFO View session started",
                "INFO Ixtano started",
                "WARN Start project:\"iiko-ixtano\", version:\"0.4.5\", env:\"dev\"",
                "INFO Order 7 changed: \"New\"",
                "INFO Ixtano stopped",
                "INFO View session closed",
                "INFO Plugin stopped.",
            }, log);
        }

        [Fact]
        public void StartWithoutTerminalLogsErrorAndStillStops()
        {
            // Only the terminal is cleared; the expected ERROR line is the host log's
            // message-plus-exception form, and the plugin still logs its stop.
            PluginContext.Operations.HostTerminal = null;
            var log = TillLog(() => new EntryPoint().Dispose());
            Assert.Equal(new[]
            {
                "ERROR The till has no host terminal. System.InvalidOperationException: The till has no host terminal.",
                "INFO Plugin stopped.",
            }, log);
        }

        [Fact]
        public void IikoSinkRoutesByLevel()
        {
            var error = new Exception("disk gone");
            var log = TillLog(() =>
            {
                using (var logger = new LoggerConfiguration().WriteTo.IikoSink().CreateLogger())
                {
                    logger.Error(error, "Error with");
                    logger.Error("Error without");
                    logger.Information("Information");
                    logger.Warning(error, "Warning with");
                    logger.Fatal(error, "Till crashed");
                }
            });
            // Fatal arrives as ERROR with its exception, while a Warning drops its exception text.
            Assert.Equal(new[]
            {
                "ERROR Error with System.Exception: disk gone",
                "ERROR Error without",
                "INFO Information",
                "WARN Warning with",
                "ERROR Till crashed System.Exception: disk gone",
            }, log);
        }
    }
}
