/*
 * Draws tool strips in the system style but leaves out their border.
 */
using System.Windows.Forms;

namespace SysPreviewControls.UserControls.Journal
{
    public class MySystemRenderer : ToolStripSystemRenderer
    {
        public MySystemRenderer()
        {
        }

        /// <summary>
        /// The empty body never calls the base method, so no border is drawn.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
