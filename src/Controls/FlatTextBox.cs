/*
 * Text box that double-buffers its painting and redraws its whole area on every resize.
 */
using System.Windows.Forms;

namespace Nokia.CareSuite.PlugIns.Troubleshooting.Controls
{
    public sealed class FlatTextBox : TextBox
    {
        public FlatTextBox()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }
    }
}
