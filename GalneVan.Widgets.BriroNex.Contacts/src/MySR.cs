using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace GalneVan.Widgets.BriroNex.Contacts
{
    /// <summary>
    /// Renders tool strips in the system style without drawing their border
    /// </summary>

    public class MySR : ToolStripSystemRenderer
    {
        #region Constructor

        /// <summary>
        /// Holds no state.
        /// </summary>
        public MySR()
        {
        }
        #endregion

        #region Protected Members / Overrides

        /// <summary>
        /// Empty override skips the base border drawing, so strips show no outer line while
        /// background and items still render in system style.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e) { }
        #endregion
    }
}
