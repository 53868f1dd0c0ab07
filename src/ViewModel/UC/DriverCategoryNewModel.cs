/*
 * Holds one driver category for binding: its section text, GUID and icon path as plain properties,
 * a BindingList of DriverItemModel members created empty by the constructor, and a nullable
 * selection flag that notifies on change.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;
using TALREVIK.UIClasses;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;

namespace TALREVIK.ViewModel.UC
{
    public class DriverCategoryNewModel : cBaseWindowModel
    {
        #region >Properties

        // Public Fields/Properties

        public string strCategorySections { get; set; }
        public string strCategoryGuid { get; set; }
        public string sIconPath { get; set; }

        /// <summary>
        /// The Members setter raises no notification; the BindingList itself raises list-change
        /// events when items are added or removed.
        /// </summary>
        private BindingList<DriverItemModel> _Members = null;
        public BindingList<DriverItemModel> Members
        {
            get { return _Members; }
            set { _Members = value; }
        }

        public DriverCategoryNewModel()
        {
            Members = new BindingList<DriverItemModel>();
        }
        /// <summary>
        /// Nullable, so it can be true, false or null; it starts as false.
        /// </summary>
        private bool? _bIsSelected = false;

        public bool? bIsSelected
        {
            get { return _bIsSelected; }
            // Notifies on every assignment, even when the value has not changed.
            set { _bIsSelected = value; OnPropertyChanged(StringDecryptor.GetString("C18MSfRCbCmyKeeEB93OA4QPXPY1Ch5R")); }
        }
        #endregion
    }
}
