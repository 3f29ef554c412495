/*
 * Collects a free-text comment for the chosen cause and then publishes a cancel request on
 * RxOrderHelper.CancelOrder, which is where the cancellation is handled. The comment is typed on a
 * virtual keyboard. While the keyboard is open, the widget's open status is reported as false.
 * Confirm stays disabled until the comment is non-empty, and back pops the shared router like the
 * other cause screens.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using VirtualKeyboardControl;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class CauseCommentViewModel : ReactiveObject, IRoutableViewModel, IEnableLogger
    {
        private readonly IOrderModel _order;
        private readonly ReactiveCommand<Unit, IRoutableViewModel> _navigateBack;
        private readonly ReactiveCommand<Unit, Unit> _cancelOrder;
        private readonly DeliveryCancelCauseDto _cause;

        [Reactive] public int OrderNumber { get; set; }
        [Reactive] public double Height { get; set; }
        [Reactive] public string CauseComment { get; set; }

        public string UrlPathSegment { get; }
        public IScreen HostScreen { get; }
        
        private readonly CompositeDisposable _disposable = new CompositeDisposable();

        public CauseCommentViewModel(IScreen screen, IOrderModel order, DeliveryCancelCauseDto cause, double actualHeight)
        {
            HostScreen = screen;
            _order = order;
            _cause = cause;
            // The order number is copied once here and does not follow later changes on the order
            // model.
            OrderNumber = order.OrderNumber;
            Height = actualHeight;
            
            UrlPathSegment = $"/CauseComment?{order.OrderId}";
            
            // Back is enabled only while the router stack holds more than one screen.
            var hasBack = this.WhenAnyValue(x => x.HostScreen.Router.NavigationStack.Count)
                .Select(c => c > 1);
            
            _navigateBack = ReactiveCommand.CreateFromObservable(() => HostScreen.Router.NavigateBack.Execute(),
                hasBack).DisposeWith(_disposable);

            // Confirm depends only on the comment being neither null nor empty. A single space
            // already enables it.
            var canExecuteToConfirm = this.WhenAnyValue(x => x.CauseComment)
                .Select(x => !string.IsNullOrEmpty(x));
            _cancelOrder = ReactiveCommand.Create(CancelOrder, canExecuteToConfirm)
                .DisposeWith(_disposable);
        }
        
        public ICommand NavigateBack => _navigateBack;
        public ICommand CancelOrderCommand => _cancelOrder;
        
        /// <summary>
        /// Reports the widget as closed, shows the keyboard on the UI thread, and reports it open
        /// again once the keyboard returns. Dispatcher.Invoke blocks until the keyboard returns, so
        /// the true signal comes only after the comment is stored.
        /// </summary>
        public void InputComment()
        {
            RxWindowHelper.WidgetOpenStatus.OnNext(false);
            Application.Current.Dispatcher.Invoke(() =>
            {
                var virtualKeyboard = GetKeyboardService.GetKeyboard();
                // The keyboard starts with the current comment, and its result replaces
                // CauseComment. That change re-evaluates whether confirm is enabled.
                CauseComment = virtualKeyboard.ShowKeyboard(CauseComment);
            });
            RxWindowHelper.WidgetOpenStatus.OnNext(true);
        }
        
        private void CancelOrder()
        {
            // Nothing is cancelled here. A CancelCauseSub is pushed to the shared subject,
            // carrying the cause, the order identifiers, the comment, the screen and height, and
            // IsCancel set to true.
            RxOrderHelper.CancelOrder.OnNext(new CancelCauseSub
            {
                CauseId = _cause.Id,
                CauseIsVirtual = _cause.IsVirtual,
                OrderId = _order.OrderId,
                OrderNumber = _order.OrderNumber,
                Comment = CauseComment,
                Screen = HostScreen,
                HeightControl = Height,
                IsCancel = true
            });
        }
    }
}
