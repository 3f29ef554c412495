// Stands in for the unserved ReactiveUI.WPF package; written for this project.
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;

namespace ReactiveUI.Wpf
{
    /// <summary>
    /// Activates a FrameworkElement view on Loaded and deactivates it on Unloaded.
    /// </summary>
    /// <remarks>
    /// Only GetActivationForView names WPF types: it runs only for WPF views.
    /// </remarks>
    public class ActivationForViewFetcher : IActivationForViewFetcher
    {
        public int GetAffinityForView(Type view) =>
            Registrations.DerivesFrom(view, "System.Windows.FrameworkElement") ? 10 : 0;

        public IObservable<bool> GetActivationForView(IActivatableView view)
        {
            if (!(view is FrameworkElement element))
            {
                return Observable.Empty<bool>();
            }

            return Observable.Create<bool>(observer =>
            {
                RoutedEventHandler loaded = (s, e) => observer.OnNext(true);
                RoutedEventHandler unloaded = (s, e) => observer.OnNext(false);
                element.Loaded += loaded;
                element.Unloaded += unloaded;

                if (element.IsLoaded)
                {
                    observer.OnNext(true);
                }

                return Disposable.Create(() =>
                {
                    element.Loaded -= loaded;
                    element.Unloaded -= unloaded;
                });
            }).DistinctUntilChanged();
        }
    }
}
