/*
 * Tests how plug-in operations are registered on a CompositeDisposable with AddOperation, and how
 * PluginContext behaves at start-up. A handler that constructs is added to the composite. The
 * settings handler also puts a button on the shared host, and disposing the composite takes it
 * away. A handler whose constructor throws is logged at Error and never added.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using Autofac;
using CancelPlugin.App.Handlers.IikoIntegration;
using CancelPlugin.App.Wpf.Resource.Localization;
using Plugin.Extension;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Xunit;

namespace CancelPlugin.Tests
{
    public class HandlerTests
    {
        [Fact]
        public void SettingsButton_AddedByAddOperation_RemovedOnDispose()
        {
            var disposables = new CompositeDisposable();
            // Counting first, instead of expecting zero, keeps the check independent of buttons
            // that other tests left on the shared host.
            var before = TestHost.Host.Buttons.Count;

            disposables.AddOperation<ButtonWidgetSettingsHandler>(PluginContext.Logger);

            Assert.Contains(Setting.Title, TestHost.Host.Buttons);
            Assert.Single(disposables);
            disposables.Dispose();
            Assert.Equal(before, TestHost.Host.Buttons.Count);
        }

        [Fact]
        public void Start_WithoutOperationService_Stops()
        {
            // An empty container has no operation service, so initializing throws instead of
            // starting.
            Assert.Throws<ArgumentNullException>(() => PluginContext.Initializing(new ContainerBuilder().Build()));
        }

        [Fact]
        public void AddOperation_FailingHandler_IsLoggedAndLeftOut()
        {
            var events = new List<LogEvent>();
            // Collects events in a list so the test can assert exactly one was written, at Error
            // level.
            var logger = new LoggerConfiguration().WriteTo.Sink(new ListSink(events)).CreateLogger();
            var disposables = new CompositeDisposable();

            disposables.AddOperation<FailingHandler>(logger);

            Assert.Empty(disposables);
            Assert.Equal(LogEventLevel.Error, Assert.Single(events).Level);
        }

        private sealed class FailingHandler : IDisposable
        {
            /// <summary>
            /// Throwing here leaves AddOperation with no instance to add or dispose.
            /// </summary>
            public FailingHandler() => throw new InvalidOperationException("no host");

            public void Dispose()
            {
            }
        }

        private sealed class ListSink : ILogEventSink
        {
            private readonly List<LogEvent> _events;

            public ListSink(List<LogEvent> events) => _events = events;

            public void Emit(LogEvent logEvent) => _events.Add(logEvent);
        }
    }
}
