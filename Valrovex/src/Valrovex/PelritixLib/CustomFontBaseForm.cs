using System.Drawing;
using System.Windows.Forms;

namespace Valrovex.PelritixLib {
    /// <summary>
    /// Base form that draws text in the bundled font loaded once from the application folder.
    /// </summary>
    public class CustomFontBaseForm : System.Windows.Forms.Form {
        private static readonly System.Drawing.Text.PrivateFontCollection _privateFonts;
        protected System.Drawing.Font _customFont;

        static CustomFontBaseForm()
        {
            _privateFonts = new System.Drawing.Text.PrivateFontCollection();
            var path = System.Windows.Forms.Application.StartupPath;
            // The font file must sit next to the executable; a missing file makes the static
            // constructor throw and the type unusable.
            _privateFonts.AddFontFile($"{path}\\Valrovex.ttf");
            // Fonts are made from the family's name: under Mono (libgdiplus) a font made from the
            // private family object draws no glyph and has no height, while the same name finds the
            // installed copy of the icon font.
        }

        public static Font CreateStaticCustomFont(float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet)
        {
            // Each call returns a new Font the caller owns and must dispose; the base form does
            // not track it.
            return new Font(_privateFonts.Families[0].Name, emSize, style, unit, gdiCharSet);
        }
        /// <summary>
        /// The form keeps the last font made here and releases it with the form; earlier ones stay
        /// valid for the controls that use them (a toolbar measures its items' text again later).
        /// </summary>
        protected Font CreateCustomFont(float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet) {
            _customFont = new System.Drawing.Font(_privateFonts.Families[0].Name, emSize, style, unit, gdiCharSet);
            return _customFont;
        }
        protected Font CreateCustomFont(float emSize, FontStyle style) {
            _customFont = new System.Drawing.Font(_privateFonts.Families[0].Name, emSize, style);
            return _customFont;
        }
        protected Font CreateCustomFont(float emSize) {
            _customFont = new System.Drawing.Font(_privateFonts.Families[0].Name, emSize);
            return _customFont;
        }

        /// <summary>
        /// Releases the last font created through CreateCustomFont together with the form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                _customFont?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
