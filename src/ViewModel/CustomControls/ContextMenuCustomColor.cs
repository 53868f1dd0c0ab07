/*
 * Supplies a custom colour table for Windows Forms tool strips and context menus. Each override
 * returns a fixed colour: a red outer border, MidnightBlue for the drop-down background and the
 * whole image margin, and a dark grey for selection and menu border.
 */
using System.Windows.Forms;
using System.Drawing;

namespace TALREVIK.ViewModel.CustomControls
{
    public class ContextMenuCustomColor : ProfessionalColorTable
    {
        public override Color ToolStripBorder
        {
            get
            {
                return Color.Red;
            }
        }
        public override Color ImageMarginGradientBegin
        {
            get
            {
                return Color.MidnightBlue;
            }
        }
        public override Color ImageMarginGradientMiddle
        {
            get
            {
                return Color.MidnightBlue;
            }
        }
        public override Color ImageMarginGradientEnd
        {
            get
            {
                return Color.MidnightBlue;
            }
        }
        public override Color ToolStripDropDownBackground
        {
            get
            {
                return Color.MidnightBlue;
            }
        }
        public override Color MenuItemSelected
        {
            get
            {
                // FromArgb with three arguments sets alpha to 255, so this grey (50, 52, 59) is
                // fully opaque; MenuBorder below repeats it.
                return Color.FromArgb(50, 52, 59);
            }
        }
        public override Color MenuBorder
        {
            get
            {
                return Color.FromArgb(50, 52, 59);
            }
        }
    }
}
