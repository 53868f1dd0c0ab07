/*
 * Positions a WPF window at the bottom-right of the primary screen's working area and gives its
 * daName values that run from the working area width down to that width minus the window's width.
 */
using System.Windows;

namespace TALREVIK.Views.TrayNG
{
    /// <summary>
    /// Interaction logic for WindowTrayActivate.xaml
    /// </summary>
    public partial class WindowTrayActivate : Window
    {
        public WindowTrayActivate()
        {
            // InitializeComponent creates daName and applies the XAML Width, so both must exist
            // before From and To are set here.
            InitializeComponent();

            this.daName.From = (double)System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            this.daName.To = (double)(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width) - this.Width;

            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
        }

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once the window has loaded. Right minus Width lines the window's right edge up
            // with the working area, and Height minus Height puts its bottom at the working area's
            // height.
            this.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Right - this.Width;
            this.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.Height;
        }
    }
}
