using System;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BelbeRio.Base;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucAboutUs.xaml
    /// </summary>
    public partial class ucAboutUs : UserControl
    {
        public ucAboutUs()
        {
            InitializeComponent();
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
