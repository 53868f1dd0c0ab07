/*
 * Models a three-level tree for picking drivers to restore. A backup entry with a date and a
 * folder holds categories, and each category holds driver items that wrap a BackupDriver. Each
 * level keeps its own bIsSelected. Only the bIsSelected and Parent setters call OnPropertyChanged,
 * so other properties changed after binding announce nothing. The Parent links stay null unless a
 * caller assigns them. The constructors create empty lists, and replacing a list through its
 * setter sends no notification.
 */
using System.ComponentModel;

namespace TALREVIK.ViewModel.UC
{
    #region "RestoreDriverDateNewModel.cs"

    /// <summary>
    /// Root node for one backup: a date string, a folder path and its categories in ParentMembers.
    /// </summary>
    public class RestoreDriverDateNewModel : cBaseWindowModel
    {
        private string _strDriverBackupDate;
        private string _strFolderLocation;
        private BindingList<RestoreDriverModel> _ParentMembers;
        private bool? _bIsSelected;

        public RestoreDriverDateNewModel()
            : base()
        {
            // Starts at false rather than null, so a new node reads as unselected.
            _bIsSelected = false;
            // Created here so callers can add categories straight away without a null check.
            ParentMembers = new BindingList<RestoreDriverModel>();
        }

        public string strDriverBackupDate
        {
            get
            {
                return _strDriverBackupDate;
            }
            set
            {
                _strDriverBackupDate = value;
            }
        }

        public string strFolderLocation
        {
            get
            {
                return _strFolderLocation;
            }
            set
            {
                _strFolderLocation = value;
            }
        }

        public BindingList<RestoreDriverModel> ParentMembers
        {
            get
            {
                return _ParentMembers;
            }
            set
            {
                _ParentMembers = value;
            }
        }

        /// <summary>
        /// Nullable, so null is a third value besides true and false. The setter notifies on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public bool? bIsSelected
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
    #endregion

    #region "RestoreDriverModel.cs"
    /// <summary>
    /// Middle level: one category, named by a description and a GUID string, that holds its driver
    /// items in Members.
    /// </summary>
    public class RestoreDriverModel : cBaseWindowModel
    {
        private string _strCategoryDesc;
        private string _strCategoryGuid;
        private BindingList<DriverRestoreItemModel> _Members;
        private object _parent;
        private bool? _bIsSelected;

        public RestoreDriverModel()
            : base()
        {
            _bIsSelected = false;
            Members = new BindingList<DriverRestoreItemModel>();
        }

        public string strCategoryDesc
        {
            get
            {
                return _strCategoryDesc;
            }
            set
            {
                _strCategoryDesc = value;
            }
        }

        public string strCategoryGuid
        {
            get
            {
                return _strCategoryGuid;
            }
            set
            {
                _strCategoryGuid = value;
            }
        }

        public BindingList<DriverRestoreItemModel> Members
        {
            get
            {
                return _Members;
            }
            set
            {
                _Members = value;
            }
        }

        /// <summary>
        /// Typed as object, so any node can be stored; nothing here checks that it is the owning
        /// RestoreDriverDateNewModel.
        /// </summary>
        public object Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
                OnPropertyChanged("Parent");
            }
        }

        public bool? bIsSelected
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
    #endregion

    #region "DriverRestoreItemModel.cs"
    /// <summary>
    /// Leaf level: one backed-up driver with an icon path, an untyped Tag and a plain bool
    /// selection that, unlike the two levels above, cannot be null.
    /// </summary>
    public class DriverRestoreItemModel : cBaseWindowModel
    {
        private object _parent;
        private string _strIconPath;
        private BelbeRio.DriverLib.BackupDriver _Item;
        private bool _bIsSelected;
        private object _tag;

        public object Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
                OnPropertyChanged("Parent");
            }
        }

        public string sIconPath
        {
            get
            {
                return _strIconPath;
            }
            set
            {
                _strIconPath = value;
            }
        }

        public BelbeRio.DriverLib.BackupDriver Item
        {
            get
            {
                return _Item;
            }
            // Swapping Item sends no notification, so bindings to the driver's fields do not
            // refresh.
            set
            {
                _Item = value;
            }
        }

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

        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }
    }

    #endregion
}
