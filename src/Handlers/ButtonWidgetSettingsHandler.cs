/*
 * Adds a host button titled Setting.Title whose press calls the configuration service's
 * ShowConfiguration, and holds the handle the host returns until disposal.
 */
using System;
using Autofac;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Resource.Localization;
using Plugin.Extension;

namespace CancelPlugin.App.Handlers.IikoIntegration
{
    /// <summary> The plug-in's settings button in the host's plug-in menu; disposing removes it. </summary>
    public class ButtonWidgetSettingsHandler : IDisposable
    {
        private readonly IDisposable _button;

        public ButtonWidgetSettingsHandler()
        {
            // The first Resolve builds the shared container, so every registration must come
            // before this handler is constructed.
            var configurationService = ServiceProvider.Container.Resolve<IConfigurationService>();
            _button = PluginContext.IntegrationService.AddButton(Setting.Title, configurationService.ShowConfiguration);
        }

        public void Dispose()
        {
            _button.Dispose();
        }
    }
}
