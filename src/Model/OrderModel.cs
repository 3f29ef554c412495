using System;
using System.Collections.Generic;
using CancelPlugin.App.Wpf.Interface;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace CancelPlugin.App.Wpf.Model
{
    /// <summary> Карточка заказа на доставку в виджете. </summary>
    public class OrderModel : ReactiveObject, IOrderModel
    {
        public Guid OrderId { get; set; }
        public int OrderNumber { get; set; }
        public DateTime CreateTimeOrder { get; set; }

        /// <summary> The same dish instances on every read, so ticks made on a copy of the list are seen here. </summary>
        public IReadOnlyList<OrderDishDto> DishList { get; set; } = new List<OrderDishDto>();

        /// <summary> Time left to hand the order to the kitchen. </summary>
        [Reactive] public TimeSpan Duration { get; set; }
        [Reactive] public DeliveryOrderStatus Status { get; private set; }
        [Reactive] public bool IsDeleted { get; set; }

        /// <summary> No time left is overdue, at most <paramref name="minutes"/> left is pending, else new. </summary>
        public void ChangeOrderStatus(int minutes)
        {
            Status = Duration <= TimeSpan.Zero
                ? DeliveryOrderStatus.Overdue
                : Duration <= TimeSpan.FromMinutes(minutes) ? DeliveryOrderStatus.Pending : DeliveryOrderStatus.New;
        }
    }
}
