/*
 * Counts down from 59 minutes 59 seconds in one-second steps on a Windows Forms timer, reporting
 * each remaining time through ShowTimer and raising CloseThis when it reaches zero. StartStopWatch
 * and ResetStopWatch both put the countdown back to its starting value before the timer is started
 * or left stopped.
 */
using System;
using System.Windows.Forms;

namespace TALREVIK.ViewModel.Utils
{
    public class cCountdownTimer
    {
        public delegate void delShowTimer(string sCountdownTime);
        public event delShowTimer ShowTimer;

        public delegate void delCloseThis();
        public event delCloseThis CloseThis;

        TimeSpan tsStart;
        Timer oTimer;
        public cCountdownTimer()
        {
            tsStart = new TimeSpan(0, 0, 59, 59);
            oTimer = new Timer();
            oTimer.Interval = 1000;
            oTimer.Tick += new EventHandler(oTimer_Tick);
        }

        void oTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Each tick takes exactly one second off, however late it fires; after 3598 ticks
                // ShowTimer has shown 00:00:01, and the 3599th tick lands on zero and takes the
                // closing branch.
                tsStart = TimeSpan.FromMilliseconds(tsStart.TotalMilliseconds - 1000);
                if (tsStart.TotalMilliseconds > 0)
                {
                    if (ShowTimer != null)
                    {
                        ShowTimer(tsStart.ToString());
                    }
                }
                else
                {
                    // Because the handler is detached before the timer stops, this timer raises no
                    // further countdown ticks on this instance.
                    oTimer.Tick -= new EventHandler(oTimer_Tick);
                    oTimer.Stop();
                    if (CloseThis != null)
                    {
                        CloseThis();
                    }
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
                // ResetStopWatch clears bIsTimeRunning first, so the start branch is always taken
                // and every call restarts from 59:59.
                this.ResetStopWatch();
                if (!bIsTimeRunning)
                {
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
        internal void ResetStopWatch()
        {
            try
            {
                oTimer.Stop();
                bIsTimeRunning = false;
                tsStart = new TimeSpan(0, 0, 59, 59);
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(SharedResource.Resource.MSG_APPLICATION_ERROR_COUNTDOWN, ex);
            }
        }

    }
}
