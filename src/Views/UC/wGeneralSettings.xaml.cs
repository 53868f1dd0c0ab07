/*
 * Code-behind for the general settings page. Construction is wrapped so that a XAML load failure
 * is logged instead of thrown to the caller. AnimationMoveUserControl plays the shared slide-in
 * storyboard when the page is shown, logging rather than throwing on failure.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using BelbeRio.Base;
using Microsoft.Win32;
using System.Reflection;
using TALREVIK.ViewModel;
using TALREVIK.ViewModel.UC;
using System.ServiceModel;
using System.ServiceProcess;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for wGeneralSettings.xaml
    /// </summary>
    public partial class wGeneralSettings : UserControl
    {
        private System.Windows.Forms.DateTimePicker dtDate;
        private System.Windows.Forms.DateTimePicker dtTime;

        public wGeneralSettings()
        {
            try
            {
                // If this throws, the control still exists but may be only partly built, and named
                // elements defined after the failing point remain null.
                InitializeComponent();
            }
            catch (Exception objException)
            {
                GlobalObjects.AppLogger.LogException($"{Assembly.GetExecutingAssembly()}->{MethodBase.GetCurrentMethod()}", objException);
            }
        }

        // Change the pages with a sliding animation
        internal void AnimationMoveUserControl()
        {
            try
            {
                ((Storyboard)FindResource("MoveUserControl")).Begin(this);
            }
            catch (Exception objException)
            {
                // The log tag joins the assembly's full name and the method signature, so the
                // entry shows where the storyboard failed.
                GlobalObjects.AppLogger.LogException($"{Assembly.GetExecutingAssembly()}->{MethodBase.GetCurrentMethod()}", objException);
            }
        }
    }
}
