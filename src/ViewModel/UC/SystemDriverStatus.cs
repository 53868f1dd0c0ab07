/*
 * Holds one display entry with a percentage, an index and a brush, which default to 0, 0 and
 * black.
 */
using System.Windows.Media;

namespace TALREVIK.ViewModel.UC
{
    public class SystemDriverStatus
    {
        public double dPercent { get; set; }
        public int iIndex { get; set; }
        public SolidColorBrush Color { get; set; }

        public SystemDriverStatus()
        {
            dPercent = 0;
            iIndex = 0;
            Color = System.Windows.Media.Brushes.Black;
        }
    }
}
