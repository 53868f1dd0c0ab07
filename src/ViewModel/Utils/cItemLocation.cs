/*
 * Bindable row holding a location string with enabled and selected flags; each setter stores the
 * value and raises PropertyChanged with the property's name, even when the value has not changed.
 */
namespace TALREVIK.ViewModel.Utils
{
    public class cItemLocation:BaseNotifyViewModel
    {
        private string _sLocation;
        public string sLocation
        {
            get
            {
                return _sLocation;
            }
            // The string passed to OnPropertyChanged must match the property name exactly, or
            // bound views will not refresh.
            set
            {
            	_sLocation = value;
                OnPropertyChanged("sLocation");
            }
        }
        private bool _bIsEnable;
        public bool bIsEnable
        {
            get
            {
                return _bIsEnable;
            }
            set
            {
                _bIsEnable = value;
                OnPropertyChanged("bIsEnable");
            }
        }
        private bool _bIsSelected;
        public bool bIsSelected
        {
            get
            {
                return _bIsSelected;
            }
            set
            {
            	_bIsSelected = value;
                OnPropertyChanged("bIsSelected");
            }
        }
    }
}
