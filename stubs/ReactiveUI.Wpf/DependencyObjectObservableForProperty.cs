// Stands in for the unserved ReactiveUI.WPF package; written for this project.
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reflection;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace ReactiveUI.Wpf
{
    /// <summary>
    /// Observes dependency properties (e.g. for WhenAnyValue, Bind and OneWayBind on WPF views).
    /// </summary>
    /// <remarks>
    /// Only GetNotificationForProperty names WPF types: it runs only for WPF objects.
    /// </remarks>
    public class DependencyObjectObservableForProperty : ICreatesObservableForProperty
    {
        private const BindingFlags PropertyFieldFlags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        public int GetAffinityForObject(Type type, string propertyName, bool beforeChanged = false)
        {
            if (beforeChanged || !Registrations.DerivesFrom(type, "System.Windows.DependencyObject"))
            {
                return 0;
            }

            var field = type.GetField(propertyName + "Property", PropertyFieldFlags);
            return field?.FieldType.FullName == "System.Windows.DependencyProperty" ? 4 : 0;
        }

        public IObservable<IObservedChange<object, object>> GetNotificationForProperty(
            object sender,
            Expression expression,
            string propertyName,
            bool beforeChanged = false,
            bool suppressWarnings = false)
        {
            if (sender == null)
            {
                throw new ArgumentNullException(nameof(sender));
            }

            var type = sender.GetType();
            var property = type.GetField(propertyName + "Property", PropertyFieldFlags)?.GetValue(null) as DependencyProperty;
            var descriptor = property == null ? null : DependencyPropertyDescriptor.FromProperty(property, type);
            if (descriptor == null)
            {
                throw new ArgumentException($"{type.FullName}.{propertyName} is not a dependency property.", nameof(propertyName));
            }

            return Observable.Create<IObservedChange<object, object>>(observer =>
            {
                EventHandler changed = (s, e) => observer.OnNext(new ObservedChange<object, object>(sender, expression, default));
                descriptor.AddValueChanged(sender, changed);
                return Disposable.Create(() => descriptor.RemoveValueChanged(sender, changed));
            });
        }
    }
}
