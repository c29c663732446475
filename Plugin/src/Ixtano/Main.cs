/*
 * Run logs each order change the till reports and pushes that subscription onto the caller's
 * stack, so the caller ends it by disposing; PluginContext.Initialize must run first, or
 * Notifications is null.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.Ixtano
{
    /// <summary>
    /// Follows the till's orders while the plugin is loaded.
    /// </summary>
    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions)
        {
            subscriptions.Push(PluginContext.Notifications.OrderChanged.Subscribe(change =>
                Log.Information("Order {Number} changed: {Status}", change.Number, change.Status)));
            Log.Information("Ixtano started");
        }

        public static void Stop()
        {
            Log.Information("Ixtano stopped");
        }
    }
}
