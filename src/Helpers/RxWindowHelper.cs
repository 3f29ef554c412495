using System.Reactive.Subjects;

namespace CancelPlugin.App.Helpers
{
    /// <summary> Shows (true) or hides (false) the widget's card list. </summary>
    public static class RxWindowHelper
    {
        public static ISubject<bool> WidgetOpenStatus { get; } = new Subject<bool>();
    }
}
