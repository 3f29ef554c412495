/*
 * Displays one order card. Order and ViewModel are dependency properties, so a parent's XAML can
 * bind them. The view creates its own CardViewModel and, while active, copies each non-null Order
 * into ViewModel.Order. It also hands the view model's Router to the OrderNavigate host, so the
 * card's inner screens come from that router.
 */
using System;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using CancelPlugin.App.Wpf.Model;
using CancelPlugin.App.Wpf.ViewModel;
using System.Windows.Media.Animation;
using CancelPlugin.App.Wpf.Helpers;
using Unit = System.Reactive.Unit;

namespace CancelPlugin.App.Wpf.View
{
    /// <summary>
    /// Interaction logic for CardView.xaml
    /// </summary>
    public partial class CardView : UserControl, IViewFor<CardViewModel>
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(CardViewModel), typeof(CardView));
        public static readonly DependencyProperty OrderProperty = DependencyProperty.Register(nameof(Order), typeof(OrderModel), typeof(CardView), new PropertyMetadata(default, OrderPropertyChange));

        private static void OrderPropertyChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CardView view)
                view.Order = (OrderModel)e.NewValue;
        }

        /// <summary>
        /// Set from the parent's binding, and each non-null value reaches ViewModel.Order through
        /// the subscription made in the constructor.
        /// </summary>
        public OrderModel Order
        {
            get => (OrderModel)GetValue(OrderProperty);
            set => SetValue(OrderProperty, value);
        }
        
        public CardViewModel ViewModel
        {
            get => (CardViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }
        
        public CardView()
        {
            InitializeComponent();

            // Each view gets its own view model, set before activation so the DataContext binding
            // has a value at once.
            ViewModel = new ();
            
            this.WhenActivated(d =>
            {
                this.WhenAnyValue(vm => vm.ViewModel)
                    .BindTo(this, v => v.DataContext)
                    .DisposeWith(d);
                
                // Null is filtered out, so clearing Order keeps the order the view model already
                // holds.
                this.WhenAnyValue(vm => vm.Order)
                    .Where(q => q is not null)
                    .Subscribe(o => 
                    {
                        ViewModel.Order = o;
                    })
                    .DisposeWith(d);
                
                // The binding is one-way because the router belongs to the view model, and
                // OrderNavigate shows whatever the router navigates to.
                this.OneWayBind(ViewModel, vm => vm.Router, v => v.OrderNavigate.Router)
                    .DisposeWith(d);
            });
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (CardViewModel) value;
        }
    }
}
