/*
 * Lets the user mark which dishes of an order are missing and then publishes a cancel request
 * whose comment lists the marked positions as JSON. The main constructor copies the order's dishes
 * into DishList. It then builds a confirm command that is enabled while at least one dish is
 * checked. On confirm, a CancelCauseSub goes to RxOrderHelper.CancelOrder. The parameterless
 * constructor only fills fixed sample dishes and an order number, and creates no commands.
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
using Newtonsoft.Json;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class CauseNoDishViewModel : ReactiveObject, IRoutableViewModel, IEnableLogger
    {
        private readonly IOrderModel _order;
        private readonly ReactiveCommand<Unit, IRoutableViewModel> _navigateBack;
        private readonly ReactiveCommand<Unit, Unit> _cancelOrder;
        private readonly DeliveryCancelCauseDto _cause;
        
        private readonly CompositeDisposable _disposable = new CompositeDisposable();
        public CauseNoDishViewModel(IScreen screen, IOrderModel order, DeliveryCancelCauseDto cause, double actualHeight)
        {
            HostScreen = screen;
            _order = order;
            _cause = cause;
            Height = actualHeight;
            
            // WhenAnyValue emits the current value when subscribed, so DishList and OrderNumber
            // are set right here, before DishList is read below. DishList is a new collection
            // built from the order's dish list.
            this.WhenAnyValue(x => x._order)
                .Where(q => q != null)
                .Subscribe(d =>
                {
                    DishList = new ObservableCollectionExtended<OrderDishDto>(d.DishList);
                    OrderNumber = d.OrderNumber;
                });
            
            UrlPathSegment = $"/CauseNoDish?{order.OrderId}";
            
            var hasBack = this.WhenAnyValue(x => x.HostScreen.Router.NavigationStack.Count)
                .Select(c => c > 1);
            _navigateBack = ReactiveCommand.CreateFromObservable(() => HostScreen.Router.NavigateBack.Execute(),
                hasBack).DisposeWith(_disposable);
            
            // The change set is tied to the collection instance that exists at this point.
            var observableChangeSet = DishList.ToObservableChangeSet();

            // AutoRefreshOnObservable re-emits an item whenever its IsCheckedDish changes, so the
            // snapshot from ToCollection is recomputed after each check or uncheck. For example,
            // with three dishes and none checked, confirm is disabled; checking one enables it,
            // and unchecking it disables it again.
            _cancelOrder = ReactiveCommand.Create(CancelOrder, 
                observableChangeSet.AutoRefreshOnObservable(x => x.WhenAnyValue(item => item.IsCheckedDish))
                    .ToCollection()
                    .Select(x=>x.Any(item=>item.IsCheckedDish)))
                .DisposeWith(_disposable);
        }

        /// <summary>
        /// Builds three fixed dishes, one of them checked, and order number 111111. It sets no
        /// order, cause, screen or commands, so the navigation and cancel members stay null.
        /// </summary>
        public CauseNoDishViewModel()
        {
            DishList = new ObservableCollectionExtended<OrderDishDto>
            {
                new OrderDishDto
                {
                    Count = 2,
                    NameDish = "Очень длинное название для большрй пиццы с добавками на выбор",
                    PositionId = Guid.NewGuid(),
                    Price = 123,
                    Modifications = "сырный бортик, бекон, двойная начинка, сырный бортик, бекон, двойная начинка, сырный бортик, бекон, двойная начинка",
                    MeasuringUnitName = "120 г",
                    IsCheckedDish = true
                },
                new OrderDishDto
                {
                    Count = 3, NameDish = "Test dish 3", PositionId = Guid.NewGuid(), Price = 1234,
                    Modifications = "сырный бортик, бекон, двойная начинка",
                    MeasuringUnitName = "120 г"
                },
                new OrderDishDto
                {
                    Count = 3, NameDish = "Test dish 55555555", PositionId = Guid.NewGuid(), Price = 1234
                }
            };
            OrderNumber = 111111;
        }
        
        public ICommand NavigateBack => _navigateBack;
        public ICommand CancelOrderCommand => _cancelOrder;
        [Reactive] public ObservableCollectionExtended<OrderDishDto> DishList { get; set; }
        [Reactive] public int OrderNumber { get; set; }
        [Reactive] public double Height { get; set; }
        
        public string UrlPathSegment { get; }
        public IScreen HostScreen { get; }
        
        /// <summary>
        /// Publishes the request on the shared subject. Unlike the comment screen, CauseIsVirtual
        /// is not set here; the virtual flag only affects the comment text.
        /// </summary>
        private void CancelOrder()
        {
            RxOrderHelper.CancelOrder.OnNext(new CancelCauseSub
            {
                CauseId = _cause.Id,
                OrderId = _order.OrderId,
                OrderNumber = _order.OrderNumber,
                Comment = GetCauseComment(),
                Screen = HostScreen,
                HeightControl = Height,
                IsCancel = true
            });
        }

        /// <summary>
        /// Serializes the checked positions as {"PositionIds":[...]} with one GUID per checked
        /// dish, for example one checked dish gives an array of one. The checks are read from
        /// _order.DishList.
        /// </summary>
        private string GetCauseComment()
        {
            var res = new
            {
                PositionIds = _order.DishList.Where(q => q.IsCheckedDish).Select(s=> s.PositionId).ToArray()
            };
            
            // For a virtual cause the Widget.CauseNoDish text is placed directly in front of the
            // JSON with no separator; otherwise the JSON is returned alone.
            return _cause.IsVirtual 
                ? $"{Widget.CauseNoDish}{JsonConvert.SerializeObject(res)}" 
                : JsonConvert.SerializeObject(res);
        }
    }
}
