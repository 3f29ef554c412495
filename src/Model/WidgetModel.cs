/*
 * Keeps the list of delivery order cards the widget shows, together with its summary counters. The
 * constructor loads settings, subscribes to front order notifications and to the cancel and
 * confirm request streams, fills the list with Initialize, and starts a polling loop. Order
 * notifications add cards, remove them or flag them. Cancel and confirm requests go through
 * OrderCancel, which cancels the order in the front or confirms and prints it, then flags the card
 * after a delay. Every 10 seconds the polling loop counts down each card's time, drops flagged
 * cards and recomputes the counters that drive OrdersStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Autofac;
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.Extension;
using CancelPlugin.App.Wpf.Helpers;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.ViewModel;
using DynamicData;
using DynamicData.Binding;
using Plugin.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Exceptions;

namespace CancelPlugin.App.Wpf.Model
{
    public class WidgetModel : ReactiveObject
    {
        /// <summary>
        /// Static, so every WidgetModel shares one source; its token is handed to the polling loop
        /// and to the delayed flagging tasks.
        /// </summary>
        private static readonly CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();
        private readonly CancellationToken _cancellationToken = CancellationTokenSource.Token;

        /// <summary>
        /// Order statuses that, on an update notification, flag an existing card for removal.
        /// </summary>
        private readonly List<OrderStatus> _cancelStatus = new List<OrderStatus>
        {
            OrderStatus.Closed,
            OrderStatus.Deleted
        };

        /// <summary>
        /// Delivery statuses a newly created order must have to get a card.
        /// </summary>
        private readonly List<DeliveryStatus> _deliveryStatus = new List<DeliveryStatus>
        {
            DeliveryStatus.New,
            DeliveryStatus.Unconfirmed
        };

        /// <summary>
        /// Holds the order notification and cancel/confirm subscriptions.
        /// </summary>
        private readonly CompositeDisposable _disposable = new CompositeDisposable();

        /// <summary>
        /// Order statuses an existing order must have to get a card when the list is rebuilt.
        /// </summary>
        private readonly List<OrderStatus> _useStatus = new List<OrderStatus>
        {
            OrderStatus.Bill,
            OrderStatus.New
        };

        public WidgetModel()
        {
            // Settings are read before Initialize and the polling loop run, because both use them.
            var configurationService = ServiceProvider.Container.Resolve<IConfigurationService>();
            Settings = configurationService.GetPluginSettings();
            // Non-null settings pushed later go to UpdatePluginSettings, which may rebuild the
            // whole list.
            configurationService.Settings.Where(q => q != null).Subscribe(UpdatePluginSettings);
            PluginContext.Notifications.OrderChanged.Subscribe(ChangeOrders).DisposeWith(_disposable);
            // Cancel and confirm requests both arrive at OrderCancel, which picks the action from
            // the request's own fields.
            RxOrderHelper.CancelOrder.Subscribe(OrderCancel).DisposeWith(_disposable);
            RxOrderHelper.ConfirmOrder.Subscribe(OrderCancel).DisposeWith(_disposable);
            Initialize(Settings);
            // Started last, after Initialize has finished its blocking rebuild on the dispatcher.
            Task.Run(() => WorkerObserveDeliveryOrders(_cancellationToken), _cancellationToken);
        }

        /// <summary>
        /// Cards shown by the widget; changed by notifications, the polling loop and the delayed
        /// flagging tasks.
        /// </summary>
        public SourceList<IOrderModel> OrderList { get; } = new SourceList<IOrderModel>();

        private PluginSettingsDto Settings { get; set; }

        [Reactive] public int CountOrder { get; private set; }

        [Reactive] public int NewOrdersCount { get; private set; }

        [Reactive] public int PendingOrdersCount { get; private set; }

        [Reactive] public int OverdueOrdersCount { get; private set; }

        [Reactive] public DeliveryOrderStatus OrdersStatus { get; private set; }

        /// <summary>
        /// Shows the accept animation at once, then on a background task sets the delivery confirm
        /// time to now, submits the change and prints the order's cooking items. On success the
        /// card is flagged; on failure it stays as it was.
        /// </summary>
        private void ConfirmOrder(ICancelCauseSub causeInfo)
        {
            IOrderModel order = null;

            causeInfo.Screen.Router.Navigate.Execute(new AcceptAnimationViewModel(causeInfo.Screen,
                causeInfo.OrderNumber, causeInfo.HeightControl));

            Task.Run(() =>
            {
                // The front is touched only after this 10-second pause, while the accept animation
                // is already running.
                Thread.Sleep(TimeSpan.FromSeconds(10));
                try
                {
                    // A missing card or front order throws ArgumentNullException, which the catch
                    // below handles like any other failure.
                    order = OrderList.Items.FirstOrDefault(q => q.OrderId == causeInfo.OrderId)
                            ?? throw new ArgumentNullException(nameof(order),
                                $"Could not find order [id: {causeInfo.OrderId}] in plugin list");

                    var updOrder = PluginContext.Operations.GetDeliveryOrderById(causeInfo.OrderId)
                                   ?? throw new ArgumentNullException(
                                       $"Could not find order #{causeInfo.OrderNumber}");

                    IEditSession confirmTransaction = PluginContext.Operations.CreateEditSession();
                    // The edit session only records the change; nothing is applied until
                    // SubmitChanges.
                    confirmTransaction.ChangeDeliveryConfirmTime(DateTime.Now, updOrder);

                    PluginContext.Operations.SubmitChanges(PluginContext.Credentials, confirmTransaction);
                    // Printing uses the order object fetched before the submit.
                    PluginContext.Operations.PrintOrderItems(PluginContext.Credentials, updOrder,
                        updOrder.GetOrderCookingItems());
                }
                catch (Exception exception)
                {
                    // Any failure shows an error message in the front and logs a warning, and the
                    // card stays unflagged.
                    PluginContext.Operations.AddErrorMessage($"Error confirming order: {causeInfo.OrderNumber}",
                        "CancelPlugin");
                    PluginContext.Logger.Warning(exception, "Failed while sending order to kitchen : {ExMessage}",
                        exception.Message);
                    return;
                }

                // The card is flagged only when the kitchen step succeeded; a failed one keeps the
                // card. The polling loop removes flagged cards on its next pass.
                if (order != null)
                {
                    order.IsDeleted = true;
                    var update = OrderList.Items.FirstOrDefault(q => q.OrderId == causeInfo.OrderId);
                    if (update != null)
                    {
                        OrderList.Replace(update, order);
                    }
                }
            }, _cancellationToken);
        }

        /// <summary>
        /// Requests without a Screen are ignored. IsCancel or a non-null CauseId selects
        /// cancellation; otherwise the order is confirmed, e.g. IsCancel false and CauseId null
        /// goes to ConfirmOrder.
        /// </summary>
        private void OrderCancel(ICancelCauseSub causeInfo)
        {
            if (causeInfo.Screen == null) return;
            if (causeInfo.IsCancel || causeInfo.CauseId != null)
            {
                CancelOrder(causeInfo);
            }
            else
            {
                ConfirmOrder(causeInfo);
            }
        }

        /// <summary>
        /// Cancels the delivery in the front after first deleting its printed items. On success it
        /// shows the cancel animation at once and flags the card 10 seconds later; every failure
        /// path returns early, so no animation is shown and the card stays.
        /// </summary>
        private void CancelOrder(ICancelCauseSub causeInfo)
        {
            IOrderModel order = null;
            try
            {
                order = OrderList.Items.FirstOrDefault(q => q.OrderId == causeInfo.OrderId)
                        ?? throw new ArgumentNullException(nameof(order),
                            $"Could not find order [id: {causeInfo.OrderId}] in plugin list");


                IDeliveryOrder toCancelOrder = PluginContext.Operations.GetDeliveryOrderById(order.OrderId)
                                    ?? throw new ArgumentNullException(nameof(toCancelOrder),
                                        $"Failed to get order #{order.OrderNumber}");


                // CauseId.Value throws InvalidOperationException when the request has IsCancel set
                // but no cause id, and that lands in the last catch.
                var cancelCause = PluginContext.Operations.GetDeliveryCancelCauseById(causeInfo.CauseId.Value)
                                  ?? throw new ArgumentException(
                                      $"Failed to get cancellation reason for order #{order.OrderNumber}", "cause");


                // For a virtual cause nothing is cancelled: NavigateOrder is published, the
                // documentation link view is shown and the card is left unchanged.
                if (causeInfo.CauseIsVirtual)
                {
                    RxOrderHelper.NavigateOrder.OnNext(causeInfo.OrderId);
                    causeInfo.Screen.Router.Navigate.Execute(new DocumentationLinkViewModel(causeInfo.Screen,
                        causeInfo.HeightControl));
                    return;
                }

                // A null comment is replaced, because the same text is passed to the item deletion
                // and the cancellation and is written to the log.
                causeInfo.Comment ??= "unknown cause comment";

                // Only items that are already printed and not deleted must be removed before
                // cancelling; with none, the code goes straight to the cancellation.
                var orderRootItems = toCancelOrder.Items.Where(q => q.PrintTime != null && q.Deleted == false).ToList();
                if (orderRootItems.Count > 0)
                {
                    IEditSession writeOffTransaction = PluginContext.Operations.CreateEditSession();

                    // Takes the last active removal type whose write-off type is None; Last throws
                    // when there is none, and the general catch below handles that.
                    var wastedRemoval = PluginContext.Operations.GetActiveRemovalTypes()
                        .Last(rt => rt.WriteoffType.Equals(WriteoffType.None));

                    writeOffTransaction.DeletePrintedOrderItems(causeInfo.Comment,
                        WriteoffOptions.WithoutWriteoff(wastedRemoval), toCancelOrder, orderRootItems);

                    PluginContext.Operations.SubmitChanges(PluginContext.Credentials, writeOffTransaction);
                    // The order is read again after the submit, so CancelNewDelivery gets its
                    // state after the item deletion.
                    toCancelOrder = PluginContext.Operations.GetDeliveryOrderById(order.OrderId);
                }

                PluginContext.Operations.CancelNewDelivery(PluginContext.Credentials, toCancelOrder, cancelCause,
                    causeInfo.Comment);
                PluginContext.Logger
                    .Information(
                        "order {OrderNumber} is cancel, cause: {Name}, detail: {CancelCauseComment}",
                        order.OrderNumber, cancelCause.Name, causeInfo.Comment);
            }
            catch (ConstraintViolationException exception)
            {
                // Constraint violations and orders that are no longer new are only logged, with no
                // message shown to the user.
                PluginContext.Logger.Error(exception, "Error canceling order {Order}", causeInfo.OrderNumber);
                return;
            }
            catch (CannotCancelNotNewDeliveryException exception)
            {
                PluginContext.Logger.Error(exception, "Error canceling order {Order}", causeInfo.OrderNumber);
                return;
            }
            catch (CannotUseInactiveEntityException)
            {
                // An inactive-entity failure is handled like a virtual cause: NavigateOrder is
                // published and the documentation link view is shown.
                RxOrderHelper.NavigateOrder.OnNext(causeInfo.OrderId);
                causeInfo.Screen.Router.Navigate.Execute(new DocumentationLinkViewModel(causeInfo.Screen,
                    causeInfo.HeightControl));
                return;
            }
            catch (ArgumentNullException exception)
            {
                // Lookup failures from the throws above are logged with their message only.
                PluginContext.Logger.Error(exception.Message);
                return;
            }
            catch (Exception exception)
            {
                // Any other failure also shows an error message in the front.
                PluginContext.Operations.AddErrorMessage($"Error canceling order: {causeInfo.OrderNumber}",
                    "CancelPlugin");
                PluginContext.Logger.Error(exception, "Error canceling order: {ExMessage}", exception.Message);
                return;
            }

            // The flag is set after 10 seconds on a background task, and the polling loop removes
            // the card on a later pass. The animation navigation below runs right away and does
            // not wait for this delay.
            Task.Run(() =>
            {
                Thread.Sleep(TimeSpan.FromSeconds(10));

                order.IsDeleted = true;
                var update = OrderList.Items.FirstOrDefault(q => q.OrderId == causeInfo.OrderId);
                if (update != null)
                {
                    // Replace puts the flagged card back in the list by id, so the list publishes
                    // a change to its subscribers.
                    OrderList.Replace(update, order);
                }
            }, _cancellationToken);

            causeInfo.Screen.Router.Navigate.Execute(new CancelAnimationViewModel(causeInfo.Screen,
                causeInfo.OrderNumber, causeInfo.HeightControl));
        }


        /// <summary>
        /// Until the token is cancelled, each pass lowers the remaining time of every card that is
        /// not Overdue, updates its status and publishes it, removes flagged cards, recomputes the
        /// counters and then sleeps 10 seconds.
        /// </summary>
        private void WorkerObserveDeliveryOrders(CancellationToken token)
        {
            Task.Run(() =>
            {
                while (!token.IsCancellationRequested)
                {
                    foreach (var order in OrderList.Items.Where(q => q.Status != DeliveryOrderStatus.Overdue))
                    {
                        // Example: 00:00:25 becomes 15, then 5, then zero, because 5 minus 10
                        // seconds has negative ticks and is clamped.
                        var newTime = order.Duration.Add(TimeSpan.FromSeconds(-10));
                        order.Duration = newTime.Ticks > 0 ? newTime : TimeSpan.Zero;

                        // The current MinutesToChangeStatus is read on every pass, so a settings
                        // change takes effect on the next one.
                        order.ChangeOrderStatus(Settings.MinutesToChangeStatus);
                        RxOrderHelper.UpdateOrderModel.OnNext(order);
                    }

                    // Cards flagged by confirm, cancel or a closed/deleted notification leave the
                    // list here, up to 10 seconds after they were flagged.
                    foreach (var order in OrderList.Items.Where(q => q.IsDeleted)) OrderList.Remove(order);

                    GetCountOrders(OrderList.Items);
                    Thread.Sleep(TimeSpan.FromSeconds(10));
                }
            }, token);
        }

        /// <summary>
        /// Sets the counters on the UI dispatcher and picks OrdersStatus by priority: Overdue over
        /// Pending, Pending over New. Example: 2 overdue and 3 new cards give Overdue.
        /// </summary>
        private void GetCountOrders(IEnumerable<IOrderModel> orders)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CountOrder = orders.Count();
                NewOrdersCount = orders.Count(q => q.Status == DeliveryOrderStatus.New);
                OverdueOrdersCount = orders.Count(q => q.Status == DeliveryOrderStatus.Overdue);
                PendingOrdersCount = orders.Count(q => q.Status == DeliveryOrderStatus.Pending);

                if (OverdueOrdersCount > 0)
                {
                    if (OrdersStatus != DeliveryOrderStatus.Overdue)
                        OrdersStatus = DeliveryOrderStatus.Overdue;

                    return;
                }

                if (PendingOrdersCount > 0)
                {
                    if (OrdersStatus != DeliveryOrderStatus.Pending)
                        OrdersStatus = DeliveryOrderStatus.Pending;

                    return;
                }

                // New is also chosen for an empty list. If there are cards but none of them is
                // New, Pending or Overdue, OrdersStatus keeps its previous value.
                if (NewOrdersCount > 0 || CountOrder == 0)
                {
                    if (OrdersStatus != DeliveryOrderStatus.New)
                        OrdersStatus = DeliveryOrderStatus.New;
                }
            });
        }

        /// <summary>
        /// Handles front order notifications on the UI dispatcher and ignores any order that is not
        /// a delivery.
        /// </summary>
        private void ChangeOrders(EntityChangedEventArgs<IOrder> entityChangedEventArgs)
        {
            if (!(entityChangedEventArgs.Entity is IDeliveryOrder deliveryOrder)) return;

            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    // A created delivery in New or Unconfirmed status gets a card built with the
                    // current settings.
                    if (entityChangedEventArgs.EventType == EntityEventType.Created
                        && _deliveryStatus.Contains(deliveryOrder.DeliveryStatus))
                    {
                        OrderList.Add(deliveryOrder.GetOrderCard(Settings));
                        PluginContext.Logger.Information("A new order has been created #{OrderNumber}",
                            deliveryOrder.Number);
                    }

                    if (entityChangedEventArgs.EventType == EntityEventType.Updated)
                    {
                        var updOrder = OrderList.Items.FirstOrDefault(q => q.OrderId == deliveryOrder.Id);

                        if (updOrder != null)
                        {
                            // Any item with completed cooking removes the card at once, without
                            // flagging it.
                            if (deliveryOrder.Items.Any(q => q.Status == OrderItemStatus.CookingCompleted))
                            {
                                OrderList.Remove(updOrder);

                                PluginContext.Logger.Information(
                                    "Order #{OrderNumber} has been passed to the kitchen",
                                    updOrder.OrderNumber);
                            }
                        }

                        // Closed or deleted orders only flag the card; the polling loop removes it
                        // later.
                        if (updOrder != null && _cancelStatus.Contains(deliveryOrder.Status))
                        {
                            // A closed order has no cancel cause, so the cause is logged empty.
                            updOrder.IsDeleted = true;

                            PluginContext.Logger.Information("Order #{OrderNumber} was canceled due to: {Cause}",
                                updOrder.OrderNumber, deliveryOrder.CancelCause?.Name);
                        }
                    }
                }
                catch (Exception exception)
                {
                    PluginContext.Logger.Warning(exception, "Order processing failed: {ExMessage}",
                        exception.Message);
                }

                // Counters are recomputed after every delivery notification, including ones whose
                // handling failed.
                GetCountOrders(OrderList.Items);
            });
        }

        /// <summary>
        /// Replaces the list with cards for current orders; when Operations is null it returns and
        /// leaves the list and counters unchanged.
        /// </summary>
        private void Initialize(PluginSettingsDto settings)
        {
            if (PluginContext.Operations == null) return;

            Application.Current.Dispatcher.Invoke(() =>
            {
                OrderList.Clear();
                // Keeps orders in Bill or New status whose items are all still Added (an order
                // with no items also passes), builds their cards with the given settings and sorts
                // them oldest first by CreateTimeOrder.
                OrderList.AddRange(PluginContext.Operations
                    .GetDeliveryOrders().Where(order => _useStatus.Contains(order.Status) &&
                                                        order.Items.Count(item => item.Status != OrderItemStatus.Added) == 0)
                    .Select(o => o.GetOrderCard(settings))
                    .OrderBy(x => x.CreateTimeOrder)
                    .ToList());

                GetCountOrders(OrderList.Items);
            });
        }

        /// <summary>
        /// The list is rebuilt only when either transfer step time changes; a change to
        /// MinutesToChangeStatus alone keeps the current cards and takes effect on the next polling
        /// pass.
        /// </summary>
        private void UpdatePluginSettings(PluginSettingsDto settings)
        {
            if (settings.StepTimeTransferDelivery != Settings.StepTimeTransferDelivery ||
                settings.StepTimeTransferPreorder != Settings.StepTimeTransferPreorder)
            {
                Initialize(settings);
            }

            // Assigned after Initialize, which uses the settings passed in rather than this
            // property.
            Settings = settings;
        }
    }
}
