// Example host: it does the host's part only (an in-memory host with a few deliveries, creating the
// plug-in and disposing it on unload). The plug-in's windows are WPF, so it needs Windows to run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.InMemory;

namespace ExampleHost
{
    internal static class Program
    {
        private static void Main()
        {
            // Configs live in a fixed folder under the temp path, so settings saved in one run are
            // there in the next; CreateDirectory does nothing when the folder already exists.
            var configs = Path.Combine(Path.GetTempPath(), "CancelPluginExample", "Configs");
            Directory.CreateDirectory(configs);
            // The host returns this culture from GetHostTerminalSettings, and the cause, removal
            // and product names below are in the same language.
            var host = new InMemoryHost(configs, CultureInfo.GetCultureInfo("ru-RU"));

            // Cancel causes are active by default, and CancelNewDelivery refuses an inactive one,
            // so all three can be used.
            host.CancelCauses.Add(new DeliveryCancelCause { Name = "Гость отказался" });
            host.CancelCauses.Add(new DeliveryCancelCause { Name = "Перенос времени доставки" });
            host.CancelCauses.Add(new DeliveryCancelCause { Name = "Удаление данных ресторана" });
            // One removal type with no write-off, which GetActiveRemovalTypes returns.
            host.RemovalTypes.Add(new RemovalType { Name = "Без списания", WriteoffType = WriteoffType.None });

            var pizza = new Product { Name = "Пицца Маргарита", MeasuringUnitName = "шт" };
            var soup = new Product { Name = "Борщ", MeasuringUnitName = "порц" };
            var juice = new Product { Name = "Сок апельсиновый", MeasuringUnitName = "л" };
            var cheese = new Product { Name = "Сыр дополнительный", MeasuringUnitName = "порц" };
            var cream = new Product { Name = "Сметана", MeasuringUnitName = "порц" };

            // Taken once, so all three orders share one creation time and are due 40, 50 and 60
            // minutes after it.
            var now = DateTime.Now;
            // AddOrder raises a Created change on OrderChanged. The plug-in is built only
            // afterwards and is not yet subscribed, so it never sees these three events.
            host.AddOrder(new DeliveryOrder
            {
                Number = 101, WhenCreated = now, DeliveryStatus = DeliveryStatus.New, DeliveryDate = now.AddMinutes(40),
                Items =
                {
                    new OrderItem { Product = pizza, Amount = 1, Price = 550, Modifiers = new List<IProduct> { cheese } },
                    new OrderItem { Product = juice, Amount = 1, Price = 150 },
                },
            });
            // Left unconfirmed: in this host, setting a confirm time through an edit session moves
            // it to New.
            host.AddOrder(new DeliveryOrder
            {
                Number = 102, WhenCreated = now, DeliveryStatus = DeliveryStatus.Unconfirmed, DeliveryDate = now.AddMinutes(50),
                Items = { new OrderItem { Product = soup, Amount = 2, Price = 320, Modifiers = new List<IProduct> { cream } } },
            });
            host.AddOrder(new DeliveryOrder
            {
                Number = 103, WhenCreated = now, DeliveryStatus = DeliveryStatus.New, IsPreorder = true, DeliveryDate = now.AddHours(1),
                Items = { new OrderItem { Product = pizza, Amount = 2, Price = 550 } },
            });

            var plugin = new CancelPlugin.CancelPluginEntry(host);
            Console.WriteLine("Plug-in loaded. Press Enter to unload.");
            Console.ReadLine();
            // Disposing stands for the host unloading the plug-in.
            plugin.Dispose();
        }
    }
}
