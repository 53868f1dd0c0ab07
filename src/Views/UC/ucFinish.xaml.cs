/*
 * Code-behind for a finish view. The constructor and the slide-in animation each wrap their work
 * in a try block that logs any exception to the shared application logger, so callers do not see
 * it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BelbeRio.Base;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucFinish.xaml
    /// </summary>
    public partial class ucFinish : UserControl
    {
        #region Constructor
        public ucFinish()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in Initialize all controls", ex);
            }
        }
        #endregion

        #region Animation for Movement of the usercontrol
        internal void AnimationMoveUserControl()
        {
            try
            {
                // The storyboard is looked up by key on each call, so the resource must still be
                // reachable from this control when the animation runs.
                System.Windows.Media.Animation.Storyboard ExpandStoryboard = (System.Windows.Media.Animation.Storyboard)FindResource("MoveInResult");
                ExpandStoryboard.Begin(this as System.Windows.FrameworkElement);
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
        private static double nHeight = 0;

        #endregion
    }
}
