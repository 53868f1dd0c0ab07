/*
 * Groups SettingsMemberModel entries under one base section and sub type, and exposes
 * ParentBaseSectionState as an all-selected flag. The flag is true when no member's Item has
 * SelectedState false. Reading it recomputes the flag from the members. Writing it pushes the
 * value down to every member's Item. List changes recompute the flag and raise the notification.
 */
using TALREVIK.ViewModel.Utils;
using System;
using System.Linq;
using System.ComponentModel;

namespace TALREVIK.ViewModel.UC.GenSettings
{
    public class SettingsModel : BaseNotifyViewModel
    {
        private BelbeRio.Base.eBaseSections _ParentBaseSection;
        private BelbeRio.Base.eSubTypes _ParentSubTypes;
        private BindingList<SettingsMemberModel> _Members;
        private bool _ParentBaseSectionState;

        public SettingsModel()
        {
            Members = new BindingList<SettingsMemberModel>();
            // Only the list created on the line above is hooked here.
            _Members.ListChanged += _Members_ListChanged;
        }

        private void _Members_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (Members != null)
            {
                // For example, members with SelectedState true, true, false give a count of 1, so
                // the state is false. An empty list gives a count of 0, so the state is true.
                _ParentBaseSectionState = Members.Count((x) => !x.Item.SelectedState) == 0;
                OnPropertyChanged("ParentBaseSectionState");
            }
        }

        #region Properties

        public BelbeRio.Base.eBaseSections ParentBaseSection
        {
            get { return _ParentBaseSection; }
            set { _ParentBaseSection = value; }
        }

        public BelbeRio.Base.eSubTypes ParentSubTypes
        {
            get { return _ParentSubTypes; }
            set { _ParentSubTypes = value; }
        }

        public BindingList<SettingsMemberModel> Members
        {
            get { return _Members; }
            set
            {
                _Members = value;
            }
        }

        public bool ParentBaseSectionState
        {
            get 
            { 
                if(Members == null) 
                { 
                    // With no list, the section counts as fully selected, and the cached field is
                    // updated as well.
                    return _ParentBaseSectionState = true; 
                }
                return  _ParentBaseSectionState = Members.Count((x) => !x.Item.SelectedState) == 0;
            }
            set
            {
                // An unchanged value skips the bulk write and the notification.
                if (_ParentBaseSectionState == value) { return; }
                _ParentBaseSectionState = value;
                if (Members != null)
                {
                    // All is used only for its side effect. The lambda returns true, so every
                    // member is visited.
                    Members.All(x => 
                        {
                            // The relay is off around the write, so a member does not raise
                            // ParentBaseSectionState for each Item change in the loop.
                            x.bRaiseEvent = false;
                            x.Item.SelectedState = _ParentBaseSectionState;
                            x.bRaiseEvent = true;
                            return true;
                        }
                    );
                }                
                OnPropertyChanged("ParentBaseSectionState");
            }
        }

        #endregion
    }
}
