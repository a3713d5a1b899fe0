/*
 * Opens a window with two tool strips docked at the top, one drawn by MySystemRenderer and one by
 * MySR, so the two renderers can be compared side by side.
 */
using System.Drawing;
using System.Windows.Forms;
using GalneVan.Widgets.BriroNex.Contacts;
using SysPreviewControls.UserControls.Journal;

namespace Host
{
    static partial class Program
    {
        /// <summary>A window with one tool strip per renderer, open until closed.</summary>
        static int ToolStrip(string[] args)
        {
            Form form = new Form { Text = "MySR and MySystemRenderer", ClientSize = new Size(360, 120) };
            foreach (ToolStripRenderer renderer in new ToolStripRenderer[] { new MySystemRenderer(), new MySR() })
            {
                ToolStrip strip = new ToolStrip { Renderer = renderer, Dock = DockStyle.Top };
                // The first item shows the renderer's type name as its text; three buttons follow
                // it.
                strip.Items.Add(renderer.GetType().Name);
                foreach (string text in new[] { "Open", "Save", "Print" })
                    strip.Items.Add(new ToolStripButton(text));
                form.Controls.Add(strip);
            }
            // Application.Run blocks until the window is closed; only then does the method return
            // 0.
            Application.Run(form);
            return 0;
        }
    }
}
