/*
 * Tests the configuration service resolved from the shared container. The service reads and writes
 * config.json in the host's configs directory and pushes saved or loaded settings on its Settings
 * stream. All tests share that file and run one at a time, so each one either deletes it first or
 * writes it before reading it back.
 */
using System;
using System.IO;
using System.Linq;
using Autofac;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using CancelPlugin.App.Wpf.Resource.Localization;
using CancelPlugin.App.Wpf.Services;
using Plugin.Extension;
using Resto.Front.Api.InMemory;
using Serilog;
using Xunit;

namespace CancelPlugin.Tests
{
    public class ConfigurationServiceTests
    {
        private readonly string _configPath = Path.Combine(TestHost.Host.GetConfigsDirectoryPath(), "config.json");
        private readonly IConfigurationService _service = ServiceProvider.Container.Resolve<IConfigurationService>();

        [Fact]
        public void Load_MissingFile_GivesDefaultsAndWarnsStaff()
        {
            // File.Delete does nothing when the file is absent, so this works on any run; warnings
            // are cleared so Single sees only this load's warning.
            File.Delete(_configPath);
            TestHost.Host.Warnings.Clear();

            var settings = _service.GetPluginSettings();

            var defaults = new PluginSettingsDto();
            Assert.Equal((defaults.MinutesToChangeStatus, defaults.StepTimeTransferDelivery, defaults.StepTimeTransferPreorder),
                (settings.MinutesToChangeStatus, settings.StepTimeTransferDelivery, settings.StepTimeTransferPreorder));
            // The staff warning is the plug-in name, a colon and the localized message; the next
            // check stops an empty message from passing.
            Assert.Equal($"CancelPlugin: {ExceptionMessage.GetPluginSetting}", TestHost.Host.Warnings.Single());
            Assert.False(string.IsNullOrEmpty(ExceptionMessage.GetPluginSetting));
        }

        [Fact]
        public void Save_WritesFileAndNotifies_ThenLoadReadsItBack()
        {
            PluginSettingsDto notified = null;
            using (_service.Settings.Subscribe(s => notified = s))
            {
                var saved = new PluginSettingsDto { MinutesToChangeStatus = 3, StepTimeTransferDelivery = 20, StepTimeTransferPreorder = 45 };

                Assert.True(_service.Save(saved));
                Assert.Same(saved, notified);

                var loaded = _service.GetPluginSettings();
                Assert.Equal((3, 20, 45), (loaded.MinutesToChangeStatus, loaded.StepTimeTransferDelivery, loaded.StepTimeTransferPreorder));
                // Loading publishes too, and it publishes the very instance it returns.
                Assert.Same(loaded, notified);
            }
        }

        [Fact]
        public void Save_FailedWrite_ReturnsFalseWithoutNotifying()
        {
            // A fresh host over a directory that is never created, so writing config.json cannot
            // succeed; the service is built directly, with this host in both roles, instead of
            // from the container.
            var host = new InMemoryHost(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), null);
            var service = new ConfigurationService(host, host, new LoggerConfiguration().CreateLogger());
            var notified = false;
            service.Settings.Subscribe(_ => notified = true);

            Assert.False(service.Save(new PluginSettingsDto()));
            Assert.False(notified);
        }
    }
}
