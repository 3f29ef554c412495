// Stands in for the unserved ReactiveUI.WPF package; written for this project.
using System;
using System.Reactive.Concurrency;
using System.Runtime.CompilerServices;
using Splat;

namespace ReactiveUI.Wpf
{
    /// <summary>
    /// Found by ReactiveUI by name ("ReactiveUI.Wpf.Registrations, ReactiveUI.Wpf, ...")
    /// when RxApp is first used; registers the WPF services.
    /// </summary>
    /// <remarks>
    /// Unit tests run this under Mono, which has no WPF: nothing here may name a WPF type.
    /// </remarks>
    public class Registrations : IWantsToRegisterStuff
    {
        public void Register(Action<Func<object>, Type> registerFunction)
        {
            if (registerFunction == null)
            {
                throw new ArgumentNullException(nameof(registerFunction));
            }

            registerFunction(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
            registerFunction(() => new DependencyObjectObservableForProperty(), typeof(ICreatesObservableForProperty));

            if (!ModeDetector.InUnitTestRunner())
            {
                UseDispatcherScheduler();
            }
        }

        // Kept apart (and never inlined) so that Register names no WPF type.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UseDispatcherScheduler() =>
            RxApp.MainThreadScheduler = new WaitForDispatcherScheduler(() => DispatcherScheduler.Current);

        // True when type is, or derives from, the type with this full name; compares names only.
        internal static bool DerivesFrom(Type type, string fullName)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                if (t.FullName == fullName)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
