/*
 * A bottom-right popup that slides in from the right of the primary screen. On Loaded it resets
 * its view model's countdown for a chosen discount. The discount defaults to Dis_50, and the
 * second constructor can replace it before the window loads.
 */
using System;
using System.Windows;

namespace TALREVIK.Views.TrayNG
{
    public partial class WindowTrayNotifierDiscount : Window
    {
        /// <summary>
        /// Passed to the view model's countdown reset when the window loads.
        /// </summary>
        TALREVIK.ViewModel.eDiscount oDiscount;

        public WindowTrayNotifierDiscount()
        {
            oDiscount = TALREVIK.ViewModel.eDiscount.Dis_50;
            // Failures while building the window are logged and the window is still returned;
            // oDiscount is set before this block, so it holds a value even then.
            try
            {
                InitializeComponent();
                this.daName.From = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
                this.daName.To = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - this.Width;
                this.Loaded += MainWindow_Loaded;
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("WindowTrayNotifierDiscount::WindowTrayNotifierDiscount()", ex);
            }
        }

        /// <summary>
        /// The parameterless constructor runs first and attaches Loaded. Loaded fires after
        /// construction, so it sees the discount set here rather than Dis_50.
        /// </summary>
        public WindowTrayNotifierDiscount(TALREVIK.ViewModel.eDiscount oDiscount) : this()
        {
            this.oDiscount = oDiscount;
        }

        /// <summary>
        /// Places the window and then resets the countdown. If DataContext is not a
        /// WindowTrayNotifierDiscountViewModel, the cast yields null, and the exception from the
        /// call on null is only logged.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Right - this.Width;
                this.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.Height;

                (this.DataContext as TALREVIK.ViewModel.TrayNG.WindowTrayNotifierDiscountViewModel).ResetCoundownTime(this.oDiscount);
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("WindowTrayNotifierDiscount::MainWindow_Loaded()", ex);
            }
        }
    }
}
