/*
 * Declares the settings contract: read the current settings, save them with a success result, show
 * a configuration window, and a subject that carries settings values.
 */
using System.Reactive.Subjects;
using CancelPlugin.App.Wpf.Model;
using Resto.Front.Api.UI;

namespace CancelPlugin.App.Wpf.Interface
{
    /// <summary> Настройки плагина в config.json. </summary>
    public interface IConfigurationService
    {
        ISubject<PluginSettingsDto> Settings { get; }
        PluginSettingsDto GetPluginSettings();
        bool Save(PluginSettingsDto settings);
        void ShowConfiguration(IViewManager viewManager);
    }
}
