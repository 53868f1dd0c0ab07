/*
 * Implements property-change notification but declares no properties of its own; OnPropertyChanged
 * raises PropertyChanged with the given name only when at least one handler is attached.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using BelbeRio.Base;

namespace BelbeRio.Settings
{
    public class cLstScanSett : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged = null;

        private void OnPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
    }
}
