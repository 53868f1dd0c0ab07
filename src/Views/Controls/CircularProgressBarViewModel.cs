using TALREVIK.ViewModel.Utils;

namespace TALREVIK.Views.Controls.CircularProgressBar
{
    /// <summary>
    /// The scan and update pages' circular progress: the value (0..100) their ProgressValueText passes on
    /// </summary>
    public class CircularProgressBarViewModel : BaseNotifyViewModel
    {
        private double _ProgressValue;

        public double ProgressValue
        {
            get { return _ProgressValue; }
            set { _ProgressValue = value; OnPropertyChanged("ProgressValue"); }
        }
    }
}
