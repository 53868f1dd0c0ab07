/*
 * Code-behind for the restore page: it takes the RestoreViewModel from the DataContext set in XAML
 * and passes every tree selection change to it. Like the other pages, it plays the MoveUserControl
 * slide animation and logs any failure.
 */
using TALREVIK.ViewModel.UC;
using BelbeRio.Base;
using System;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucRestore.xaml
    /// </summary>
    public partial class ucRestore : UserControl
    {
        private RestoreViewModel _oRestoreViewModel;

        public ucRestore()
        {
            InitializeComponent();
            // Read right after InitializeComponent, so it depends on the XAML assigning a
            // RestoreViewModel; if DataContext is replaced later, this field still holds the first
            // instance.
            _oRestoreViewModel = (RestoreViewModel)this.DataContext;
        }

        private void treeRestore_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            if (null != sender)
            {
                // SelectedItem is passed on as a plain object and is null when nothing is
                // selected.
                _oRestoreViewModel.SelectRestoreTreeItem(((TreeView)sender).SelectedItem);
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
                GlobalObjects.AppLogger.LogException($"{Assembly.GetExecutingAssembly()}->{MethodBase.GetCurrentMethod()}", objException);
            }
        }
    }
}
