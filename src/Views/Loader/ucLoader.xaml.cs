/*
 * User control that shows a loading indicator, with its caption exposed as the bindable LoaderText
 * dependency property.
 */
using System.Windows;
using System.Windows.Controls;

namespace TALREVIK.Views.Loader
{
    /// <summary>
    /// Interaction logic for ucLoader.xaml
    /// </summary>
    public partial class ucLoader : System.Windows.Controls.UserControl
    {
        public ucLoader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered on ucLoader with an empty-string default, so bindings and styles can set the
        /// caption.
        /// </summary>
        public static readonly DependencyProperty LoaderTextProperty = System.Windows.DependencyProperty.Register("LoaderText", typeof(string), typeof(ucLoader), new System.Windows.UIPropertyMetadata(""));
        public string LoaderText
        {
            get { return (string)GetValue(LoaderTextProperty); }
            set { SetValue(LoaderTextProperty, value); }
        }
    }
}
