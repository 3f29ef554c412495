using System;
using System.Reactive.Subjects;
using CancelPlugin.App.Wpf.Interface;

namespace CancelPlugin.App.Helpers
{
    /// <summary> Shared streams between the cards and the widget model. </summary>
    public static class RxOrderHelper
    {
        /// <summary> Cancel requests sent from the cause screens. </summary>
        public static ISubject<ICancelCauseSub> CancelOrder { get; } = new Subject<ICancelCauseSub>();

        /// <summary> Confirm requests (no cause) sent from a card. </summary>
        public static ISubject<ICancelCauseSub> ConfirmOrder { get; } = new Subject<ICancelCauseSub>();

        /// <summary> Id of the order whose card opens the instructions screen. </summary>
        public static ISubject<Guid> NavigateOrder { get; } = new Subject<Guid>();

        /// <summary> A card whose time left and state were recounted. </summary>
        public static ISubject<IOrderModel> UpdateOrderModel { get; } = new Subject<IOrderModel>();
    }
}
