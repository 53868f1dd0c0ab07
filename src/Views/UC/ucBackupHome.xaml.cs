/*
 * Code-behind for a tree-based backup view. It passes tree selection changes to the view model
 * taken from the control's DataContext, and plays a slide-in storyboard that logs any failure.
 */
using System;
using System.Windows.Controls;
using TALREVIK.ViewModel.UC;


namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucBackupHome.xaml
    /// </summary>
    public partial class ucBackupHome : UserControl
    {
        // object to handle backup and restore
        BackupHomeViewModel _oBackupViewModel;

        // constructor
        public ucBackupHome()
        {
            InitializeComponent();
            // This must run after InitializeComponent, because that is where the XAML can set
            // DataContext; a DataContext of another type makes this cast throw.
            _oBackupViewModel = (BackupHomeViewModel)this.DataContext;
        }

        // Event to bind slected item change in Tree view
        private void treeBackup_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            // The selected item is passed on as it is, including null when nothing is selected.
            if (sender != null)
                _oBackupViewModel.SelectBackupTreeItem((sender as TreeView).SelectedItem);
        }

        #region AnimationMoveUserControl
        /// <summary>
        /// AnimationMoveUserControl
        /// </summary>
        internal void AnimationMoveUserControl()
        {
            try
            {
                System.Windows.Media.Animation.Storyboard ExpandStoryboard = (System.Windows.Media.Animation.Storyboard)FindResource("MoveInResult");
                // Passing the control as the containing object lets the storyboard find its target
                // names in this control's namescope.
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
