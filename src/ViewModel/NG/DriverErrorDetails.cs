/*
 * Holds one driver's details as plain string properties plus a boolean flag. Only the flag raises
 * a change notification through the inherited OnPropertyChanged, so a bound view sees later
 * changes to it but not to the other values.
 */
namespace TALREVIK.ViewModel.NG
{
    public class DriverErrorDetails : cBaseWindowModel
    {
        private string _strClassGuid;
        public string strClassGuid
        {
            get { return _strClassGuid; }
            set { _strClassGuid = value; }
        }
        private string _DriverName;
        public string DriverName
        {
            get { return _DriverName; }
            set { _DriverName = value; }
        }
        private string _Status;
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        private string _DeviceInstanceId;
        public string DeviceInstanceId
        {
            get { return _DeviceInstanceId; }
            set { _DeviceInstanceId = value; }
        }
        private bool _ProblemDetectedCount;
        public bool ProblemDetectedCount
        {
            get { return _ProblemDetectedCount; }
            // The notification fires on every set, even when the new value equals the old one,
            // because no equality check is made.
            set { _ProblemDetectedCount = value; OnPropertyChanged("ProblemDetectedCount"); }
        }
    }
}
