/*
 * Checks that MySR and MySystemRenderer leave the bottom edge of a ToolStrip plain where
 * ToolStripSystemRenderer draws a line, by rendering a strip to a bitmap and comparing pixel rows.
 */
using System.Drawing;
using System.Windows.Forms;
using GalneVan.Widgets.BriroNex.Contacts;
using SysPreviewControls.UserControls.Journal;
using Xunit;

namespace Tests
{
    public class ToolStripRendererTests
    {
        /// <summary>Draws a strip and tells whether its bottom row differs from the background above it.</summary>
        static bool DrawsBottomBorder(ToolStripRenderer renderer)
        {
            // The grip is hidden so its dots cannot make the middle row differ from the bottom row
            // at some column.
            using (ToolStrip strip = new ToolStrip { Renderer = renderer, Size = new Size(120, 25), GripStyle = ToolStripGripStyle.Hidden })
            using (Bitmap bitmap = new Bitmap(strip.Width, strip.Height))
            {
                strip.DrawToBitmap(bitmap, new Rectangle(Point.Empty, strip.Size));
                // A single column whose bottom pixel differs from its mid-height pixel is enough
                // to count as a border.
                for (int x = 0; x < bitmap.Width; x++)
                    if (bitmap.GetPixel(x, bitmap.Height - 1) != bitmap.GetPixel(x, bitmap.Height / 2))
                        return true;
                return false;
            }
        }

        [Fact]
        public void RenderersDrawNoBorderWhereTheSystemRendererDrawsOne()
        {
            Assert.True(DrawsBottomBorder(new ToolStripSystemRenderer()));
            Assert.False(DrawsBottomBorder(new MySR()));
            Assert.False(DrawsBottomBorder(new MySystemRenderer()));
        }
    }
}
