/*
 * Backs the delivery widget by mirroring a WidgetModel order list into a bindable collection and
 * copying the model's counters and status into reactive properties for the view. Every
 * subscription goes into one CompositeDisposable. Visibility is set both by RxWindowHelper's
 * open-status stream and by the button command, which flips it.
 */
namespace CancelPlugin.App.Wpf.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Windows.Input;
    using Autofac;
    using CancelPlugin.App.Helpers;
    using CancelPlugin.App.Wpf.Helpers;
    using CancelPlugin.App.Wpf.Interface;
    using CancelPlugin.App.Wpf.Model;
    using DynamicData;
    using DynamicData.Aggregation;
    using DynamicData.Binding;
    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;
    using Splat;

    /// <summary> The widget view model. </summary>
    public class WidgetViewModel : ReactiveObject, IRoutableViewModel, IEnableLogger
    {
        private readonly CompositeDisposable _disposable = new CompositeDisposable();

        private readonly WidgetModel _model;
        private readonly ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> _widgetButtonCommand;

        public WidgetViewModel(IScreen screen = null)
        {
            // Must exist before the pipeline below, since Bind writes into this instance.
            OrderList = new ObservableCollectionExtended<IOrderModel>();

            this._model = new WidgetModel();

            this.HostScreen = screen;

            // Orders are sorted by ascending Duration, deleted ones are dropped, and changes are
            // moved to the dispatcher before touching the collection. Bind resets the collection
            // when a change set exceeds 25 changes, and DisposeMany disposes items as they leave.
            _model.OrderList.Connect()
                .Sort(
                    SortExpressionComparer<IOrderModel>
                        .Ascending(t => t.Duration))
                .Filter(q => !q.IsDeleted)
                .ObserveOnDispatcher()
                .Bind(OrderList, 25)
                .DisposeMany()
                .Subscribe()
                .DisposeWith(_disposable);

            // BindTo pushes the model value now and on each change. These are one-way copies, and
            // writing them does not reach the model.
            this.WhenAnyValue(x => x._model.CountOrder).BindTo(this, x => x.CountOrder)
                .DisposeWith(_disposable);

            // DeliveryOrderCount receives the same model value as CountOrder.
            this.WhenAnyValue(x => x._model.CountOrder).BindTo(this, x => x.DeliveryOrderCount)
                .DisposeWith(_disposable);

            this.WhenAnyValue(x => x._model.NewOrdersCount).BindTo(this, x => x.NewOrdersCount)
                .DisposeWith(_disposable);

            this.WhenAnyValue(x => x._model.PendingOrdersCount).BindTo(this, x => x.PendingOrdersCount)
                .DisposeWith(_disposable);

            this.WhenAnyValue(x => x._model.OverdueOrdersCount).BindTo(this, x => x.OverdueOrdersCount)
                .DisposeWith(_disposable);

            this.WhenAnyValue(x => x._model.OrdersStatus).BindTo(this, x => x.OrdersStatus).DisposeWith(_disposable);

            // Whichever arrives last wins: a stream value overwrites a button toggle and vice
            // versa.
            RxWindowHelper.WidgetOpenStatus.Subscribe(s => WidgetIsVisibility = s).DisposeWith(_disposable);

            // Created without a canExecute, so the command can always run.
            _widgetButtonCommand =
                ReactiveCommand.Create(() => { WidgetIsVisibility = !WidgetIsVisibility; }).DisposeWith(_disposable);
        }

        /// <summary> Происходит при нажатии кнопки виджета. </summary>
        public ICommand WidgetButtonCommand => _widgetButtonCommand;

        /// <summary> Объявляет видимость виджета. </summary>
        [Reactive]
        public bool WidgetIsVisibility { get; set; }

        /// <summary> Объявляет количество доставок. </summary>
        [Reactive]
        public int CountOrder { get; set; }

        /// <summary> Объявляет количество заказов на доставку. </summary>
        [Reactive]
        public int DeliveryOrderCount { get; set; }

        /// <summary> Объявляет количество новых заказов. </summary>
        [Reactive]
        public int NewOrdersCount { get; set; }

        /// <summary> Объявляет количество доставок ожидающих приготовления. </summary>
        [Reactive]
        public int PendingOrdersCount { get; set; }

        /// <summary> Объявляет количество просроченных доставок. </summary>
        [Reactive]
        public int OverdueOrdersCount { get; set; }

        /// <summary> Объявляет статус статус доставок. </summary>
        [Reactive]
        public DeliveryOrderStatus OrdersStatus { get; set; }

        /// <summary> Объявляет ObservableCollection с заказами на доставку. </summary>
        [Reactive]
        public ObservableCollectionExtended<IOrderModel> OrderList { get; set; }

        /// <summary>
        /// Route segment ReactiveUI uses for this view model; HostScreen stays null when no screen
        /// is passed.
        /// </summary>
        public string UrlPathSegment => "ListOrders";

        public IScreen HostScreen { get; }
    }
}
