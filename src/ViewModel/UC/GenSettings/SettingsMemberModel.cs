/*
 * Wraps one Scan_Type_Results entry with an icon path and a tag, and turns any property change on
 * that entry into a ParentBaseSectionState notification from this member. A parent can clear
 * bRaiseEvent to silence that relay while it writes the entry itself.
 */
using BelbeRio.Base;
using TALREVIK.ViewModel.Utils;
using System.ComponentModel;

namespace TALREVIK.ViewModel.UC.GenSettings
{
    public class SettingsMemberModel : BaseNotifyViewModel
    {
        private string _sIconPath;
        private Scan_Type_Results _Item;
        private object _Tag;
        public bool bRaiseEvent;

        public string sIconPath
        {
            get { return _sIconPath; }
            set { _sIconPath = value; }
        }

        public Scan_Type_Results Item
        {
            get { return _Item; }
            set
            {
                _Item = value;
                // Each entry assigned here gets this handler.
                Item.PropertyChanged += Item_PropertyChanged;
            }
        }

        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // SettingsModel clears bRaiseEvent while it sets every member's SelectedState, so
            // members stay silent during that bulk write.
            if (bRaiseEvent) { OnPropertyChanged("ParentBaseSectionState"); }
        }

        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        public SettingsMemberModel()
        {
            bRaiseEvent = true;
        }
    }
}
