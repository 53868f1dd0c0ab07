using System.Windows.Controls;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucLeftMenu.xaml: the left menu each page holds as oleftMenu
    /// </summary>
    public partial class ucLeftMenu : UserControl
    {
        /// <summary>
        /// Loads the XAML only; the menu has no code-behind logic.
        /// </summary>
        public ucLeftMenu()
        {
            InitializeComponent();
        }
    }
}
