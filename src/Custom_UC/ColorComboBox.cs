/*
 * Owner-draws the entries of a combo box: the selected entry gets the HighlightBackColor and
 * HighlightFontColor pair, and any entry whose text is in BoldList is drawn bold. The constructor
 * switches the base control to fixed-height owner drawing and attaches the DrawItem handler, which
 * then does all the painting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace Custom_UC
{
    public class ColorComboBox : ComboBox
    {
        private DrawMode DrawMode { get; set; }
        public Color HighlightBackColor { get; set; }
        public Color HighlightFontColor { get; set; }
        public List<string> BoldList { get; set; }

        public ColorComboBox() : base()
        {
            base.DrawMode = DrawMode.OwnerDrawFixed;
            HighlightBackColor = Color.LightBlue;
            HighlightFontColor = Color.Black;
            DrawItem += new DrawItemEventHandler(ColorComboBox_DrawItem);
        }

        private void ColorComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // A negative index means there is no item to paint, so the handler returns before it
            // indexes Items.
            if (e.Index < 0) return;

            Color backColor = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? HighlightBackColor : this.BackColor;
            Color fontColor = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? HighlightFontColor : this.ForeColor;

            using (var backBrush = new SolidBrush(backColor))
                e.Graphics.FillRectangle(backBrush, e.Bounds);

            var text = Items[e.Index].ToString();

            // Matching is by exact text against the item's ToString value, and a null BoldList
            // leaves every item regular.
            var isBold = BoldList == null ? false : BoldList.Contains(text);
            // A new Font and brushes are created on every item draw and disposed after it.
            using (var f = new Font(e.Font, isBold ? FontStyle.Bold : FontStyle.Regular))
            using (var fontBrush = new SolidBrush(fontColor))
                e.Graphics.DrawString(text, f, fontBrush, new Point(e.Bounds.X + 1, e.Bounds.Y + 1));
            // The focus rectangle is drawn last, so it sits on top of the filled background and
            // the text.
            e.DrawFocusRectangle();
        }
    }
}
