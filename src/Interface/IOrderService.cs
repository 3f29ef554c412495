/*
 * Exposes delivery cancel causes, one found by name, and DynamicData change-set streams of both
 * the cause list and the order cards.
 */
using System;
using CancelPlugin.App.Wpf.Model;
using DynamicData;

namespace CancelPlugin.App.Wpf.Interface
{
    /// <summary> Причины отмены доставки. </summary>
    public interface IOrderService
    {
        DeliveryCancelCauseDto GetCancelCause(string name);
        IObservable<IChangeSet<DeliveryCancelCauseDto>> CauseListConnect();
        IObservable<IChangeSet<IOrderModel>> OrderListConnect();
    }
}
