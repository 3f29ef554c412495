// Stand-in for the POS host: a plain in-memory host for the example and the tests, not the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Delivery;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.InMemory
{
    public sealed class Product : IProduct
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public string MeasuringUnitName { get; set; }
    }

    public sealed class OrderItem : IOrderItem
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public IProduct Product { get; set; }
        public decimal Amount { get; set; }
        public decimal Price { get; set; }
        public IReadOnlyList<IProduct> Modifiers { get; set; } = new List<IProduct>();
        public OrderItemStatus Status { get; set; }
        public DateTime? PrintTime { get; set; }
        public bool Deleted { get; set; }
    }

    public sealed class DeliveryOrder : IDeliveryOrder
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public int Number { get; set; }
        public OrderStatus Status { get; set; }
        public DateTime WhenCreated { get; set; }
        public List<OrderItem> Items { get; set; } = new List<OrderItem>();
        IReadOnlyList<IOrderItem> IOrder.Items => Items;
        public DeliveryStatus DeliveryStatus { get; set; }
        public bool IsPreorder { get; set; }
        public DateTime DeliveryDate { get; set; }
        public DateTime? ConfirmTime { get; set; }
        public IDeliveryCancelCause CancelCause { get; set; }
        public string CancelComment { get; set; }
    }

    public sealed class DeliveryCancelCause : IDeliveryCancelCause
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public sealed class RemovalType : IRemovalType
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public WriteoffType WriteoffType { get; set; }
    }

    public sealed class InMemoryHost : IPluginHost, IOperationService, INotificationService, IPluginIntegrationService,
        ILicensingService, ICredentials, IViewManager
    {
        private readonly string configsDirectoryPath;
        private readonly TerminalSettings settings;
        private readonly Observable<EntityChangedEventArgs<IOrder>> orderChanged = new Observable<EntityChangedEventArgs<IOrder>>();
        private readonly List<Button> buttons = new List<Button>();

        public InMemoryHost(string configsDirectoryPath, CultureInfo culture)
        {
            this.configsDirectoryPath = configsDirectoryPath;
            settings = new TerminalSettings { Culture = culture };
        }

        public List<DeliveryOrder> Orders { get; } = new List<DeliveryOrder>();
        public List<DeliveryCancelCause> CancelCauses { get; } = new List<DeliveryCancelCause>();
        public List<RemovalType> RemovalTypes { get; } = new List<RemovalType>();

        /// <summary> "source: message" for each warning / error message added. </summary>
        public List<string> Warnings { get; } = new List<string>();
        public List<string> Errors { get; } = new List<string>();

        public IReadOnlyList<string> Buttons
        {
            get { lock (buttons) return buttons.Select(b => b.Caption).ToList(); }
        }

        public void PressButton(string caption)
        {
            Button button;
            lock (buttons)
                button = buttons.FirstOrDefault(b => b.Caption == caption);
            if (button == null)
                throw new InvalidOperationException($"No button \"{caption}\".");
            button.Callback(this);
        }

        public void AddOrder(DeliveryOrder order)
        {
            if (order == null)
                throw new ArgumentNullException(nameof(order));
            Orders.Add(order);
            RaiseOrderChanged(order, EntityEventType.Created);
        }

        public void UpdateOrder(DeliveryOrder order)
        {
            if (order == null)
                throw new ArgumentNullException(nameof(order));
            RaiseOrderChanged(order, EntityEventType.Updated);
        }

        // IPluginHost
        public IOperationService Operations => this;
        public INotificationService Notifications => this;
        public IPluginIntegrationService IntegrationService => this;
        public ILicensingService Licensing => this;
        public ICredentials Credentials => this;

        // INotificationService
        public IObservable<EntityChangedEventArgs<IOrder>> OrderChanged => orderChanged;

        // IPluginIntegrationService
        public string GetConfigsDirectoryPath() => configsDirectoryPath;

        public IDisposable AddButton(string caption, Action<IViewManager> callback)
        {
            if (caption == null)
                throw new ArgumentNullException(nameof(caption));
            if (callback == null)
                throw new ArgumentNullException(nameof(callback));
            var button = new Button { Caption = caption, Callback = callback };
            lock (buttons)
                buttons.Add(button);
            return new Disposable(() => { lock (buttons) buttons.Remove(button); });
        }

        // IOperationService
        public IHostTerminalSettings GetHostTerminalSettings() => settings;

        public IReadOnlyList<IDeliveryOrder> GetDeliveryOrders() => Orders.ToArray();

        public IDeliveryOrder GetDeliveryOrderById(Guid id) => Orders.FirstOrDefault(o => o.Id == id);

        public IReadOnlyList<IDeliveryCancelCause> GetDeliveryCancelCauses() => CancelCauses.ToArray();

        public IDeliveryCancelCause GetDeliveryCancelCauseById(Guid id) => CancelCauses.FirstOrDefault(c => c.Id == id);

        /// <summary>
        /// Every removal type is returned without an active check, unlike the host, which returns
        /// only active ones.
        /// </summary>
        public IReadOnlyList<IRemovalType> GetActiveRemovalTypes() => RemovalTypes.ToArray();

        public IEditSession CreateEditSession() => new EditSession(this);

        public void SubmitChanges(ICredentials credentials, IEditSession editSession)
        {
            if (credentials == null)
                throw new ArgumentNullException(nameof(credentials));
            if (editSession == null)
                throw new ArgumentNullException(nameof(editSession));
            if (!(editSession is EditSession session) || session.Host != this)
                throw new ArgumentException("The edit session was not created by this host.", nameof(editSession));
            if (session.Submitted)
                throw new InvalidOperationException("The edit session has already been submitted.");
            session.Submitted = true;

            // Check every change first, then apply them all in order.
            var changes = session.Actions.Select(check => check()).ToList();
            var changed = new List<DeliveryOrder>();
            foreach (var (order, apply) in changes)
            {
                apply();
                if (!changed.Contains(order))
                    changed.Add(order);
            }
            foreach (var order in changed)
                RaiseOrderChanged(order, EntityEventType.Updated);
        }

        public void PrintOrderItems(ICredentials credentials, IOrder order, IReadOnlyList<IOrderItem> items)
        {
            if (credentials == null)
                throw new ArgumentNullException(nameof(credentials));
            if (items == null)
                throw new ArgumentNullException(nameof(items));
            var held = FindOrder(order);
            var heldItems = FindItems(held, items);
            // Nothing is sent to a printer here, unlike the host; the items only get a print time
            // and the CookingStarted status.
            var now = DateTime.Now;
            foreach (var item in heldItems)
            {
                item.PrintTime = now;
                item.Status = OrderItemStatus.CookingStarted;
            }
            RaiseOrderChanged(held, EntityEventType.Updated);
        }

        public void CancelNewDelivery(ICredentials credentials, IDeliveryOrder order, IDeliveryCancelCause cause, string comment)
        {
            if (credentials == null)
                throw new ArgumentNullException(nameof(credentials));
            if (cause == null)
                throw new ArgumentNullException(nameof(cause));
            var held = FindOrder(order);
            if (held.DeliveryStatus != DeliveryStatus.New && held.DeliveryStatus != DeliveryStatus.Unconfirmed)
                throw new CannotCancelNotNewDeliveryException($"Delivery {held.Number} is {held.DeliveryStatus}, not new.");
            if (!cause.IsActive)
                throw new CannotUseInactiveEntityException($"Cancel cause \"{cause.Name}\" is not active.");
            held.DeliveryStatus = DeliveryStatus.Cancelled;
            held.Status = OrderStatus.Deleted;
            held.CancelCause = cause;
            held.CancelComment = comment;
            RaiseOrderChanged(held, EntityEventType.Updated);
        }

        /// <summary>
        /// The message is only appended to Errors and nothing is shown, whereas the host shows it
        /// on screen.
        /// </summary>
        public void AddErrorMessage(string message, string source) => Errors.Add($"{source}: {message}");

        /// <summary>
        /// The duration is ignored and the text is only appended to Warnings, whereas the host
        /// shows it on screen for that duration.
        /// </summary>
        public void AddWarningMessage(string message, string source, TimeSpan duration) => Warnings.Add($"{source}: {message}");

        private void RaiseOrderChanged(IOrder order, EntityEventType eventType) =>
            orderChanged.OnNext(new EntityChangedEventArgs<IOrder>(order, eventType));

        private DeliveryOrder FindOrder(IOrder order)
        {
            if (order == null)
                throw new ArgumentNullException(nameof(order));
            return Orders.FirstOrDefault(o => o.Id == order.Id)
                ?? throw new ArgumentException($"Order {order.Id} is not held by the host.", nameof(order));
        }

        private static List<OrderItem> FindItems(DeliveryOrder order, IEnumerable<IOrderItem> items) =>
            items.Select(i => order.Items.FirstOrDefault(h => h.Id == i.Id)
                    ?? throw new ArgumentException($"Item {i.Id} does not belong to order {order.Number}.", nameof(items)))
                .ToList();

        private sealed class EditSession : IEditSession
        {
            public EditSession(InMemoryHost host) => Host = host;

            public InMemoryHost Host { get; }
            public bool Submitted { get; set; }

            /// <summary> Each action checks its change and returns the order it changes and how to apply it. </summary>
            public List<Func<(DeliveryOrder Order, Action Apply)>> Actions { get; } = new List<Func<(DeliveryOrder, Action)>>();

            public void ChangeDeliveryConfirmTime(DateTime? confirmTime, IDeliveryOrder order)
            {
                if (order == null)
                    throw new ArgumentNullException(nameof(order));
                Actions.Add(() =>
                {
                    var held = Host.FindOrder(order);
                    return (held, () =>
                    {
                        held.ConfirmTime = confirmTime;
                        if (confirmTime != null && held.DeliveryStatus == DeliveryStatus.Unconfirmed)
                            held.DeliveryStatus = DeliveryStatus.New;
                    });
                });
            }

            /// <summary>
            /// The comment and write-off options are ignored and the items are only flagged
            /// Deleted, unlike the host, which applies both to the removal.
            /// </summary>
            public void DeletePrintedOrderItems(string comment, WriteoffOptions writeoffOptions, IOrder order, IEnumerable<IOrderItem> items)
            {
                if (order == null)
                    throw new ArgumentNullException(nameof(order));
                if (items == null)
                    throw new ArgumentNullException(nameof(items));
                var itemList = items.ToList();
                Actions.Add(() =>
                {
                    var held = Host.FindOrder(order);
                    var heldItems = FindItems(held, itemList);
                    var unprinted = heldItems.FirstOrDefault(i => i.PrintTime == null);
                    if (unprinted != null)
                        throw new ConstraintViolationException($"Item {unprinted.Product?.Name} ({unprinted.Id}) has not been printed.");
                    return (held, () => heldItems.ForEach(i => i.Deleted = true));
                });
            }
        }

        private sealed class TerminalSettings : IHostTerminalSettings
        {
            public CultureInfo Culture { get; set; }
        }

        private sealed class Button
        {
            public string Caption { get; set; }
            public Action<IViewManager> Callback { get; set; }
        }

        private sealed class Disposable : IDisposable
        {
            private Action dispose;

            public Disposable(Action dispose) => this.dispose = dispose;

            public void Dispose()
            {
                var action = dispose;
                dispose = null;
                action?.Invoke();
            }
        }

        /// <summary> A tiny subject: a list of observers, each told of every value. </summary>
        private sealed class Observable<T> : IObservable<T>
        {
            private readonly List<IObserver<T>> observers = new List<IObserver<T>>();

            public IDisposable Subscribe(IObserver<T> observer)
            {
                if (observer == null)
                    throw new ArgumentNullException(nameof(observer));
                lock (observers)
                    observers.Add(observer);
                return new Disposable(() => { lock (observers) observers.Remove(observer); });
            }

            public void OnNext(T value)
            {
                IObserver<T>[] current;
                lock (observers)
                    current = observers.ToArray();
                foreach (var observer in current)
                    observer.OnNext(value);
            }
        }
    }
}
