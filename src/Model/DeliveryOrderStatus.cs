namespace CancelPlugin.App.Wpf.Model
{
    /// <summary> Состояние заказа на доставку по оставшемуся времени передачи на кухню. </summary>
    public enum DeliveryOrderStatus
    {
        New,
        Pending,
        Overdue
    }
}
