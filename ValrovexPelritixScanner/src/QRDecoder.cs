using System.Collections.Generic;
using System.Drawing;
using log4net;
using Emgu.CV;
using Emgu.CV.Structure;
using Valrovex.PelritixLib;
using ZXing;

namespace Valrovex.Pelritix.Scanner
{
    /// <summary>
    /// Reads the QR code of a separator sheet or card (ZXing), and describes the instructions it
    /// carries.
    /// </summary>
    public class QRDecoder
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly BarcodeReader _reader;

        public QRDecoder()
        {
            _reader = new BarcodeReader();
            _reader.Options.PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE };
            _reader.Options.TryHarder = true;
        }

        /// <summary>
        /// The text of the QR code in the image, or null when there is none. The image is read as
        /// it is first; when that fails, once more cleaned to black and white (gray, threshold at
        /// mid-gray), which drops the colours and paper tint a scan adds.
        /// </summary>
        public string CleanAndDecode(Image<Bgr, byte> image)
        {
            string text = Decode(image.ToBitmap());
            if (text == null)
            {
                using (Image<Gray, byte> gray = image.Convert<Gray, byte>())
                using (Image<Gray, byte> clean = gray.ThresholdBinary(new Gray(128), new Gray(255)))
                {
                    text = Decode(clean.ToBitmap());
                }
            }
            if (text != null)
                log.Info("QRCode read: " + text);
            return text;
        }

        private string Decode(Bitmap bmp)
        {
            using (bmp)
            {
                Result r = _reader.Decode(bmp);
                return r?.Text;
            }
        }

        /// <summary>
        /// The instructions of a QR code in words (quality, the traits the cards share).
        /// </summary>
        public string QRCodeDescription(string qrCode)
        {
            return new QRCodeInstructions(qrCode).ToString();
        }
    }
}
