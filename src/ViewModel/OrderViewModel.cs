/*
 * Backs an order card's first screen from one IOrderModel. The constructor copies the order's
 * number, dishes, remaining time and status into reactive properties for binding. It then keeps
 * time and status current from RxOrderHelper.UpdateOrderModel messages that carry the same order
 * id. Accept publishes a CancelCauseSub on RxOrderHelper.ConfirmOrder for whatever subscribes
 * there, and cancel navigates the screen's router to a CauseCancelViewModel for the same order.
 * The update subscription and both commands share one CompositeDisposable.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace CancelPlugin.App.Wpf.ViewModel
{
    /// <summary>
    /// The card's first screen: order number, time left, state and dishes; accept sends the
    /// confirm request, cancel opens the cause list.
    /// </summary>
    public class OrderViewModel : ReactiveObject, IRoutableViewModel
    {
        private readonly IOrderModel _order;
        private readonly CompositeDisposable _disposable = new CompositeDisposable();
        private readonly ReactiveCommand<Unit, Unit> _acceptOrder;
        private readonly ReactiveCommand<Unit, IRoutableViewModel> _cancelOrder;

        public OrderViewModel(IScreen screen, IOrderModel order)
        {
            HostScreen = screen;
            _order = order;
            OrderNumber = order.OrderNumber;
            // Dishes are copied only here; later updates refresh just Duration and Status.
            DishList = order.DishList;
            Duration = order.Duration;
            Status = order.Status;
            // Built from the order id, so each card's route is distinct.
            UrlPathSegment = $"/Order?{order.OrderId}";

            // The countdown worker recounts cards off the UI thread; the new values are taken on
            // the main thread.
            RxOrderHelper.UpdateOrderModel
                .Where(q => q.OrderId == _order.OrderId)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(q =>
                {
                    Duration = q.Duration;
                    Status = q.Status;
                })
                .DisposeWith(_disposable);

            _acceptOrder = ReactiveCommand.Create(AcceptOrder).DisposeWith(_disposable);
            // Height is read when the command runs, not when the card is built, so the cause
            // screen gets the card's current height.
            _cancelOrder = ReactiveCommand.CreateFromObservable(() =>
                    HostScreen.Router.Navigate.Execute(new CauseCancelViewModel(HostScreen, _order, Height)))
                .DisposeWith(_disposable);
        }

        public ICommand AcceptOrderCommand => _acceptOrder;
        public ICommand CancelOrderCommand => _cancelOrder;

        [Reactive] public int OrderNumber { get; set; }
        [Reactive] public TimeSpan Duration { get; set; }
        [Reactive] public DeliveryOrderStatus Status { get; set; }
        [Reactive] public IReadOnlyList<OrderDishDto> DishList { get; set; }
        [Reactive] public double Height { get; set; }

        public string UrlPathSegment { get; }
        public IScreen HostScreen { get; }

        private void AcceptOrder()
        {
            // Only the order's identity, the screen and the height are filled in; IsCancel stays
            // false and CauseId stays null.
            RxOrderHelper.ConfirmOrder.OnNext(new CancelCauseSub
            {
                OrderId = _order.OrderId,
                OrderNumber = _order.OrderNumber,
                Screen = HostScreen,
                HeightControl = Height
            });
        }
    }
}
