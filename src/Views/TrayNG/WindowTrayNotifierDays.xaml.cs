/*
 * A bottom-right popup for the primary screen's working area. The constructor sets a slide from
 * the area's width to that width less the window's, and Loaded places the window against the right
 * and bottom.
 */
using System.Windows;

namespace TALREVIK.Views.TrayNG
{   
    public partial class WindowTrayNotifierDays : Window
    {
        int nDays;       

        public WindowTrayNotifierDays()
        {
            this.InitializeComponent();

            this.daName.From = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            this.daName.To = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - this.Width;
            this.Loaded += MainWindow_Loaded;

        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {

            // For a 1920x1040 area and a 300x150 window, this gives a Left of 1620 and a Top of
            // 890.
            this.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Right - this.Width;
            this.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.Height;

        }
    }
}
