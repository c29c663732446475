/*
 * Starts and stops the plugin inside the Resto.Front.Api host, which constructs EntryPoint and
 * later calls Dispose. The constructor configures a Serilog logger that writes to Sentry and to
 * the host log, initializes Ixtano.PluginContext and ViewSession, and passes the shared
 * subscriptions stack to Main.Run. Any startup exception is written to the host log and swallowed,
 * so the plugin stays loaded even if setup stopped partway. Dispose tears down in reverse:
 * Main.Stop, then the subscriptions, then ViewSession, and finally the logger flush.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Ixtano;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry;
using Sentry.Serilog;
using Serilog;
using Serilog.Events;
using ILogger = Serilog.ILogger;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin
{
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// A stack, so Dispose releases subscriptions last-in, first-out, in reverse order of
        /// registration.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            try
            {
                // Runs first so Log.Logger is configured before ViewSession and Main.Run emit
                // Serilog events.
                InitializeComponents();
                ViewSession.Initialize();

                Main.Run(subscriptions);

                // Logged at Warning so it meets MinimumEventLevel and is sent to Sentry as an
                // event, not just a breadcrumb.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
            }
            catch(Exception e)
            {
                // Uses the host log because a failure here may have left Serilog unconfigured.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            Ixtano.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = "https://PUBLIC_KEY@sentry.example/PROJECT_ID";
                    item.SendDefaultPii = true;
                    item.StackTraceMode = StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 300;
                    item.Environment = Consts.ReleaseType;
                    item.Release = Consts.ReleaseVersion;
                    // Information and higher become breadcrumbs (up to 300 kept), while Warning
                    // and higher are sent as events.
                    item.MinimumBreadcrumbLevel = LogEventLevel.Information;
                    item.MinimumEventLevel = LogEventLevel.Warning;
                    item.DefaultTags.Add("ProjectName", Consts.ProjectName);
                    item.DefaultTags.Add("SourceName", Consts.SourceName);
                    item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                    item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);

                    // Queries the host terminal and restaurant while the logger is built; if that
                    // throws, Log.Logger is never assigned and the constructor's catch handles it.
                    AddIikoTags(item);
                }).WriteTo.IikoSink(null)
                .CreateLogger();
        }

        private static void AddIikoTags(SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        public void Dispose()
        {
            try
            {
                Main.Stop();
            }
            catch (InvalidComObjectException) { }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
            // Each Pop has its own try, so one failing subscription does not stop the rest from
            // being disposed.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException) { }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }
            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e) 
            {
                PluginContext.Log.Error(e.Message, e);
            }
            // Flushed last so Serilog output from the earlier shutdown steps is delivered; the
            // final message therefore goes to the host log.
            Serilog.Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
