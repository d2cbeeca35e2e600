using System.Drawing;
using System.Windows.Forms;

namespace Valrovex.PelritixLib {
    /// <summary>
    /// Same bundled-font handling as the base form, with its own font collection loaded once per
    /// type.
    /// </summary>
    public class CustomFontBaseUserControl : System.Windows.Forms.UserControl {

        private static readonly System.Drawing.Text.PrivateFontCollection _privateFonts;
        protected System.Drawing.Font _customFont;

        static CustomFontBaseUserControl() {
            _privateFonts = new System.Drawing.Text.PrivateFontCollection();
            var path = System.Windows.Forms.Application.StartupPath;
            // The font file must exist in the startup folder or the static constructor throws.
            _privateFonts.AddFontFile($"{path}\\Valrovex.ttf");
            // Fonts are made from the family's name: under Mono (libgdiplus) a font made from the
            // private family object draws no glyph and has no height, while the same name finds the
            // installed copy of the icon font.
        }

        /// <summary>
        /// Replacing the held font disposes the old one, so a control still using it must be given
        /// the new font.
        /// </summary>
        protected Font CreateCustomFont(float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet)
        {
            if (_customFont != null) {
                _customFont.Dispose();
            }

            _customFont = new System.Drawing.Font(_privateFonts.Families[0].Name, emSize, style, unit, gdiCharSet);
            return _customFont;
        }
        protected Font CreateCustomFont(float emSize) {
            if (_customFont != null) {
                _customFont.Dispose();
            }

            _customFont = new System.Drawing.Font(_privateFonts.Families[0].Name, emSize);
            return _customFont;
        }

        /// <summary>
        /// Disposes only the most recent custom font.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                _customFont?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
