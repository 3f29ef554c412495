/*
 * Shows a QR code for the documentation link kept in Setting.LinkQrCode, together with a back
 * command that pops the shared router when a screen lies below this one.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using System.Windows.Media;
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.Extension;
using CancelPlugin.App.Wpf.Resource.Localization;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class DocumentationLinkViewModel : ReactiveObject, IRoutableViewModel, IEnableLogger
    {
        [Reactive] public DrawingImage QrCode { get; set; }
        [Reactive] public double Height { get; set; }
        
        private readonly CompositeDisposable _disposable = new CompositeDisposable();
        private readonly ReactiveCommand<Unit, IRoutableViewModel> _navigateBack;
        
        public ICommand NavigateBack => _navigateBack;
        
        public DocumentationLinkViewModel(IScreen screen, double actualHeight)
        {
            HostScreen = screen;
            Height = actualHeight;
            // The QR image is built once at construction with 150 passed to GetQrCode, so a later
            // change to the setting is not picked up.
            QrCode = Setting.LinkQrCode.GetQrCode(150);

            // Back is enabled only while the navigation stack holds a screen below this one.
            var hasBack = this.WhenAnyValue(x => x.HostScreen.Router.NavigationStack.Count)
                .Select(c => c > 1);
            
            // Back only forwards to the router's NavigateBack, and its subscription is kept in
            // _disposable.
            _navigateBack = ReactiveCommand.CreateFromObservable(() => HostScreen.Router.NavigateBack.Execute(),
                hasBack).DisposeWith(_disposable);
        }

        public string UrlPathSegment { get; }
        public IScreen HostScreen { get; }
    }
}
