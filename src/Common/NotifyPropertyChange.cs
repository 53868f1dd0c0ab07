/*
 * Raises INotifyPropertyChanged notifications, per instance or through one shared static event,
 * handing each raise to cUIThread.UIThread with the application's Dispatcher. A raise is skipped
 * when nothing is subscribed.
 */
using TALREVIK.ViewModel.Utils;
using System.ComponentModel;

namespace TALREVIK.Common
{
    public class NotifyPropertyChange : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string sPropertyName)
        {
            if (PropertyChanged != null)
            {
                // The handler runs inside the delegate passed to cUIThread.UIThread, not directly
                // on the calling thread.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () => { this.PropertyChanged(this, new PropertyChangedEventArgs(sPropertyName)); });

            }
        }

        public static event PropertyChangedEventHandler StaticPropertyChanged;

        public static void StaticOnPropertyChanged(string sPropertyName)
        {
            if (StaticPropertyChanged != null)
            {
                // The static event passes a null sender because no instance is involved.
                cUIThread.UIThread(
                    System.Windows.Application.Current.Dispatcher,
                    () => { StaticPropertyChanged(null, new PropertyChangedEventArgs(sPropertyName)); });

            }
        }
    }
}
