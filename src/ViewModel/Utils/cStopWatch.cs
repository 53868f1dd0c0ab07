/*
 * Shows elapsed time on a one-second Windows Forms timer, passing ShowTimer the running total and
 * the time since the last start. StartStopWatch toggles between running and stopped, and each
 * start first zeroes the stored spans, so counting begins again from zero.
 */
using System;
using System.Windows.Forms;

namespace TALREVIK.ViewModel.Utils
{
    class cStopWatch
    {
        public delegate void detShowTimer(string sTotalTime, string sCurrentTime);
        public event detShowTimer ShowTimer;

        DateTime dtStartTime;
        TimeSpan oTimeSpanCurrent;
        TimeSpan oTimeSpanTotal;
        Timer oTimer;
        public cStopWatch()
        {
            dtStartTime = DateTime.MinValue;
            oTimeSpanCurrent = TimeSpan.Zero;
            oTimeSpanTotal = TimeSpan.Zero;
            oTimer = new Timer();
            oTimer.Interval = 1000;
            oTimer.Tick += new EventHandler(oTimer_Tick);
        }

        void oTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Elapsed time is cut to whole hours, minutes and seconds, dropping days and
                // fractions, e.g. 90.7 seconds becomes 00:01:30.
                TimeSpan oTimeNow = DateTime.Now - dtStartTime;
                oTimeNow = new TimeSpan(oTimeNow.Hours, oTimeNow.Minutes, oTimeNow.Seconds);
                // oTimeSpanTotal is copied at start from oTimeSpanCurrent, which ResetStopWatch
                // has just zeroed, so both reported strings are equal.
                oTimeSpanCurrent = oTimeNow + oTimeSpanTotal;
                if (ShowTimer != null)
                {
                    ShowTimer(oTimeSpanCurrent.ToString(), oTimeNow.ToString());
                }
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(SharedResource.Resource.MSG_APPLICATION_ERROR_OCCUR, ex);
            }
        }
        bool bIsTimeRunning = false;
        internal void StartStopWatch()
        {
            try
            {
                // The reset runs only when the watch is stopped; a call while it is running takes
                // the stop branch and keeps the last reported spans until the next start clears
                // them.
                if (!bIsTimeRunning) this.ResetStopWatch();
                if (!bIsTimeRunning)
                {
                    dtStartTime = System.DateTime.Now;
                    oTimeSpanTotal = oTimeSpanCurrent;
                    oTimer.Start();
                    bIsTimeRunning = true;
                }
                else
                {
                    oTimer.Stop();
                    bIsTimeRunning = false;
                }
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(SharedResource.Resource.MSG_APPLICATION_ERROR_OCCUR, ex);
            }
        }
        void ResetStopWatch()
        {
            try
            {
                oTimer.Stop();
                bIsTimeRunning = false;
                oTimeSpanTotal = TimeSpan.Zero;
                oTimeSpanCurrent = TimeSpan.Zero;
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(SharedResource.Resource.MSG_APPLICATION_ERROR_COUNTDOWN, ex);
            }
        }
        
    }
}
