using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace CancelPlugin.App.Wpf.ViewModel
{
    /// <summary> Shown on a card while the accepted order goes to the kitchen. </summary>
    public class AcceptAnimationViewModel : ReactiveObject, IRoutableViewModel
    {
        public AcceptAnimationViewModel(IScreen screen, int orderNumber, double height)
        {
            HostScreen = screen;
            OrderNumber = orderNumber;
            Height = height;
        }

        [Reactive] public int OrderNumber { get; set; }
        [Reactive] public double Height { get; set; }

        public string UrlPathSegment => $"/Accept?{OrderNumber}";
        public IScreen HostScreen { get; }
    }
}
