/*
 * Tests GetOrderCard, which turns a delivery plus settings into a card with a remaining Duration,
 * a Status and a dish list. The remaining time is counted from creation for deliveries and toward
 * the delivery date for preorders, in each case against its own step. ChangeOrderStatus compares
 * that Duration with a minute threshold. The dish list drops deleted items, while
 * GetOrderCookingItems keeps only items not yet printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CancelPlugin.App.Wpf.Extension;
using CancelPlugin.App.Wpf.Model;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.InMemory;
using Xunit;

namespace CancelPlugin.Tests
{
    public class OrderCardTests
    {
        /// <summary>
        /// Five-minute threshold for Pending, a 15-minute step for deliveries and a 60-minute step
        /// for preorders.
        /// </summary>
        private static readonly PluginSettingsDto Settings =
            new PluginSettingsDto { MinutesToChangeStatus = 5, StepTimeTransferDelivery = 15, StepTimeTransferPreorder = 60 };

        /// <summary>
        /// Duration is taken from DateTime.Now inside GetOrderCard, a little after the test's own
        /// Now, so the value can fall just under the exact figure; up to 0.1 minute less is
        /// allowed.
        /// </summary>
        private static void AssertMinutes(double expected, TimeSpan actual) =>
            Assert.InRange(actual.TotalMinutes, expected - 0.1, expected);

        [Fact]
        public void Delivery_CountsFromCreation_Preorder_ToBeforeDeliveryTime()
        {
            var delivery = TestHost.NewDelivery();
            delivery.WhenCreated = DateTime.Now.AddMinutes(-7);
            var preorder = TestHost.NewDelivery();
            preorder.IsPreorder = true;
            preorder.DeliveryDate = DateTime.Now.AddMinutes(64);

            var deliveryCard = delivery.GetOrderCard(Settings);
            var preorderCard = preorder.GetOrderCard(Settings);

            // Created 7 minutes ago with a 15-minute step gives 15 − 7 = 8 minutes, above 5, so
            // New; a preorder due in 64 minutes with a 60-minute step gives 64 − 60 = 4, at most
            // 5, so Pending.
            AssertMinutes(8, deliveryCard.Duration);
            Assert.Equal(DeliveryOrderStatus.New, deliveryCard.Status);
            AssertMinutes(4, preorderCard.Duration);
            Assert.Equal(DeliveryOrderStatus.Pending, preorderCard.Status);
        }

        [Fact]
        public void PastTransferTime_IsZeroAndOverdue()
        {
            var delivery = TestHost.NewDelivery();
            delivery.WhenCreated = DateTime.Now.AddMinutes(-20);

            var card = delivery.GetOrderCard(Settings);

            // Created 20 minutes ago against a 15-minute step would leave −5 minutes; the duration
            // is held at zero and the card is marked Overdue.
            Assert.Equal(TimeSpan.Zero, card.Duration);
            Assert.Equal(DeliveryOrderStatus.Overdue, card.Status);
        }

        [Fact]
        public void ChangeOrderStatus_PendingFromTheGivenMinutes()
        {
            var card = new OrderModel { Duration = TimeSpan.FromMinutes(5) };

            // Pending holds while Duration is at most the given minutes, so exactly 5 counts; one
            // second more turns it New.
            card.ChangeOrderStatus(5);
            Assert.Equal(DeliveryOrderStatus.Pending, card.Status);
            card.Duration += TimeSpan.FromSeconds(1);
            card.ChangeOrderStatus(5);
            Assert.Equal(DeliveryOrderStatus.New, card.Status);
        }

        [Fact]
        public void Dishes_SkipDeletedItems_CookingItems_AreTheUnprinted()
        {
            var pizza = TestHost.Dish("Пицца");
            pizza.Modifiers = new List<IProduct> { new Product { Name = "Сыр" }, new Product { Name = "Бекон" } };
            var printed = TestHost.Dish("Суп");
            printed.PrintTime = DateTime.Now;
            var deleted = TestHost.Dish("Сок");
            deleted.PrintTime = DateTime.Now;
            deleted.Deleted = true;
            var order = TestHost.NewDelivery(pizza, printed, deleted);

            var dishes = order.GetOrderCard(Settings).DishList;

            // The deleted item is left off the card even though it was printed, the printed soup
            // stays, and modifiers are joined with ", " in order; only the pizza, which has no
            // print time, counts as cooking.
            Assert.Equal(new[] { pizza.Id, printed.Id }, dishes.Select(d => d.PositionId));
            Assert.Equal(("Пицца", "Сыр, Бекон"), (dishes[0].NameDish, dishes[0].Modifications));
            Assert.Equal(new IOrderItem[] { pizza }, order.GetOrderCookingItems());
        }
    }
}
