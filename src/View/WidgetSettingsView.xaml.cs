using System.Windows;
using Autofac;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using Resto.Front.Api.UI;

namespace CancelPlugin.App.Wpf.View
{
    /// <summary>
    /// Settings dialog of the plug-in: edits the three timings of config.json and saves them.
    /// </summary>
    public partial class WidgetSettingsView : Window
    {
        private readonly IConfigurationService _configurationService;
        private readonly PluginSettingsDto _settings;

        /// <param name="viewManager"> The host's view manager the settings button hands in; not used. </param>
        public WidgetSettingsView(IViewManager viewManager)
        {
            InitializeComponent();

            _configurationService = Plugin.Extension.ServiceProvider.Container.Resolve<IConfigurationService>();
            // An empty config.json reads as null; the defaults are edited then. The loaded settings
            // also reach the widget through Settings, so a copy is edited and the widget sees the
            // change only when it is saved.
            var loaded = _configurationService.GetPluginSettings() ?? new PluginSettingsDto();
            _settings = new PluginSettingsDto
            {
                MinutesToChangeStatus = loaded.MinutesToChangeStatus,
                StepTimeTransferDelivery = loaded.StepTimeTransferDelivery,
                StepTimeTransferPreorder = loaded.StepTimeTransferPreorder
            };
            DataContext = _settings;

            // A failed save keeps the dialog open so the values are not lost.
            SaveButton.Click += (_, _) =>
            {
                if (_configurationService.Save(_settings))
                    Close();
            };
            CancelButton.Click += (_, _) => Close();
        }
    }
}
