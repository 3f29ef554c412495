using System;
using System.Collections.Generic;
using System.Linq;
using CancelPlugin.App.Wpf.Model;
using Resto.Front.Api.Data.Orders;

namespace CancelPlugin.App.Wpf.Extension
{
    public static class OrderExtension
    {
        /// <summary>
        /// Builds the widget card. Time left runs to <see cref="PluginSettingsDto.StepTimeTransferPreorder"/>
        /// minutes before the delivery time for a preorder, else to
        /// <see cref="PluginSettingsDto.StepTimeTransferDelivery"/> minutes after creation; never below zero.
        /// </summary>
        public static OrderModel GetOrderCard(this IDeliveryOrder order, PluginSettingsDto settings)
        {
            var transferTime = order.IsPreorder
                ? order.DeliveryDate.AddMinutes(-settings.StepTimeTransferPreorder)
                : order.WhenCreated.AddMinutes(settings.StepTimeTransferDelivery);
            var duration = transferTime - DateTime.Now;

            var card = new OrderModel
            {
                OrderId = order.Id,
                OrderNumber = order.Number,
                CreateTimeOrder = order.WhenCreated,
                Duration = duration > TimeSpan.Zero ? duration : TimeSpan.Zero,
                DishList = order.Items.Where(q => !q.Deleted).Select(s => new OrderDishDto
                {
                    PositionId = s.Id,
                    NameDish = s.Product.Name,
                    Count = s.Amount,
                    Price = s.Price,
                    Modifications = string.Join(", ", s.Modifiers.Select(m => m.Name)),
                    MeasuringUnitName = s.Product.MeasuringUnitName
                }).ToList()
            };
            card.ChangeOrderStatus(settings.MinutesToChangeStatus);
            return card;
        }

        /// <summary> Items still to be printed to the kitchen: not printed and not deleted. </summary>
        public static IReadOnlyList<IOrderItem> GetOrderCookingItems(this IDeliveryOrder order)
        {
            return order.Items.Where(q => q.PrintTime == null && !q.Deleted).ToList();
        }
    }
}
