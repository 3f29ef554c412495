/*
 * Builds a shared fixture: one InMemoryHost with two cancel causes, wired into the plug-in's
 * static container, which every test class uses. Test parallelization is turned off for the whole
 * assembly. The host, the container, the config file and the RxOrderHelper streams are
 * process-wide, so tests running at the same time would interfere.
 */
using System;
using System.Globalization;
using System.IO;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Services;
using Plugin.Extension;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.InMemory;
using Serilog;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CancelPlugin.Tests
{
    /// <summary>
    /// One in-memory host for the run, registered and resolved as the plug-in's start does (the
    /// container is built once per process), without the WPF window.
    /// </summary>
    internal static class TestHost
    {
        /// <summary>
        /// Kept as fields so tests can compare request cause ids with these objects' Ids.
        /// </summary>
        public static readonly DeliveryCancelCause GuestRefused = new DeliveryCancelCause { Name = "Гость отказался" };
        public static readonly DeliveryCancelCause DeleteData = new DeliveryCancelCause { Name = "Удаление данных ресторана" };
        /// <summary>
        /// Static fields initialize in textual order, so the causes above already exist when Create
        /// adds them to the host.
        /// </summary>
        public static readonly InMemoryHost Host = Create();

        // Any first use of this class, a method included, sets the host up.
        static TestHost()
        {
        }

        private static InMemoryHost Create()
        {
            // A unique, created directory per run, so no earlier run's config.json is read and
            // saves can succeed.
            var configs = Path.Combine(Path.GetTempPath(), "CancelPluginTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(configs);
            var host = new InMemoryHost(configs, CultureInfo.InvariantCulture);
            host.CancelCauses.Add(GuestRefused);
            host.CancelCauses.Add(DeleteData);

            // Registrations come first and PluginContext.Initializing runs last, because it
            // resolves services from the built container.
            CancelPluginEntry.AddHost(host, new LoggerConfiguration().CreateLogger());
            ServiceProvider.AddSingleton<IConfigurationService, ConfigurationService>();
            ServiceProvider.AddSingleton<IOrderService, OrderService>();
            PluginContext.Initializing(ServiceProvider.Container);
            return host;
        }

        /// <summary>
        /// Items are appended in argument order, so indices in the tests follow the order of the
        /// arguments; the order is due in one hour.
        /// </summary>
        public static DeliveryOrder NewDelivery(params OrderItem[] items)
        {
            var order = new DeliveryOrder
            {
                Number = 100, WhenCreated = DateTime.Now, Status = OrderStatus.New,
                DeliveryStatus = DeliveryStatus.New, DeliveryDate = DateTime.Now.AddHours(1)
            };
            order.Items.AddRange(items);
            return order;
        }

        public static OrderItem Dish(string name) =>
            new OrderItem { Product = new Product { Name = name, MeasuringUnitName = "шт" }, Amount = 1, Price = 100 };
    }
}
