/*
 * Drives a CardViewModel through its screens for a delivery built by TestHost and checks the
 * requests published on RxOrderHelper's streams. Each test opens a card over a fresh order, reads
 * the current screen off the router's navigation stack, and executes commands as a tap would. It
 * then captures the one request emitted while a command runs. Accepting sends a confirm request.
 * Cancelling goes through a cause list to either a comment screen or a dish-picking screen, and
 * each of those screens keeps its cancel command disabled until it has input.
 */
using System;
using System.Linq;
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.Extension;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using CancelPlugin.App.Wpf.ViewModel;
using Resto.Front.Api.InMemory;
using Xunit;

namespace CancelPlugin.Tests
{
    /// <summary> A card driven screen by screen, as staff tap through it. </summary>
    public class CardFlowTests
    {
        /// <summary>
        /// Builds the card with default settings and also returns the IOrderModel the view model
        /// holds, so tests can compare request fields against the same object.
        /// </summary>
        private static (CardViewModel Card, IOrderModel Order) OpenCard(params OrderItem[] items)
        {
            var order = TestHost.NewDelivery(items).GetOrderCard(new PluginSettingsDto());
            return (new CardViewModel { Order = order }, order);
        }

        /// <summary>
        /// The screen on show is the last entry of the navigation stack; IsType fails the test if
        /// another screen type is on top, and otherwise returns it typed.
        /// </summary>
        private static T Current<T>(CardViewModel card) => Assert.IsType<T>(card.Router.NavigationStack.Last());

        /// <summary>
        /// The subscription lives only while send runs, so only a request emitted synchronously by
        /// the command is caught, and later emissions cannot write into this local. If several
        /// arrive the last one wins; if none arrive, null is returned.
        /// </summary>
        private static ICancelCauseSub Request(IObservable<ICancelCauseSub> requests, Action send)
        {
            ICancelCauseSub request = null;
            using (requests.Subscribe(r => request = r))
                send();
            return request;
        }

        private static CauseCancelViewModel OpenCauses(CardViewModel card)
        {
            Current<OrderViewModel>(card).CancelOrderCommand.Execute(null);
            return Current<CauseCancelViewModel>(card);
        }

        [Fact]
        public void Accept_SendsConfirmRequestWithoutCause()
        {
            var (card, order) = OpenCard(TestHost.Dish("Пицца"));

            var request = Request(RxOrderHelper.ConfirmOrder, () => Current<OrderViewModel>(card).AcceptOrderCommand.Execute(null));

            Assert.Equal((order.OrderId, order.OrderNumber), (request.OrderId, request.OrderNumber));
            Assert.Same(card, request.Screen);
            Assert.False(request.IsCancel);
            Assert.Null(request.CauseId);
        }

        [Fact]
        public void Cancel_ListsVisibleCauses_AndRoutesByCause()
        {
            var (card, order) = OpenCard(TestHost.Dish("Пицца"));
            var causes = OpenCauses(card);

            Assert.Equal(order.OrderNumber, causes.OrderNumber);

            // Only visible causes are listed: the hidden postpone cause is absent, and the virtual
            // "Блюда нет" follows the host's own causes.
            Assert.Equal(new[] { "Гость отказался", "Удаление данных ресторана", "Блюда нет" },
                causes.DeliveryCancelCauses.Select(c => c.Name));

            // "Блюда нет" opens the dish-picking screen, and going back returns to the cause list;
            // a name fragment such as "Гость" still routes to the comment screen.
            causes.NavigateToCauseCommand.Execute("Блюда нет");
            Current<CauseNoDishViewModel>(card).NavigateBack.Execute(null);
            causes.NavigateToCauseCommand.Execute("Гость");
            Current<CauseCommentViewModel>(card);
        }

        [Fact]
        public void CommentCancel_NeedsText_ThenSendsCauseAndComment()
        {
            var (card, order) = OpenCard(TestHost.Dish("Пицца"));
            OpenCauses(card).NavigateToCauseCommand.Execute("Гость отказался");
            var comment = Current<CauseCommentViewModel>(card);

            Assert.False(comment.CancelOrderCommand.CanExecute(null));
            comment.CauseComment = "Клиент передумал";
            Assert.True(comment.CancelOrderCommand.CanExecute(null));

            var request = Request(RxOrderHelper.CancelOrder, () => comment.CancelOrderCommand.Execute(null));
            // The cause id is the host cause's own id, and the typed comment is sent unchanged.
            Assert.Equal((order.OrderId, TestHost.GuestRefused.Id, "Клиент передумал"), (request.OrderId, request.CauseId.Value, request.Comment));
            Assert.True(request.IsCancel);
            Assert.False(request.CauseIsVirtual);
            Assert.Same(card, request.Screen);
        }

        [Fact]
        public void NoDishCancel_NeedsATick_ThenSendsTickedIdsAsComment()
        {
            var (card, order) = OpenCard(TestHost.Dish("Пицца"), TestHost.Dish("Сок"));
            OpenCauses(card).NavigateToCauseCommand.Execute("Блюда нет");
            var noDish = Current<CauseNoDishViewModel>(card);

            Assert.False(noDish.CancelOrderCommand.CanExecute(null));
            noDish.DishList[1].IsCheckedDish = true;
            Assert.True(noDish.CancelOrderCommand.CanExecute(null));

            var request = Request(RxOrderHelper.CancelOrder, () => noDish.CancelOrderCommand.Execute(null));
            // "Блюда нет" is virtual and carries the delete-data cause's id, so that is the id
            // sent.
            Assert.Equal(TestHost.DeleteData.Id, request.CauseId);
            // The comment is the cause name followed directly by JSON listing only the ticked
            // positions; here that is only the second dish, at index 1.
            Assert.Equal($"Блюда нет{{\"PositionIds\":[\"{order.DishList[1].PositionId}\"]}}", request.Comment);
            Assert.True(request.IsCancel);
        }
    }
}
