/*
 * Holds one driver entry as a DriverInformation item plus parent, icon path, tag and a nullable
 * selection flag; only Parent and bIsSelected call OnPropertyChanged when set.
 */
namespace TALREVIK.ViewModel.UC
{
    public class DriverItemModel : cBaseWindowModel
    {
        private object _parent;
        private string _sIconPath;
        private BelbeRio.DriverLib.DriverInformation _Item;
        private bool? _bIsSelected;
        private object _Tag;


        public object Parent
        {
            get => _parent;
            set
            {
                _parent = value;
                OnPropertyChanged("Parent");
            }
        }

        /// <summary>
        /// Plain setter with no OnPropertyChanged call, like Item and Tag, so reassigning it raises
        /// no change notification.
        /// </summary>
        public string sIconPath
        {
            get => _sIconPath;
            set => _sIconPath = value;
        }

        public BelbeRio.DriverLib.DriverInformation Item
        {
            get => _Item;
            set => _Item = value;
        }

        public bool? bIsSelected
        {
            get => _bIsSelected;
            set
            {
                _bIsSelected = value;
                OnPropertyChanged("bIsSelected");
            }
        }

        public object Tag
        {
            get => _Tag;
            set => _Tag = value;
        }

        /// <summary>
        /// Starts with bIsSelected false rather than null, and with an empty DriverInformation so
        /// Item is non-null until replaced.
        /// </summary>
        public DriverItemModel()
        {
            _bIsSelected= false;
            Item = new BelbeRio.DriverLib.DriverInformation();
        }
    }
}
