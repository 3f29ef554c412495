/*
 * A routable view model that holds only the order number and card height as reactive properties.
 * Its route embeds the number, so order 101 gives "/Canceled?101".
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace CancelPlugin.App.Wpf.ViewModel
{
    /// <summary> Shown on a card once the order is cancelled. </summary>
    public class CancelAnimationViewModel : ReactiveObject, IRoutableViewModel
    {
        public CancelAnimationViewModel(IScreen screen, int orderNumber, double height)
        {
            HostScreen = screen;
            OrderNumber = orderNumber;
            Height = height;
        }

        [Reactive] public int OrderNumber { get; set; }
        [Reactive] public double Height { get; set; }

        public string UrlPathSegment => $"/Canceled?{OrderNumber}";
        public IScreen HostScreen { get; }
    }
}
