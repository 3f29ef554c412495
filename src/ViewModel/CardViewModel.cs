using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using CancelPlugin.App.Wpf.Interface;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace CancelPlugin.App.Wpf.ViewModel
{
    /// <summary>
    /// One order card: its own router, so each card moves through the accept and cancel screens
    /// on its own; a new order shows the card's first screen.
    /// </summary>
    public class CardViewModel : ReactiveObject, IScreen
    {
        private readonly CompositeDisposable _disposable = new CompositeDisposable();

        public CardViewModel()
        {
            this.WhenAnyValue(x => x.Order)
                .Where(q => q != null)
                .Subscribe(order => Router.NavigateAndReset.Execute(new OrderViewModel(this, order)))
                .DisposeWith(_disposable);
        }

        public RoutingState Router { get; } = new RoutingState();

        [Reactive] public IOrderModel Order { get; set; }
    }
}
