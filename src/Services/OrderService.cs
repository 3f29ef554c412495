/*
 * Holds delivery cancel causes from the operation service and an order list, both as DynamicData
 * source lists observed through the Connect methods. The constructor fills the causes once, drops
 * unnamed ones and adds two fixed causes as virtual entries when absent. Each virtual entry
 * borrows the Id of the first cause whose name contains the localized deleting text.
 * GetCancelCause uses the same fallback.
 */
namespace CancelPlugin.App.Wpf.Services
{
    using System;
    using System.Linq;
    using CancelPlugin.App.Wpf.Interface;
    using CancelPlugin.App.Wpf.Model;
    using CancelPlugin.App.Wpf.Resource.Localization;
    using DynamicData;
    using Resto.Front.Api;
    using Resto.Front.Api.Data.Delivery;
    using Serilog;

    public class OrderService : IOrderService, IDisposable
    {
        private readonly IOperationService _operationService;
        private readonly SourceList<DeliveryCancelCauseDto> _cancelCauses = new SourceList<DeliveryCancelCauseDto>();
        private readonly SourceList<IOrderModel> _orders = new SourceList<IOrderModel>();
        private bool _disposedValue;
        /// <summary>
        /// If no cause name contains this text, no virtual cause can be built, and the lookups
        /// below yield null.
        /// </summary>
        private readonly string _deletingRestaurantData = Widget.DeleteData;

        public OrderService(
            IOperationService operationService,
            IConfigurationService configurationService
            )
        {
            _operationService = operationService;
            Initialize();
        }

        ~OrderService()
        {
            Dispose(false);
        }

        /// <summary> Определения отмены  </summary>
        public DeliveryCancelCauseDto GetCancelCause(string name)
        {
            // Matches by case-insensitive substring: "late" finds "Late delivery". With no match
            // it builds a visible virtual cause named exactly as asked, carrying the Id of the
            // first cause containing the deleting text. It returns null when that cause is missing
            // too, and a null name throws.
            return _cancelCauses.Items.FirstOrDefault(q => q.Name.ToLower().Contains(name.ToLower()))
                   ?? _cancelCauses.Items.Where(q => q.Name.ToLower().Contains(_deletingRestaurantData.ToLower())).Select(s => new DeliveryCancelCauseDto()
                   {
                       Id = s.Id,
                       Name = name,
                       IsVisible = true,
                       IsVirtual = true
                   }).FirstOrDefault();
        }

        /// <summary> Подключения список отмена причин </summary>
        public IObservable<IChangeSet<DeliveryCancelCauseDto>> CauseListConnect()
        {
            // Each subscriber first receives the current causes as one change set, then every
            // later change.
            return _cancelCauses.Connect();
        }

        public IObservable<IChangeSet<IOrderModel>> OrderListConnect()
        {
            return _orders.Connect();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary> Инициализация списка отмены причин</summary>
        private void Initialize()
        {

            // Dropping null names here lets every later ToLower on Name run unchecked. A cause
            // containing the postpone text stays listed but hidden.
            _cancelCauses.AddRange(
                _operationService.GetDeliveryCancelCauses()
                    .Where(q => q.Name != null)
                    .Select(s => new DeliveryCancelCauseDto()
                    {
                        Id = s.Id,
                        Name = s.Name,
                        IsVisible = !s.Name.ToLower().Contains("Перенос времени доставки".ToLower())
                    }));

            // Substring search: any cause containing this text counts and blocks the virtual one.
            if (_cancelCauses.Items.FirstOrDefault(q => q.Name.ToLower().Contains("Перенос времени доставки".ToLower())) is null)
            {
                var postponeCause = _cancelCauses.Items.Where(q => q.Name.ToLower().Contains(_deletingRestaurantData.ToLower())).Select(s => new DeliveryCancelCauseDto()
                {
                    Id = s.Id,
                    Name = "Перенос времени доставки",
                    IsVisible = false,
                    IsVirtual = true
                }).FirstOrDefault();

                if (postponeCause != null)
                {
                    _cancelCauses.Add(postponeCause);
                }
            }

            if (_cancelCauses.Items.FirstOrDefault(q => q.Name.ToLower().Contains("Блюда нет".ToLower())) is null)
            {
                // Unlike the postpone entry, this virtual cause is marked visible.
                var noDishCause = _cancelCauses.Items.Where(q => q.Name.ToLower().Contains(_deletingRestaurantData.ToLower())).Select(s => new DeliveryCancelCauseDto()
                {
                    Id = s.Id,
                    Name = "Блюда нет",
                    IsVisible = true,
                    IsVirtual = true
                }).FirstOrDefault();

                if (noDishCause != null)
                {
                    _cancelCauses.Add(noDishCause);
                }
            }
        }

        /// <summary>
        /// The flag turns repeated calls into no-ops. The lists are released only through Dispose,
        /// not the finalizer, because they are managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _orders.Dispose();
                    _cancelCauses.Dispose();
                }

                _disposedValue = true;
            }
        }
    }
}
