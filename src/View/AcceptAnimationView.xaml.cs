/*
 * Shows the accept animation card for an AcceptAnimationViewModel. While the control is active,
 * the view model is its DataContext, and the view model's OrderNumber and Height are bound two-way
 * to the OrderNumber text and the CancelCard height. All of these bindings are disposed when the
 * control deactivates.
 */
using ReactiveUI;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using CancelPlugin.App.Wpf.ViewModel;
using Unit = System.Reactive.Unit;

namespace CancelPlugin.App.Wpf.View
{
    /// <summary>
    /// Interaction logic for AcceptAnimationView.xaml
    /// </summary>
    public partial class AcceptAnimationView : UserControl, IViewFor<AcceptAnimationViewModel>
    {
        public AcceptAnimationView()
        { 
            InitializeComponent();
            this.WhenActivated(d =>
            {
                this.WhenAnyValue(vm => vm.ViewModel)
                    .BindTo(this, v => v.DataContext)
                    .DisposeWith(d);
                this.Bind(ViewModel, vm => vm.OrderNumber, v => v.OrderNumber.Text)
                    .DisposeWith(d);
                this.Bind(ViewModel, vm => vm.Height, v => v.CancelCard.Height)
                    .DisposeWith(d);
            });
        }

        public AcceptAnimationViewModel ViewModel { get; set; }
        
        /// <summary>
        /// This is the untyped access that ReactiveUI uses, and assigning an object of another type
        /// throws InvalidCastException.
        /// </summary>
        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (AcceptAnimationViewModel)value;
        }

    }
}
