using System.Windows.Media;
using QRCoder;

namespace CancelPlugin.App.Wpf.Extension
{
    public static class QrCodeExtension
    {
        /// <summary> QR code of the text, <paramref name="pixelsPerModule"/> units a module. </summary>
        public static DrawingImage GetQrCode(this string text, int pixelsPerModule)
        {
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.Q))
            {
                return new XamlQRCode(data).GetGraphic(pixelsPerModule);
            }
        }
    }
}
