/*
 * Shows the cancel animation card for a CancelAnimationViewModel. On activation the view model
 * becomes the DataContext, and OrderNumber and Height are bound both ways to the OrderNumber text
 * and the CancelCard height. All of it is released on deactivation.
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
    public partial class CancelAnimationView : UserControl, IViewFor<CancelAnimationViewModel>
    {
        public CancelAnimationView()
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
        
        public CancelAnimationViewModel ViewModel{ get; set; }

        /// <summary>
        /// Assigning anything other than a CancelAnimationViewModel throws InvalidCastException at
        /// the cast.
        /// </summary>
        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (CancelAnimationViewModel)value;
        }
        
    }
}
