/*
 * Bindable record of one scan log entry: a sGuid string, scan date, found-item text, log text and
 * a selection flag, each reported to bindings through OnPropertyChanged when set.
 */
using System;

namespace TALREVIK.ViewModel.Utils
{
    public class cScanLogDetail : BaseNotifyViewModel
    {
        private string _sGuid;
        public string sGuid
        {
            get
            {
                return _sGuid;
            }
            set
            {
            	_sGuid = value;
                OnPropertyChanged("sGuid");
            }
        }
        private DateTime _ScanDate;
        public DateTime ScanDate
        {
            get
            {
                return _ScanDate;
            }
            // ScanDate is a value type, so an entry that was never set holds DateTime.MinValue
            // rather than null.
            set
            {
            	_ScanDate = value;
                OnPropertyChanged("ScanDate");
            }
        }
        private string _ItemFound;
        public string ItemFound
        {
            get
            {
                return _ItemFound;
            }
            set
            {
            	_ItemFound = value;
                OnPropertyChanged("ItemFound");
            }
        }
        private string _ViewLog;
        public string ViewLog
        {
            get
            {
                return _ViewLog;
            }
            set
            {
                _ViewLog = value;
                OnPropertyChanged("ViewLog");
            }
        }
        private bool _bIsSelected;
        public bool bIsSelected
        {
            get
            {
                return _bIsSelected;
            }
            // Assigning the value bIsSelected already holds still raises PropertyChanged, because
            // none of these setters compares old and new values.
            set
            {
            	_bIsSelected = value;
                OnPropertyChanged("bIsSelected");
            }
        }

    }
}
