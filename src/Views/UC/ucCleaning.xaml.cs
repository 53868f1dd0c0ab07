/*
 * Code-behind that builds a cleaning view and plays its "MoveInResult" storyboard, logging any
 * lookup or start failure instead of rethrowing it.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucCleaning.xaml
    /// </summary>
    public partial class ucCleaning : UserControl
    {
        public ucCleaning()
        {
            InitializeComponent();
        }
        #region AnimationMoveUserControl
        /// <summary>
        /// AnimationMoveUserControl
        /// </summary>
        internal void AnimationMoveUserControl()
        {
            try
            {
                // A missing resource key, or a resource that is not a Storyboard, throws here and
                // ends up in the log.
                Storyboard ExpandStoryboard = (Storyboard)FindResource("MoveInResult");
                ExpandStoryboard.Begin(this as System.Windows.FrameworkElement);
            }
            catch (Exception ex)
            { BelbeRio.Base.GlobalObjects.AppLogger.LogException("Exception in AnimationMoveUserControl", ex); }
            finally
            { }
        }
        #endregion
    }
}
