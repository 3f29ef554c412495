/*
 * Lists the delivery cancel causes of a CauseCancelViewModel and passes the user's choice back to
 * it. While the control is active, the view model is the DataContext, the back button runs
 * NavigateBackCommand, and the list shows DeliveryCancelCauses. A new selection invokes
 * NavigateToCauseCommand with the cause's name. Because only changes to the selection are watched,
 * clicking the item that is already selected sends nothing, and a null selection is dropped by the
 * OfType filter.
 */
using ReactiveUI;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using CancelPlugin.App.Wpf.Model;
using CancelPlugin.App.Wpf.ViewModel;
using Unit = System.Reactive.Unit;

namespace CancelPlugin.App.Wpf.View
{
    /// <summary>
    /// Interaction logic for CauseCancelView.xaml
    /// </summary>
    public partial class CauseCancelView : UserControl, IViewFor<CauseCancelViewModel>
    {
        /// <summary>
        /// Making this a dependency property lets the view model be set through a XAML binding as
        /// well as from code.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(CauseCancelViewModel), typeof(CauseCancelView));
        
        public CauseCancelViewModel ViewModel
        {
            get => (CauseCancelViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }
        
        public CauseCancelView()
        {
            InitializeComponent();

            this.WhenActivated(d =>
            {
                this.WhenAnyValue(x => x.ViewModel)
                    .BindTo(this, v => v.DataContext)
                    .DisposeWith(d);
                // BindCommand also ties the button's enabled state to the command's CanExecute.
                this.BindCommand(ViewModel, vm => vm.NavigateBackCommand, v => v.ButtonBackNavigate)
                    .DisposeWith(d);
                // Each cause is shown by its Name (DisplayMemberPath in the XAML).
                this.OneWayBind(ViewModel, vm => vm.DeliveryCancelCauses, v => v.DeliveryCancelCauseList.ItemsSource)
                    .DisposeWith(d);
                // Choosing a cause sends its name to the command, which opens the dish picker or
                // the comment screen.
                this.WhenAnyValue(v => v.DeliveryCancelCauseList.SelectedItem)
                    .OfType<DeliveryCancelCauseDto>()
                    .Select(c => c.Name)
                    .InvokeCommand(this, v => v.ViewModel.NavigateToCauseCommand)
                    .DisposeWith(d);
            });
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (CauseCancelViewModel) value;
        }
    }
}
