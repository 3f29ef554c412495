// Stand-in for the host's API (the POS front's Resto.Front.Api library, not served here).
// It is not the host: only the types and members this plug-in calls, written from its callers.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Delivery;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Editors;
using Resto.Front.Api.UI;

namespace Resto.Front.Api
{
    /// <summary> The class the host creates when it loads a plug-in; the host disposes it on unload. </summary>
    public interface IFrontPlugin : IDisposable
    {
    }

    /// <summary> What the host hands to the plug-in it creates: its services and credentials. </summary>
    public interface IPluginHost
    {
        IOperationService Operations { get; }
        INotificationService Notifications { get; }
        IPluginIntegrationService IntegrationService { get; }
        ILicensingService Licensing { get; }
        ICredentials Credentials { get; }
    }

    public interface IOperationService
    {
        IHostTerminalSettings GetHostTerminalSettings();
        IReadOnlyList<IDeliveryOrder> GetDeliveryOrders();
        IDeliveryOrder GetDeliveryOrderById(Guid id);
        IReadOnlyList<IDeliveryCancelCause> GetDeliveryCancelCauses();
        IDeliveryCancelCause GetDeliveryCancelCauseById(Guid id);
        IReadOnlyList<IRemovalType> GetActiveRemovalTypes();
        IEditSession CreateEditSession();
        void SubmitChanges(ICredentials credentials, IEditSession editSession);
        void PrintOrderItems(ICredentials credentials, IOrder order, IReadOnlyList<IOrderItem> items);
        void CancelNewDelivery(ICredentials credentials, IDeliveryOrder order, IDeliveryCancelCause cause, string comment);
        void AddErrorMessage(string message, string source);
        void AddWarningMessage(string message, string source, TimeSpan duration);
    }

    public interface INotificationService
    {
        IObservable<EntityChangedEventArgs<IOrder>> OrderChanged { get; }
    }

    public interface IPluginIntegrationService
    {
        string GetConfigsDirectoryPath();

        /// <summary> Adds a button to the plug-in menu; disposing the result removes it. </summary>
        IDisposable AddButton(string caption, Action<IViewManager> callback);
    }

    public interface ILicensingService
    {
    }
}

namespace Resto.Front.Api.Data.Security
{
    public interface ICredentials
    {
    }
}

namespace Resto.Front.Api.UI
{
    /// <summary> The host's window manager, handed to a plug-in button's callback. </summary>
    public interface IViewManager
    {
    }
}

namespace Resto.Front.Api.Data.Common
{
    using System.Globalization;

    public interface IHostTerminalSettings
    {
        CultureInfo Culture { get; }
    }

    public enum EntityEventType
    {
        Created,
        Updated,
        Removed
    }

    public sealed class EntityChangedEventArgs<T> : EventArgs
    {
        public EntityChangedEventArgs(T entity, EntityEventType eventType)
        {
            Entity = entity;
            EventType = eventType;
        }

        public T Entity { get; }
        public EntityEventType EventType { get; }
    }
}

namespace Resto.Front.Api.Data.Brd
{
    public enum WriteoffType
    {
        None,
        Cafe,
        Waiter,
        User
    }

    public interface IRemovalType
    {
        Guid Id { get; }
        string Name { get; }
        WriteoffType WriteoffType { get; }
    }
}

namespace Resto.Front.Api.Data.Delivery
{
    public interface IDeliveryCancelCause
    {
        Guid Id { get; }
        string Name { get; }
        bool IsActive { get; }
    }
}

namespace Resto.Front.Api.Data.Orders
{
    using Resto.Front.Api.Data.Delivery;

    public enum OrderStatus
    {
        New,
        Bill,
        Closed,
        Deleted
    }

    /// <summary>
    /// This stub has only three states. The real library's DeliveryStatus also has the states a
    /// delivery goes through after confirmation, such as on the way and delivered.
    /// </summary>
    public enum DeliveryStatus
    {
        Unconfirmed,
        New,
        Cancelled
    }

    public enum OrderItemStatus
    {
        Added,
        CookingStarted,
        CookingCompleted
    }

    public interface IProduct
    {
        Guid Id { get; }
        string Name { get; }
        string MeasuringUnitName { get; }
    }

    public interface IOrderItem
    {
        Guid Id { get; }
        IProduct Product { get; }
        decimal Amount { get; }
        decimal Price { get; }
        IReadOnlyList<IProduct> Modifiers { get; }
        OrderItemStatus Status { get; }
        DateTime? PrintTime { get; }
        bool Deleted { get; }
    }

    public interface IOrder
    {
        Guid Id { get; }
        int Number { get; }
        OrderStatus Status { get; }
        DateTime WhenCreated { get; }
        IReadOnlyList<IOrderItem> Items { get; }
    }

    public interface IDeliveryOrder : IOrder
    {
        DeliveryStatus DeliveryStatus { get; }
        bool IsPreorder { get; }
        DateTime DeliveryDate { get; }
        DateTime? ConfirmTime { get; }
        IDeliveryCancelCause CancelCause { get; }
        string CancelComment { get; }
    }
}

namespace Resto.Front.Api.Editors
{
    /// <summary> Changes recorded here are applied when the session is submitted. </summary>
    public interface IEditSession
    {
        void ChangeDeliveryConfirmTime(DateTime? confirmTime, IDeliveryOrder order);
        void DeletePrintedOrderItems(string comment, WriteoffOptions writeoffOptions, IOrder order, IEnumerable<IOrderItem> items);
    }

    public sealed class WriteoffOptions
    {
        private WriteoffOptions(IRemovalType removalType)
        {
            RemovalType = removalType;
        }

        public IRemovalType RemovalType { get; }

        public static WriteoffOptions WithoutWriteoff(IRemovalType removalType) => new WriteoffOptions(removalType);
    }
}

namespace Resto.Front.Api.Exceptions
{
    public class ConstraintViolationException : Exception
    {
        public ConstraintViolationException(string message) : base(message) { }
    }

    public class CannotCancelNotNewDeliveryException : Exception
    {
        public CannotCancelNotNewDeliveryException(string message) : base(message) { }
    }

    public class CannotUseInactiveEntityException : Exception
    {
        public CannotUseInactiveEntityException(string message) : base(message) { }
    }
}
