using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows.Controls;
using CancelPlugin.App.Wpf.ViewModel;

namespace CancelPlugin.App.Wpf.View
{
    /// <summary>
    /// The card's first screen: order number, time left, state, dishes, accept and cancel.
    /// </summary>
    public partial class OrderView : UserControl, IViewFor<OrderViewModel>
    {
        public OrderView()
        {
            InitializeComponent();

            this.WhenActivated(d =>
            {
                this.WhenAnyValue(x => x.ViewModel)
                    .BindTo(this, v => v.DataContext)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.OrderNumber, v => v.OrderNumber.Text)
                    .DisposeWith(d);
                // Whole minutes are kept past an hour, so a preorder shows 75:00 rather than 15:00.
                this.OneWayBind(ViewModel, vm => vm.Duration, v => v.TimeLeft.Text,
                        t => $"{(int)t.TotalMinutes:00}:{t.Seconds:00}")
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.Status, v => v.StatusMarker.Background, StatusBrush.For)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.DishList, v => v.DishList.ItemsSource)
                    .DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.AcceptOrderCommand, v => v.AcceptButton)
                    .DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.CancelOrderCommand, v => v.CancelButton)
                    .DisposeWith(d);
                // The next screens of the card (causes, comment, animations) take this height.
                this.WhenAnyValue(v => v.ActualHeight)
                    .BindTo(this, v => v.ViewModel.Height)
                    .DisposeWith(d);
            });
        }

        public OrderViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (OrderViewModel)value;
        }
    }
}
