/*
 * A plain mutable request passed from a card: which order, the screen to navigate on and the card
 * height, plus the cancel flag, cause and comment when they are set.
 */
using System;
using CancelPlugin.App.Wpf.Interface;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.Model
{
    /// <summary> Запрос на подтверждение или отмену заказа из карточки. </summary>
    public class CancelCauseSub : ICancelCauseSub
    {
        public IScreen Screen { get; set; }
        public Guid OrderId { get; set; }
        public int OrderNumber { get; set; }
        public double HeightControl { get; set; }
        public bool IsCancel { get; set; }
        public Guid? CauseId { get; set; }
        public bool CauseIsVirtual { get; set; }
        public string Comment { get; set; }
    }
}
