/*
 * Holds one displayed result (an identifier, icon, scan phase and detected item); each text setter
 * stores the value and then calls the inherited OnPropertyChanged with its property name.
 */
using TALREVIK.ViewModel;
using System;

namespace TALREVIK.Model.UC
{
    public class cDisplayResult : cBaseWindowModel
    {
        Guid _sGuid;
        /// <summary>
        /// Unlike the three text properties, this setter calls no OnPropertyChanged.
        /// </summary>
        public Guid sGuid
        {
            get => _sGuid;
            set => _sGuid = value;
        }

        private string _Icon;

        public string Icon
        {
            get { return _Icon; }
            set
            {
                _Icon = value;
                // The value is stored before notifying, so the getter already returns it when the
                // change is raised.
                OnPropertyChanged("Icon");
            }
        }

        private string _ScanPhase;

        public string ScanPhase
        {
            get { return _ScanPhase; }
            set
            {
                _ScanPhase = value;
                OnPropertyChanged("ScanPhase");
            }
        }

        private string _DetectedItem;

        public string DetectedItem
        {
            get { return _DetectedItem; }
            set
            {
                _DetectedItem = value;
                OnPropertyChanged("DetectedItem");
            }
        }
    }
}
