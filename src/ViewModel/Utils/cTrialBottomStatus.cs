using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BelbeRio.Base;

namespace TALREVIK.ViewModel.Utils
{
    /// <summary>The main window's bottom bar for an unregistered copy: the issues the last scan left, with a scan and an update button.</summary>
    public class cTrialBottomStatus : BaseNotifyViewModel
    {
        private Action oStart;

        private Action oUpdate;

        public bool IsVisible { get; private set; }

        public ulong IssueCount { get; private set; }

        public ICommand StartCommand
        {
            get { return new DelegateCommand(o => { if (oStart != null) oStart(); }); }
        }

        public ICommand UpdateCommand
        {
            get { return new DelegateCommand(o => { if (oUpdate != null) oUpdate(); }); }
        }

        /// <summary>Shows the bar (hidden while a scan runs, and for a registered copy) with the issue count and the two actions.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowBottomIssueStatus(bool bIsScanRunning, ulong nIssueCount, Action oStartAction, Action oUpdateAction)
        {
            oStart = oStartAction;
            oUpdate = oUpdateAction;
            IssueCount = nIssueCount;
            IsVisible = !bIsScanRunning && GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered;
            OnPropertyChanged("IssueCount");
            OnPropertyChanged("IsVisible");
        }
    }
}
