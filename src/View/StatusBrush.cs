using System.Windows.Media;
using CancelPlugin.App.Wpf.Model;

namespace CancelPlugin.App.Wpf.View
{
    /// <summary> Colour of an order state, shared by the card and the widget button. </summary>
    internal static class StatusBrush
    {
        public static Brush For(DeliveryOrderStatus status)
        {
            switch (status)
            {
                case DeliveryOrderStatus.Overdue:
                    return Brushes.Crimson;
                case DeliveryOrderStatus.Pending:
                    return Brushes.DarkOrange;
                default:
                    return Brushes.SeaGreen;
            }
        }
    }
}
