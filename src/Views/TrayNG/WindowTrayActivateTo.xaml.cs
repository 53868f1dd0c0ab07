/*
 * Same bottom-right corner placement and daName setup as the plain activation window. This one
 * also carries an eDiscount value and can pass it to btnBuyNow as its command parameter.
 */
using TALREVIK.ViewModel;
using System.Windows;

namespace TALREVIK.Views.TrayNG
{
    /// <summary>
    /// Interaction logic for WindowTrayActivateTo.xaml
    /// </summary>
    public partial class WindowTrayActivateTo : Window
    {
        eDiscount oDiscount;

        public WindowTrayActivateTo()
        {
            // Default discount, used when the parameterless constructor is called directly; the
            // other constructor replaces it.
            oDiscount = eDiscount.Dis_50;

            InitializeComponent();

            this.daName.From = (double)System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            this.daName.To = (double)(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width) - this.Width;

            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so btnBuyNow exists before its
        /// CommandParameter is assigned the supplied discount.
        /// </summary>
        public WindowTrayActivateTo(eDiscount oDiscount) : this()
        {
            this.oDiscount = oDiscount;
            this.btnBuyNow.CommandParameter = this.oDiscount;
        }

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Right - this.Width;
            this.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.Height;
        }
    }
}
