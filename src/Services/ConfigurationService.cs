/*
 * Loads, saves and broadcasts the plugin settings, stored as JSON in config.json inside the
 * configs directory given by the integration service. GetPluginSettings and Save both push the
 * settings they end with through the Settings subject. A failed load never throws to the caller.
 * Instead it logs, posts a two-minute warning and returns default settings.
 */
namespace CancelPlugin.App.Wpf.Services
{
    using System;
    using System.IO;
    using System.Reactive.Subjects;
    using System.Windows;
    using CancelPlugin.App.Wpf.Extension;
    using CancelPlugin.App.Wpf.Interface;
    using CancelPlugin.App.Wpf.Model;
    using CancelPlugin.App.Wpf.Resource.Localization;
    using CancelPlugin.App.Wpf.View;
    using Newtonsoft.Json;
    using Resto.Front.Api;
    using Resto.Front.Api.UI;
    using Serilog;

    public class ConfigurationService : IConfigurationService
    {
        private readonly string _configPath;
        private readonly ILogger _logger;
        private readonly IOperationService _operationService;

        /// <summary>
        /// A plain Subject keeps no last value, so a subscriber only gets settings loaded or saved
        /// after it subscribes.
        /// </summary>
        public ISubject<PluginSettingsDto> Settings { get; } = new Subject<PluginSettingsDto>();

        public ConfigurationService(IPluginIntegrationService integrationService, IOperationService operationService, ILogger logger)
        {
            _logger = logger;
            _operationService = operationService;
            // The path is built once here and never recomputed.
            _configPath = Path.Combine(integrationService.GetConfigsDirectoryPath(), "config.json");
        }

        /// <summary> Обновление данных конфигов плагина </summary>
        public PluginSettingsDto GetPluginSettings()
        {
            _logger.Information("Config path - {Path}", _configPath);

            try
            {
                if (File.Exists(_configPath))
                {
                    var config = JsonConvert.DeserializeObject<PluginSettingsDto>(File.ReadAllText(_configPath));
                    Settings.OnNext(config);
                    return config;
                }

                // A missing file is thrown only to reach the catch below, so it is handled like
                // unreadable or invalid JSON.
                throw new FileNotFoundException(
                    message: "Could not find plugin settings file",
                    fileName: _configPath);
            }
            catch (Exception e)
            {
                _logger.Warning(e, "Failed to load settings: {ExMessage}", e.Message);
                _operationService.AddWarningMessage(ExceptionMessage.GetPluginSetting, "CancelPlugin", TimeSpan.FromMinutes(2));
                // Nothing is published to Settings on failure; the caller gets a
                // default-constructed object rather than null.
                return new PluginSettingsDto();
            }
        }

        /// <summary> Сохранения конфигов плагина </summary>
        /// <param name="settings"> Модель конфигов плагина </param>
        /// <returns> Возвращает Bool состояния сохранения </returns>
        public bool Save(PluginSettingsDto settings)
        {
            try
            {
                // The file is written before publishing, so listeners never receive settings that
                // failed to persist; on an exception false is returned with no user warning.
                File.WriteAllText(_configPath, settings.ToJson(Formatting.Indented));
                Settings.OnNext(settings);
                _logger.Information("Plugin configuration saved successfully");
                return true;
            }
            catch (Exception exception)
            {
                _logger.Warning(exception, "Failed to save plugin configuration: {ExMessage}", exception.Message);
                return false;
            }
        }

        /// <summary> Открытия окна конфигов плагина </summary>
        /// <param name="viewManager"> Данные плагина фронт ство Ресто </param>
        public void ShowConfiguration(IViewManager viewManager)
        {
            // Invoke runs synchronously on the UI thread and ShowDialog blocks until the window
            // closes, so the caller waits for the dialog.
            Application.Current.Dispatcher.Invoke(() => { new WidgetSettingsView(viewManager).ShowDialog(); });
        }
    }
}
