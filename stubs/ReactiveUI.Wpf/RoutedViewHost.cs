// Stands in for the unserved ReactiveUI.WPF package; written for this project.
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using Splat;

namespace ReactiveUI
{
    /// <summary>
    /// Shows the view for the current view model of <see cref="Router"/>.
    /// </summary>
    public class RoutedViewHost : ContentControl, IEnableLogger
    {
        public static readonly DependencyProperty RouterProperty = DependencyProperty.Register(
            nameof(Router),
            typeof(RoutingState),
            typeof(RoutedViewHost),
            new PropertyMetadata(null, (d, e) => ((RoutedViewHost)d).Follow((RoutingState)e.NewValue)));

        private IDisposable _subscription;

        public RoutingState Router
        {
            get => (RoutingState)GetValue(RouterProperty);
            set => SetValue(RouterProperty, value);
        }

        private void Follow(RoutingState router)
        {
            _subscription?.Dispose();
            _subscription = null;

            if (router == null)
            {
                Content = null;
                return;
            }

            // CurrentViewModel may tick on another thread; Content must be set on the UI thread.
            _subscription = router.CurrentViewModel
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(Show);
        }

        private void Show(IRoutableViewModel viewModel)
        {
            if (viewModel == null)
            {
                Content = null;
                return;
            }

            var view = ViewLocator.Current.ResolveView(viewModel);
            if (view == null)
            {
                this.Log().Error($"No view found for {viewModel.GetType().FullName}.");
                Content = null;
                return;
            }

            view.ViewModel = viewModel;
            Content = view;
        }
    }
}
