using System;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using CancelPlugin.App.Wpf.ViewModel;

namespace CancelPlugin.App.Wpf.View
{
    /// <summary>
    /// Comment screen of the cancellation: a tap on the comment opens the text input, and the
    /// order is cancelled with the typed text.
    /// </summary>
    public partial class CauseCommentView : UserControl, IViewFor<CauseCommentViewModel>
    {
        public CauseCommentView()
        {
            InitializeComponent();

            this.WhenActivated(d =>
            {
                this.WhenAnyValue(x => x.ViewModel)
                    .BindTo(this, v => v.DataContext)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.OrderNumber, v => v.OrderNumber.Text)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.CauseComment, v => v.CommentText.Text)
                    .DisposeWith(d);
                // At least the height of the order screen, so the card keeps its size in the list
                // yet still grows when its content needs more room.
                this.OneWayBind(ViewModel, vm => vm.Height, v => v.CommentCard.MinHeight)
                    .DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.NavigateBack, v => v.BackButton)
                    .DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.CancelOrderCommand, v => v.CancelOrderButton)
                    .DisposeWith(d);
                // InputComment blocks in a modal dialog on this (UI) thread until the text is
                // entered.
                Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
                        h => CommentBox.MouseLeftButtonUp += h,
                        h => CommentBox.MouseLeftButtonUp -= h)
                    .Subscribe(_ => ViewModel?.InputComment())
                    .DisposeWith(d);
            });
        }

        public CauseCommentViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (CauseCommentViewModel)value;
        }
    }
}
