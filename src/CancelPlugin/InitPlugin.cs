/*
 * Starts the cancel plugin. The constructor registers two services, fills the static PluginContext
 * from the container, adds the ButtonWidgetSettingsHandler operation to the shared disposables,
 * and then makes sure a WPF UI thread exists. The order matters: AddOperation reads
 * PluginContext.Logger and the UI setup reads PluginContext.Operations, and Initializing is what
 * sets both. Dispose releases the CompositeDisposable that was handed in, and does so only once.
 */
using Autofac;
using Plugin.Extension;
using CancelPlugin.App.Handlers.IikoIntegration;
using Resto.Front.Api;
using Resto.Front.Api.Data.Security;
using Serilog;
using System;
using System.Reactive.Disposables;
using System.Threading;
using System.Windows;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Resource.Localization;
using CancelPlugin.App.Wpf.Services;
using CancelPlugin.App.Wpf.View;

namespace CancelPlugin
{
    public class InitPlugin : IDisposable
    {
        private readonly CompositeDisposable _disposables;

        public InitPlugin(CompositeDisposable disposables)
        {
            _disposables = disposables;
            
            // These registrations come before the container is handed to Initializing, which tries
            // to resolve IOrderService from it.
            ServiceProvider.AddSingleton<IConfigurationService, ConfigurationService>();
            ServiceProvider.AddSingleton<IOrderService, OrderService>();
                        
            // Throws ArgumentNullException when no IOperationService can be resolved, which stops
            // plugin start; every other service may come out null.
            PluginContext.Initializing(ServiceProvider.Container);
            _disposables.AddOperation<ButtonWidgetSettingsHandler>(PluginContext.Logger);
            
            InitializeUiDispatcher();
            
            PluginContext.Logger.Information("Плагин CancelPlugin был успешно инициализирован");
        }

        #region IDispose
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Create UI thread
        private static void InitializeUiDispatcher()
        {
            // An existing WPF Application means a UI thread is already running, and in that case
            // the resource cultures below are not set either.
            if (Application.Current != null)
                return;
            
            // Blocks the calling thread until the new application has raised Startup, so the
            // dispatcher is running when the constructor returns.
            var uiThreadStartedSignal = new ManualResetEvent(false);
            try
            { 
                // The localized resource classes follow the terminal's culture and are set before
                // the UI thread starts, so views load in that language.
                var language = PluginContext.Operations.GetHostTerminalSettings().Culture;
                Setting.Culture = language;
                Widget.Culture = language;
                ExceptionMessage.Culture = language;

                var uiThread = new Thread(() => 
                {
                    // OnExplicitShutdown keeps the message loop alive after every window closes,
                    // so the thread can keep serving later views.
                    var app = new Application
                    {
                        ShutdownMode = ShutdownMode.OnExplicitShutdown,
                        MainWindow = new WidgetView(),
                        StartupUri = new Uri("/CancelPlugin;component/View/WidgetView.xaml", UriKind.Relative)
                    };
                    
                    // Declared first so the lambda can refer to itself and unsubscribe after the
                    // single signal it needs.
                    StartupEventHandler onStartup = null;
                    onStartup = (_, _) =>
                    {
                        uiThreadStartedSignal.Set();
                        app.Startup -= onStartup;
                    };
                    app.Startup += onStartup;

                    app.Run();
                });

                // WPF requires a single-threaded apartment for UI threads, and this must be set
                // before Start.
                uiThread.SetApartmentState(ApartmentState.STA);

                uiThread.Start();

                uiThreadStartedSignal.WaitOne();
            }
            finally
            {
                uiThreadStartedSignal.Dispose();
            }    
        }

        /// <summary>
        /// The _disposedValue flag makes repeated calls dispose the composite only once, while the
        /// log line still runs on every call, the finalizer's included. With disposing false the
        /// composite is left alone, since managed objects may already be finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _disposables?.Dispose();
                }
                
                _disposedValue = true;
            }
            
            PluginContext.Logger.Information("Виджет плагина отмены был успешно выгружен");
        }

        ~InitPlugin()
        { 
            Dispose(false);
        }
        
        private bool _disposedValue;
        
        #endregion
    }

    internal static class PluginContext
    {
        public static IOperationService Operations { get; private set; }
        public static INotificationService Notifications { get; private set; }
        public static ICredentials Credentials { get; private set; }
        public static ILogger Logger { get; private set; }
        public static ILicensingService LicensingServices { get; private set; }
        public static IPluginIntegrationService IntegrationService { get; private set; }
        public static IOrderService OrderService { get; private set; }

        
        public static void Initializing(this Autofac.IContainer container)
        {
            // TryResolve returns false and leaves the out value null for an unregistered service,
            // so a missing registration does not throw here.
            container.TryResolve(out IOperationService operations);
            container.TryResolve(out INotificationService notifications);
            container.TryResolve(out ICredentials credentials);
            container.TryResolve(out ILicensingService licensingServices);
            container.TryResolve(out ILogger logger);
            container.TryResolve(out IPluginIntegrationService integrationService);
            container.TryResolve(out IOrderService orderService);

            Operations = operations ?? throw new ArgumentNullException("operationService", "Не удалось получить сервис операций iiko");
            Notifications = notifications;
            Credentials = credentials;
            IntegrationService = integrationService;
            LicensingServices = licensingServices;
            Logger = logger;
            OrderService = orderService;
        }
    }
}
