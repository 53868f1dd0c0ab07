using System.Windows.Controls;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucMinimizeToTray.xaml
    /// </summary>
    public partial class ucMinimizeToTray : UserControl
    {
        /// <summary>
        /// Loads the XAML only; the control has no code-behind logic.
        /// </summary>
        public ucMinimizeToTray()
        {
            InitializeComponent();
        }
    }
}
