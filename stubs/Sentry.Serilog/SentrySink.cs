// Stand-in for the Sentry.Serilog package: hands Serilog events on to the Sentry SDK.
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    /// <summary>
    /// Sentry's options plus the levels from which Serilog events become breadcrumbs and Sentry events.
    /// </summary>
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; } = LogEventLevel.Information;
        public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;
    }

    /// <summary>
    /// Adds .WriteTo.Sentry(options => ...) to Serilog's setup.
    /// </summary>
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration, Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return loggerConfiguration.Sink(new SentrySink(options, SentrySdk.Init(options)));
        }
    }

    /// <summary>
    /// Captures events and adds breadcrumbs by level; disposing it shuts the SDK down, which flushes it.
    /// </summary>
    public sealed class SentrySink : ILogEventSink, IDisposable
    {
        // Indexed by LogEventLevel, Verbose to Fatal.
        private static readonly SentryLevel[] EventLevels = { SentryLevel.Debug, SentryLevel.Debug, SentryLevel.Info, SentryLevel.Warning, SentryLevel.Error, SentryLevel.Fatal };
        private static readonly BreadcrumbLevel[] BreadcrumbLevels = { BreadcrumbLevel.Debug, BreadcrumbLevel.Debug, BreadcrumbLevel.Info, BreadcrumbLevel.Warning, BreadcrumbLevel.Error, BreadcrumbLevel.Fatal };

        private readonly SentrySerilogOptions _options;
        private readonly IDisposable _sdk;

        public SentrySink(SentrySerilogOptions options, IDisposable sdk)
        {
            _options = options;
            _sdk = sdk;
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            if (logEvent.Level >= _options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = EventLevels[(int)logEvent.Level] });
            }
            if (logEvent.Level >= _options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: BreadcrumbLevels[(int)logEvent.Level]);
            }
        }

        public void Dispose() => _sdk.Dispose();
    }
}
