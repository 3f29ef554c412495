using System;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace CancelPlugin.App.Wpf.Model
{
    /// <summary> Блюдо заказа; отметка выбирает его для отмены по причине «нет блюда». </summary>
    public class OrderDishDto : ReactiveObject
    {
        public Guid PositionId { get; set; }
        public string NameDish { get; set; }
        public decimal Count { get; set; }
        public decimal Price { get; set; }
        public string Modifications { get; set; }
        public string MeasuringUnitName { get; set; }
        [Reactive] public bool IsCheckedDish { get; set; }
    }
}
