using System;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.Interface
{
    /// <summary> Запрос на подтверждение (без причины) или отмену заказа. </summary>
    public interface ICancelCauseSub
    {
        /// <summary> The card's screen, where the animation or instructions are shown. </summary>
        IScreen Screen { get; }
        Guid OrderId { get; }
        int OrderNumber { get; }
        double HeightControl { get; }
        bool IsCancel { get; }
        Guid? CauseId { get; }
        bool CauseIsVirtual { get; }
        string Comment { get; set; }
    }
}
