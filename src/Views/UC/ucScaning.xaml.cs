/*
 * A scanning view whose behavior here is playing its "ShowProgress" storyboard when
 * AnimationMoveUserControl is called.
 */
using BelbeRio.Base;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucScaning.xaml
    /// </summary>
    public partial class ucScaning : UserControl
    {
        public ucScaning()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        public void InitControls(string sLabel = null)
        {

        }

        internal void AnimationMoveUserControl()
        {
            try
            {
                // FindResource throws if the key is missing, and the cast throws if the resource
                // is not a Storyboard; both are caught below and logged. Begin(this) resolves the
                // storyboard's named targets in this control's scope.
                Storyboard storyboard = (Storyboard)FindResource("ShowProgress");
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
    }
}
