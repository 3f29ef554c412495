using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;
using CancelPlugin.App.Wpf.ViewModel;

namespace CancelPlugin.App.Wpf.View
{
    /// <summary>
    /// The widget window: a button with the order counts that shows or hides the list of order
    /// cards.
    /// </summary>
    public partial class WidgetView : Window, IViewFor<WidgetViewModel>
    {
        public WidgetView()
        {
            InitializeComponent();

            this.WhenActivated(d =>
            {
                // InitPlugin creates this window twice: as the never-shown MainWindow and through
                // StartupUri. The view model is made only here, once the window is shown, so the
                // hidden instance does not start a second order model.
                ViewModel ??= new WidgetViewModel();

                this.WhenAnyValue(x => x.ViewModel)
                    .BindTo(this, v => v.DataContext)
                    .DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.WidgetButtonCommand, v => v.WidgetButton)
                    .DisposeWith(d);
                // The counts and the state are set on the dispatcher by the model, and OrderList
                // is filled on the dispatcher, so these bindings stay on the UI thread.
                this.OneWayBind(ViewModel, vm => vm.CountOrder, v => v.CountOrder.Text)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.NewOrdersCount, v => v.NewOrdersCount.Text)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.PendingOrdersCount, v => v.PendingOrdersCount.Text)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.OverdueOrdersCount, v => v.OverdueOrdersCount.Text)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.OrdersStatus, v => v.OrdersStatusMarker.Background, StatusBrush.For)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.WidgetIsVisibility, v => v.OrderListPanel.IsVisibility)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.OrderList, v => v.OrderList.ItemsSource)
                    .DisposeWith(d);
            });
        }

        public WidgetViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (WidgetViewModel)value;
        }
    }
}
