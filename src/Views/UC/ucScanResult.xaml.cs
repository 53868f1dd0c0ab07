using BelbeRio.Base;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucScanResult.xaml
    /// </summary>
    public partial class ucScanResult : UserControl
    {
        ContentControl oContentControl;

        public ucScanResult()
        {
            try
            {
                this.InitializeComponent();

                // Created and registered under a name only; this control is not added to any panel
                // here.
                oContentControl = new System.Windows.Controls.ContentControl();
                this.oContentControl.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                this.oContentControl.Name = "oContentControl121212";
                // RegisterName throws if the name is already taken in this scope; that is caught
                // and logged.
                this.RegisterName(this.oContentControl.Name, this.oContentControl);
            }
            catch (Exception eX)
            {
                GlobalObjects.AppLogger.LogException("TALREVIK -> ucScanResult", eX);
            }
        }

        internal void AnimationMoveUserControl()
        {
            try
            {
                Storyboard storyboard = (Storyboard)FindResource("ShowProgress");
                // Storyboard targets are resolved in this control's name scope; a missing
                // "ShowProgress" resource throws and is logged.
                storyboard.Begin(this);
            }
            catch (Exception eX)
            {
                GlobalObjects.AppLogger.LogException("TALREVIK -> AnimationMoveUserControl", eX);
            }
            finally
            {
            }
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// OnPreviewKeyDown Event - Press key when mouse is on ListView for Item Check
        /// </summary>
        private void LstResultShow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Flags that the user touched the list. This assumes the main window's DataContext is
            // a MainWindowViewModel, and the cast is not guarded.
            if (e.IsDown)
                ((ViewModel.FRMS.MainWindowViewModel)App.oMainWindowReference.DataContext).oScanResultViewModel.IsItemSelected = true;
        }

        /// <summary>
        /// OnPreviewKeyUp Event - Press key when mouse is on ListView for Item Check
        /// </summary>
        private void LstResultShow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.IsDown)
                ((ViewModel.FRMS.MainWindowViewModel)App.oMainWindowReference.DataContext).oScanResultViewModel.IsItemSelected = true;
        }

        /// <summary>
        /// OnMouseUp Event - mouse on ListView for Item Check
        /// </summary>
        private void LstResultShow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ((ViewModel.FRMS.MainWindowViewModel)App.oMainWindowReference.DataContext).oScanResultViewModel.IsItemSelected = true;
        }

        /// <summary>
        /// Search Event - the typed text filters the results (main window's SearchTextContentCommand)
        /// </summary>
        private void SearchTextBoxControl_Search(object sender, RoutedEventArgs e)
        {
            ((ViewModel.FRMS.MainWindowViewModel)App.oMainWindowReference.DataContext).SearchTextContentCommand.Execute(SearchTextBoxControl.Text);
        }
    }
}
