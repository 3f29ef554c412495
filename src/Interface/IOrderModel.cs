/*
 * Describes one delivery order card: its id, number, creation time, dishes and state, a writable
 * remaining time and deleted flag, and a status change that takes minutes.
 */
using System;
using System.Collections.Generic;
using CancelPlugin.App.Wpf.Model;

namespace CancelPlugin.App.Wpf.Interface
{
    /// <summary> Карточка заказа на доставку. </summary>
    public interface IOrderModel
    {
        Guid OrderId { get; }
        int OrderNumber { get; }
        DateTime CreateTimeOrder { get; }
        IReadOnlyList<OrderDishDto> DishList { get; }
        TimeSpan Duration { get; set; }
        DeliveryOrderStatus Status { get; }
        bool IsDeleted { get; set; }
        void ChangeOrderStatus(int minutes);
    }
}
