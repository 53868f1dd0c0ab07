/*
 * View model for a tray popup that shows a day count and a message built from it, and closes its
 * own window after a set delay. The constructor seeds DayCount from the license manager's
 * registration details and clears the message. SetDaysCount restarts the close timer and then
 * replaces both values, raising the property-change notifications that bindings depend on. When
 * the timer ticks, it unhooks itself, stops, finds the window matched to this instance through
 * cWindowsUtils and closes that window by name. Every step logs its exceptions and swallows them.
 */
#region Using Directives

using System;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using TALREVIK.Model;
using TALREVIK.ViewModel.Utils;
using AppLit = BelbeRio.Base.StringLoader;
using BelbeRio.Base;
#endregion //Using Directives

namespace TALREVIK.ViewModel.TrayNG
{
    public class WindowTrayNotifierDaysViewModel : cBaseNotifierModel
    {
        #region Constructor

        public WindowTrayNotifierDaysViewModel()
        {
            try
            {
                // DaysRemaining is turned into text with ToString. If this throws, the error is
                // only logged and both properties stay null.
                DayCount = GlobalObjects.LicManager.regDetails.DaysRemaining.ToString();
                LicenseExpireText = string.Empty;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierDaysViewModel : WindowTrayNotifierDaysViewModel", ex);
            }
        }

        #endregion

        #region Public Properties

        #region DayCount
        public string DayCount
        {
            get
            {
                return _DayCount;
            }
            set
            {
                _DayCount = value;
                OnPropertyChanged("DayCount");
            }
        }
        #endregion

        #region LicenseExpireText
        public string LicenseExpireText
        {
            get
            {
                return _LicenseExpireText;
            }
            set
            {
                _LicenseExpireText = value;
                OnPropertyChanged("LicenseExpireText");
            }
        }
        #endregion
        #endregion

        #region Private Method

        #region InitializeTimer
        /// <summary>
        /// Unhooks and stops any earlier timer before creating a new one, so repeated SetDaysCount
        /// calls restart the countdown instead of piling up Tick handlers. The Forms Timer Interval
        /// is in milliseconds.
        /// </summary>
        private void InitializeTimer()
        {
            try
            {
                if (oCloseTimer != null)
                {
                    oCloseTimer.Tick -= new EventHandler(oCloseTimer_Tick);
                    oCloseTimer.Stop();
                }

                oCloseTimer = new System.Windows.Forms.Timer();
                oCloseTimer.Interval = GlobalObjects.TRAY_NAG_CLOSE_TIME;
                oCloseTimer.Tick += new EventHandler(oCloseTimer_Tick);
                oCloseTimer.Start();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierDaysViewModel : InitializeTimer", ex);
            }
        }
        #endregion

        #region SetDaysCount
        public void SetDaysCount(string strDayscount)
        {
            try
            {
                // The timer is restarted first, so the popup stays up for a full interval after
                // the new text appears.
                InitializeTimer();
                DayCount = strDayscount;
                // DayCount has already been set, so the formatted message substitutes the new
                // count into {0} of the localized format.
                LicenseExpireText = string.Format(AppLit.GetString("M_LOC_BTA_TRAY_NAG_SUBSCRIPTION_NOT_EXPIRE_TEXT_132644053986879875"),DayCount);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierDaysViewModel : SetDaysCount", ex);
            }
        }
        #endregion

        #region oCloseTimer_Tick
        /// <summary>
        /// Unhooking and stopping before the close makes this handler run at most once per timer.
        /// </summary>
        void oCloseTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                oCloseTimer.Tick -= new EventHandler(oCloseTimer_Tick);
                oCloseTimer.Stop();

                // If the lookup returns null, reading Name throws. The exception is only logged
                // and the window stays open.
                String name = ((FrameworkElement)cWindowsUtils.GetCorresponingWindow<WindowTrayNotifierDaysViewModel>(this)).Name;
                cWindowsUtils.CloseSpecificWindow(name);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierDaysViewModel : oCloseTimer_Tick", ex);
            }
        }
        #endregion

        #endregion

        #region Localization Functions

        /// <summary>
        /// The body is empty, so calling this has no effect.
        /// </summary>
        internal void LoadLanguageStrings()
        {
        }

        #endregion

        #region Private Variables

        private System.Windows.Forms.Timer oCloseTimer;
        private string _DayCount;
        private string _LicenseExpireText;
        #endregion
    }
}
