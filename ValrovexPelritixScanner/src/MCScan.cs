using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using log4net;
using Emgu.CV;
using Emgu.CV.Structure;
using Vintasoft.Twain;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix.Scanner
{
    /// <summary>
    /// The scanner program's holder, as MCMain is the main program's: the root object (data
    /// folder, ini, categories), the seller, the QR decoder and the scan session, and the saving
    /// of card images that every scan screen shares. Cards go to the images folder, where the
    /// main program imports each &lt;guid&gt;.kgc with its &lt;guid&gt;r.jpg and &lt;guid&gt;v.jpg.
    /// </summary>
    public class MCScan
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const long JpegQuality = 95;

        public ValrovexMain km;
        public Seller seller;
        public QRDecoder QRDecoder;
        public ScanSession ScanSess;

        public MCScan(ValrovexMain km)
        {
            this.km = km;
            seller = new Seller(km);
            QRDecoder = new QRDecoder();
            ScanSess = new ScanSession(km);
            ScanParams.Instance.FolderCardOutput = km.ImagesFolder;

            // The dict files the scanner reads (Sizes.kacl) ship beside the program; a data
            // folder lacking one gets it.
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dict");
            if (Directory.Exists(shipped))
            {
                foreach (string file in Directory.GetFiles(shipped))
                {
                    string dest = Path.Combine(km.AppDataFolder, "dict", Path.GetFileName(file));
                    if (!File.Exists(dest))
                        File.Copy(file, dest);
                }
            }
        }

        /// <summary>
        /// The folder the cards are saved in: the given one, else the images folder; created when
        /// missing.
        /// </summary>
        public string ValidateImagesFolder(string folder)
        {
            if (string.IsNullOrEmpty(folder))
                folder = km.ImagesFolder;
            try
            {
                Directory.CreateDirectory(folder);
            }
            catch (Exception ex)
            {
                log.Error("Cannot create " + folder, ex);
            }
            return folder;
        }

        public bool SaveJPeg(Image<Bgr, byte> image, string fileName)
        {
            return SaveJPeg(image.ToBitmap(), fileName);
        }

        public bool SaveJPeg(AcquiredImage image, string fileName)
        {
            return SaveJPeg(image.GetAsBitmap(true), fileName);
        }

        private bool SaveJPeg(Bitmap bmp, string fileName)
        {
            using (bmp)
            {
                try
                {
                    bmp.Save(fileName, JpegCodec(), QualityParameters());
                    return true;
                }
                catch (Exception ex)
                {
                    log.Error("SaveJPeg " + fileName, ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Turns a saved JPEG by the image's rotation (a quarter or half turn). GDI+ does it
        /// without decoding the image again (the JPEG transform of its encoder); Mono's libgdiplus
        /// has no such transform (it would save the image unturned), so there it is turned and
        /// saved anew.
        /// </summary>
        public void LoselessRotate(CardImage ci)
        {
            if (ci.rotateType == RotateFlipType.RotateNoneFlipNone)
                return;
            EncoderValue transform = ci.rotateType == RotateFlipType.Rotate90FlipNone ? EncoderValue.TransformRotate90 :
                                     ci.rotateType == RotateFlipType.Rotate180FlipNone ? EncoderValue.TransformRotate180 : EncoderValue.TransformRotate270;
            string tmp = ci.fileName + ".rot";
            try
            {
                using (Image img = Image.FromStream(new MemoryStream(File.ReadAllBytes(ci.fileName))))
                {
                    if (Type.GetType("Mono.Runtime") == null)
                    {
                        EncoderParameters ep = new EncoderParameters(1);
                        ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Transformation, (long)transform);
                        img.Save(tmp, JpegCodec(), ep);
                    }
                    else
                    {
                        img.RotateFlip(ci.rotateType);
                        img.Save(tmp, JpegCodec(), QualityParameters());
                    }
                }
                File.Delete(ci.fileName);
                File.Move(tmp, ci.fileName);
            }
            catch (Exception ex)
            {
                log.Error("LoselessRotate " + ci.fileName, ex);
            }
        }

        private static ImageCodecInfo JpegCodec()
        {
            return ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
        }

        private static EncoderParameters QualityParameters()
        {
            EncoderParameters ep = new EncoderParameters(1);
            ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, JpegQuality);
            return ep;
        }
    }
}
