using System.IO;
using System.Reactive.Disposables;
using Plugin.Extension;
using ReactiveUI;
using Resto.Front.Api;
using Serilog;
using Splat;

namespace CancelPlugin
{
    /// <summary>
    /// The class the host creates: hands the host's services and a file logger to the container,
    /// registers the views for routing and starts the plug-in; the host disposes it on unload.
    /// </summary>
    public sealed class CancelPluginEntry : IFrontPlugin
    {
        private readonly InitPlugin _plugin;

        public CancelPluginEntry(IPluginHost host)
        {
            AddHost(host, new LoggerConfiguration()
                .WriteTo.File(Path.Combine(host.IntegrationService.GetConfigsDirectoryPath(), "logs", "CancelPlugin.log"),
                    rollingInterval: RollingInterval.Day)
                .CreateLogger());

            Locator.CurrentMutable.RegisterViewsForViewModels(typeof(CancelPluginEntry).Assembly);
            _plugin = new InitPlugin(new CompositeDisposable());
        }

        /// <summary> Registers the host's services and the logger that PluginContext resolves. </summary>
        internal static void AddHost(IPluginHost host, Serilog.ILogger logger)
        {
            ServiceProvider.AddInstance(host.Operations);
            ServiceProvider.AddInstance(host.Notifications);
            ServiceProvider.AddInstance(host.IntegrationService);
            ServiceProvider.AddInstance(host.Licensing);
            ServiceProvider.AddInstance(host.Credentials);
            ServiceProvider.AddInstance(logger);
        }

        public void Dispose()
        {
            _plugin.Dispose();
        }
    }
}
