/*
 * Shows the cancellation causes available for one order and sends the user to the next screen for
 * the cause they choose. The cause list comes from a live stream of causes from the order service;
 * only visible causes are kept, and the list updates as the stream changes. Choosing a cause by
 * name pushes either the dish-selection screen or the comment screen onto the shared router,
 * passing along the same screen, order and height. The back command pops the router. Every
 * subscription and command is added to one CompositeDisposable.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using CancelPlugin.App.Wpf.Resource.Localization;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class CauseCancelViewModel : ReactiveObject, IRoutableViewModel, IEnableLogger
    {
        private readonly IOrderModel _order;
        private readonly ReactiveCommand<Unit, IRoutableViewModel> _navigateBack;
        private readonly ReactiveCommand<string, IRoutableViewModel> _navigateToCause;
        private readonly CompositeDisposable _disposable;
        [Reactive] public int OrderNumber { get; set; }
        [Reactive] public ObservableCollectionExtended<DeliveryCancelCauseDto> DeliveryCancelCauses { get; set; }
        [Reactive] public double Height { get; set; }
        public ICommand NavigateBackCommand => _navigateBack;
        public ICommand NavigateToCauseCommand => _navigateToCause;
        public string UrlPathSegment { get; }
        public IScreen HostScreen { get; }
        public CauseCancelViewModel(IScreen screen, IOrderModel order, double actualHeight)
        {
            _disposable = new CompositeDisposable();
            DeliveryCancelCauses = new ObservableCollectionExtended<DeliveryCancelCauseDto>();
            _order = order;
            // The route segment carries the order id, so an order with id 42 gives "/Cause?42".
            UrlPathSegment = $"/Cause?{order.OrderId}";
            HostScreen = screen;
            Height = actualHeight;
            
            // Copies the order number from the model whenever it changes, but skips zero, so
            // OrderNumber keeps its last nonzero value (or its default 0 until the first nonzero
            // one arrives).
            this.WhenAnyValue(x => x._order.OrderNumber)
                .Where(q=>q != 0)
                .Subscribe(q => OrderNumber = q)
                .DisposeWith(_disposable);
            
            // Back is enabled only while the router stack holds a screen below this one, so back
            // never pops the only screen.
            var hasBack = this.WhenAnyValue(x => x.HostScreen.Router.NavigationStack.Count)
                .Select(c => c > 1);
            // The command only forwards to the router's NavigateBack and emits whatever view model
            // that returns.
            _navigateBack = ReactiveCommand.CreateFromObservable(() => HostScreen.Router.NavigateBack.Execute()
                , hasBack ).DisposeWith(_disposable);
            
            // The parameter is the cause name from the view; no can-execute stream is given, so
            // the command is always enabled.
            _navigateToCause = ReactiveCommand.CreateFromObservable<string, IRoutableViewModel>(NavigateToCause)
                .DisposeWith(_disposable);

            // Keeps DeliveryCancelCauses in step with the service's cause stream, holding only
            // causes whose IsVisible is true. DisposeMany disposes items that implement
            // IDisposable when they leave the set.
            PluginContext.OrderService.CauseListConnect()
                .Filter(q=>q.IsVisible)
                .Bind(DeliveryCancelCauses)
                .DisposeMany()
                .Subscribe()
                .DisposeWith(_disposable);
        }
        
        private IObservable<IRoutableViewModel> NavigateToCause(string causeName)
        {
            try
            {
                // Matches by substring, so "Late" selects a cause named "Late courier", and the
                // first match in list order wins. If nothing matches, the thrown ArgumentException
                // is handled by the catch below.
                DeliveryCancelCauseDto cause = DeliveryCancelCauses
                    .FirstOrDefault(q => q.Name.Contains(causeName)) ?? throw new ArgumentException("Не удалось получить причину отмены из списка доступных", nameof(cause));
                
                // A cause whose name contains Widget.CauseNoDish opens the dish-selection screen;
                // any other cause opens the free-comment screen.
                return cause.Name.Contains(Widget.CauseNoDish) 
                    ? HostScreen.Router.Navigate.Execute(new CauseNoDishViewModel(HostScreen, _order, cause, Height))
                    : HostScreen.Router.Navigate.Execute(new CauseCommentViewModel(HostScreen, _order, cause, Height));
            }
            catch (Exception exception)
            {
                // On any failure the method logs a warning with the message and returns null
                // instead of an observable.
                PluginContext.Logger.Warning(exception, "Failed when trying to navigate to doing failure reasons: {ExMessage}", exception.Message);
                return null;
            }
        }
    }
}
