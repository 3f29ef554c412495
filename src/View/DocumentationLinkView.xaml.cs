using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows.Controls;
using CancelPlugin.App.Wpf.ViewModel;

namespace CancelPlugin.App.Wpf.View
{
    /// <summary>
    /// Shown when the chosen cause is not set up in the front: a QR code that links to the set-up
    /// instructions.
    /// </summary>
    public partial class DocumentationLinkView : UserControl, IViewFor<DocumentationLinkViewModel>
    {
        public DocumentationLinkView()
        {
            InitializeComponent();

            this.WhenActivated(d =>
            {
                this.WhenAnyValue(x => x.ViewModel)
                    .BindTo(this, v => v.DataContext)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.QrCode, v => v.QrCode.Source)
                    .DisposeWith(d);
                // At least the height of the order screen, so the card keeps its size in the list.
                this.OneWayBind(ViewModel, vm => vm.Height, v => v.DocumentationCard.MinHeight)
                    .DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.NavigateBack, v => v.BackButton)
                    .DisposeWith(d);
            });
        }

        public DocumentationLinkViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (DocumentationLinkViewModel)value;
        }
    }
}
