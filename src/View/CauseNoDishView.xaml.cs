using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows.Controls;
using CancelPlugin.App.Wpf.ViewModel;

namespace CancelPlugin.App.Wpf.View
{
    /// <summary>
    /// No-dish screen of the cancellation: staff tick the missing dishes and cancel the order.
    /// </summary>
    public partial class CauseNoDishView : UserControl, IViewFor<CauseNoDishViewModel>
    {
        public CauseNoDishView()
        {
            InitializeComponent();

            this.WhenActivated(d =>
            {
                this.WhenAnyValue(x => x.ViewModel)
                    .BindTo(this, v => v.DataContext)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.OrderNumber, v => v.OrderNumber.Text)
                    .DisposeWith(d);
                // The ticks go straight to the dishes through the TwoWay binding in the template.
                this.OneWayBind(ViewModel, vm => vm.DishList, v => v.DishList.ItemsSource)
                    .DisposeWith(d);
                // At least the height of the order screen, so the card keeps its size in the list
                // yet still grows when its content needs more room.
                this.OneWayBind(ViewModel, vm => vm.Height, v => v.NoDishCard.MinHeight)
                    .DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.NavigateBack, v => v.BackButton)
                    .DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.CancelOrderCommand, v => v.CancelOrderButton)
                    .DisposeWith(d);
            });
        }

        public CauseNoDishViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (CauseNoDishViewModel)value;
        }
    }
}
