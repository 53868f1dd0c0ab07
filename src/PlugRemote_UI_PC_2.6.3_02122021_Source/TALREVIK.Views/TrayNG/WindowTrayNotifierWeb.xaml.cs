using System.Windows;

namespace TALREVIK.Views.TrayNG
{   
    public partial class WindowTrayNotifierWeb : Window
    {
        public WindowTrayNotifierWeb()
        {
            this.InitializeComponent();
        }
    }
}
