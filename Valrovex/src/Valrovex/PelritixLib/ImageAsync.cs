/*
 * Holds an image path and a Bitmap; the constructor sets only the path, leaving bmp null.
 */
using System.Drawing;

namespace Valrovex.PelritixLib
{
    public class ImageAsync
    {
        public string filename;
        public System.Drawing.Bitmap bmp;
        public ImageAsync(string imageFile)
        {
            this.filename = imageFile;
        }
    }
}
