/*
 * Builds square, flat WinForms buttons from shared color fields and a per-size font cache.
 * ValrovexButton gets its font from getFont, and KButtonInvertColors swaps the same colors on an
 * existing button. The color fields are read at call time, so changing them affects only buttons
 * created or inverted afterward.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.PelritixUILib {
    public class ValrovexUiUtil {
        public Color backColor = Color.DarkOrange;
        public Color mouseDownBackColor = Color.AntiqueWhite;
        public Color mouseOverBackColor = Color.Brown;
        public Color foreColor = Color.White;

        /// <summary>
        /// Keyed by point size, so all buttons of one size share one font instance.
        /// </summary>
        Dictionary<int, System.Drawing.Font> _fonts = new Dictionary<int, System.Drawing.Font>();

        Padding _padding = new Padding(0);

        public ValrovexUiUtil () {
            
        }

        Font getFont(int size) {

            // The first request for a size creates and stores the font; later requests reuse it.
            if (!_fonts.ContainsKey(size)) {

                var f = CustomFontBaseForm.CreateStaticCustomFont(size, FontStyle.Regular, GraphicsUnit.Point, 0);

                _fonts.Add(size, f);
            }

            return _fonts[size];
        }

        public Button ValrovexButton(
                string Name, 
                string Text, 
                int side,
                int FontSize 
                ) {

            // Width and height both come from side, so the button is square. It is anchored
            // top-right.
            var b = new Button() {
                Name = Name,
                Anchor = (System.Windows.Forms.AnchorStyles)(
                    AnchorStyles.Top | 
                    AnchorStyles.Right),
                BackColor = this.backColor,
                Cursor = Cursors.Hand,
                FlatAppearance = { 
                    BorderSize = 0, 
                    MouseDownBackColor = this.mouseDownBackColor, 
                    MouseOverBackColor = this.mouseOverBackColor
                },
                
                FlatStyle = FlatStyle.Flat,
                Font = this.getFont(FontSize),
                ForeColor = this.foreColor,
                Margin = this._padding,
                Size = new Size(side, side),
                TabStop = false,
                Text = Text,
                TextAlign = ContentAlignment.TopCenter,
                UseVisualStyleBackColor = false,
            };

            return b;

        } // public Button ValrovexButton

        /// <summary>
        /// When invert is true, foreColor and backColor swap roles; false restores the normal pair.
        /// </summary>
        public void KButtonInvertColors(Button b, bool invert) {

            b.ForeColor = invert ? this.backColor : this.foreColor;
            b.BackColor = invert ? this.foreColor : this.backColor;
        }
    }
}
