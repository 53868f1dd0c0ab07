/*
 * Code-behind for a window that only loads its markup.
 */
using System.Windows;

namespace TALREVIK.Views.TrayNG
{   
    public partial class WindowTrayExpired : Window
    {
        public WindowTrayExpired()
        {
            InitializeComponent();
        }


    }
}
