/*
 * Shows a tray notice whose text is built from an order parameter object and closes its own window
 * after a fixed delay. The constructor starts a WinForms timer and sets a default message.
 * Assigning Tag later replaces that message through BindData. The timer's Tick closes the window
 * bound to this view model. Exceptions are logged rather than thrown, so a failure leaves the
 * previous message or the open window in place.
 */
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;
using System;
using System.Text;

namespace TALREVIK.ViewModel.TrayNG
{
    public class WindowTrayActRemViewModel : cBaseNotifierModel
    {

        private System.Windows.Forms.Timer oCloseTimer;

        private cCdnOrderParam _Tag;
        public cCdnOrderParam Tag
        {
            get { return _Tag; }
            set
            {
                _Tag = value;
                // A null Tag skips BindData, so the current message stays, but the change
                // notification is still raised.
                if (_Tag != null)
                {
                    BindData();
                }
                OnPropertyChanged(StringLoader.s33377djmVuCCSAr);
            }
        }

        private string _DisplayMsgwitInfo;

        /// <summary>
        /// Gets/Sets the value of DisplayMsgwitInfo.
        /// </summary>
        public string DisplayMsgwitInfo
        {
            get { return _DisplayMsgwitInfo; }
            set { _DisplayMsgwitInfo = value; OnPropertyChanged(StringLoader.s4oELQdlLUOZ724); }
        }

        public WindowTrayActRemViewModel()
        {
            try
            {
                // The timer starts here, so the close delay counts from construction, not from
                // when Tag is set or the window is shown.
                InitializeTimer();
                this.DisplayMsgwitInfo = StringLoader.GetString(StringLoader.object_model_WindowTrayActRemViewModel_display_removal_message_with_info);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.s4oELOaenf96ZfVPik, ex);
            }
        }

        private void InitializeTimer()
        {
            try
            {
                if (oCloseTimer != null)
                {
                    oCloseTimer.Tick -= oCloseTimer_Tick;
                    oCloseTimer.Stop();
                }
                oCloseTimer = new System.Windows.Forms.Timer();
                oCloseTimer.Interval = GlobalObjects.TRAY_NAG_CLOSE_TIME;
                oCloseTimer.Tick += oCloseTimer_Tick;
                oCloseTimer.Start();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.s4oELKzGuIsfjgsaKw, ex);
            }
        }
        /// <summary>
        /// Closes the window as scheduled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void oCloseTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Unhooking and stopping first means the close is tried only once; if the window
                // lookup or close then fails, the error is only logged and no later tick retries
                // it.
                oCloseTimer.Tick -= oCloseTimer_Tick;
                oCloseTimer.Stop();
                cWindowsUtils.CloseSpecificWindow(cWindowsUtils.GetCorresponingWindow<WindowTrayActRemViewModel>(this).Name);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.s4oELPRcS2ltQdGFoR, ex);
            }
        }

        /// <summary>
        /// Bind the data as per 'Tag' object model
        /// </summary>
        public void BindData()
        {
            try
            {
                TimeZoneInfo oTimeZoneInfo = TimeZoneInfo.Local;
                // OrderDate is treated as UTC and shifted to the machine's zone, so 12:00 UTC
                // becomes 14:00 on a UTC+2 machine; a value whose Kind is Local makes
                // ConvertTimeFromUtc throw, which is logged and leaves the message unchanged.
                DateTime oLocalTime = TimeZoneInfo.ConvertTimeFromUtc(Tag.OrderDate, oTimeZoneInfo);
                string sTimeString = oLocalTime.ToString(StringLoader.s4oELCilnjMW44h77);

                // The loaded format receives the user name as argument 0 and the local time text
                // as argument 1.
                DisplayMsgwitInfo = string.Format(StringLoader.GetString(StringLoader.s4oELVsprqXHGwyI9c), Tag.Username, sTimeString);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.s4oELDYOk09ZwljFwQ, ex);
            }
        }
    }
}
