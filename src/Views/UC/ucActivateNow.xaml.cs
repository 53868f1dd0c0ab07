/*
 * A user control whose constructor and slide-in animation both catch exceptions and log them
 * through the shared logger, so a failed XAML load or a missing resource does not reach the host.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BelbeRio.Base;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucActivateNow.xaml
    /// </summary>
    public partial class ucActivateNow : UserControl
    {
        #region Constructor
        public ucActivateNow()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // A failure while building the XAML tree is logged, and the control is left only
                // partly built.
                GlobalObjects.AppLogger.LogException("Exception in Initialize all controls", ex);
            }
        }
        #endregion

        #region Animation for Movement of the usercontrol
        internal void AnimationMoveUserControl()
        {
            try
            {
                // FindResource searches this control and then its ancestors; a missing key throws
                // and is logged below.
                Storyboard ExpandStoryboard = (Storyboard)FindResource("MoveInResult");
                ExpandStoryboard.Begin(this as FrameworkElement);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in AnimationMoveUserControl", ex);
            }
            finally
            {
            }
        }
        #endregion

        #region Variables

        internal static bool bIsSliderOpen;

        #endregion
    }
}
