using TALREVIK.ViewModel.Utils;

namespace TALREVIK.Views.Controls.CircularProgressBar
{
    /// <summary>
    /// Progress (0..100) shown by a circular progress bar (ucProgressCircle's Progress) of the scan and update pages.
    /// </summary>
    public class CircularProgressBarViewModel : BaseNotifyViewModel
    {
        private double _ProgressValue;

        public double ProgressValue
        {
            get { return _ProgressValue; }
            // Notifies on every assignment, including an unchanged value, so bound views hear each
            // update.
            set { _ProgressValue = value; OnPropertyChanged("ProgressValue"); }
        }
    }
}
