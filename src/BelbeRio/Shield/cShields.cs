/*
 * Runs the real-time Application event log monitor and passes what it finds to subscribers.
 * StartMonitoring proceeds only when the registration status is Trial, and not on a virtual
 * machine when SkipNotifierIfVM is set. It replaces any existing cEventViewerMonitor with a new
 * one and subscribes to its ApplicationEventFound. Each found event is re-raised as
 * RealTimeMonitorItemFound tagged ApplicationEventLog, unless the app is busy. StopMonitoring
 * unsubscribes, stops and releases the monitor. Errors are logged, not thrown.
 */
using System;
using BelbeRio.Base;
using BelbeRio.Utility;
using BelbeRio.Shields;

namespace BelbeRio.Shield
{
    public class cShields
    {
        /// <summary>
        /// Handlers get eRealtimeMonitorType.ApplicationEventLog and a cApplicationEventLogDetail
        /// passed as object.
        /// </summary>
        public event delMonitorItemFound RealTimeMonitorItemFound;

        /// <summary>
        /// At most one monitor is held at a time; null means monitoring is off.
        /// </summary>
        private cEventViewerMonitor oEventViewerMonitor = null;

        public cShields()
        {
            /* do nothing*/
        }

        internal void StartMonitoring()
        {
            try
            {
                // Every registration status other than Trial returns here without starting
                // anything.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Trial)
                {
                    // Within Trial, a virtual machine with the skip flag set also returns before a
                    // monitor is created.
                    if (GlobalObjects.SkipNotifierIfVM == true && GlobalObjects.oHardwareDetails.IsVirtualMachine == true)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }

                // Application Event Log
                if(null != oEventViewerMonitor) {
                    oEventViewerMonitor.ApplicationEventFound -= oEventViewerMonitor_ApplicationEventFound;
                    oEventViewerMonitor.StopEventViewerMonitor();
                    oEventViewerMonitor = null;
                }

                oEventViewerMonitor = new cEventViewerMonitor();
                oEventViewerMonitor.ApplicationEventFound += oEventViewerMonitor_ApplicationEventFound;
                oEventViewerMonitor.StartEventViewerMonitor();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in cShields.StartMonitoring", ex);
            }
        }

        private void oEventViewerMonitor_ApplicationEventFound(cApplicationEventLogDetail oApplicationEventLogDetail)
        {
            try
            {
                // Events that arrive while the app is busy are dropped, not queued.
                if (GlobalObjects.IsAppBusy())
                {
                    return;
                }

                if (null != RealTimeMonitorItemFound)
                {
                    RealTimeMonitorItemFound(cEnumsAll.eRealtimeMonitorType.ApplicationEventLog, oApplicationEventLogDetail);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in cShields.oEventViewerMonitor_ApplicationEventFound", ex);
            }
        }

        internal void StopMonitoring()
        {
            try
            {
                // A second call does nothing, because the field is already null.
                if (null != oEventViewerMonitor)
                {
                    oEventViewerMonitor.ApplicationEventFound -= oEventViewerMonitor_ApplicationEventFound;
                    oEventViewerMonitor.StopEventViewerMonitor();
                    oEventViewerMonitor = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error occurred in cShield.StopMonitoring", ex);
            }
        }

        /// <summary>
        /// Despite the name, this is a case-insensitive prefix test: "C:\Tools\a.exe" against
        /// "c:\tools" gives true. A null or empty value on either side gives false, and errors are
        /// logged and give false.
        /// </summary>
        private bool IsContainsString(string sInput, string sStringToValidate)
        {
            bool bValidated = false;
            try
            {
                if (string.IsNullOrEmpty(sInput) == true || string.IsNullOrEmpty(sStringToValidate) == true)
                {
                    return bValidated;
                }
                if (sInput.ToLower().StartsWith(sStringToValidate.ToLower()) == true)
                {
                    bValidated = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error occurred in cShield.IsContainsString", ex);
            }
            return bValidated;
        }

        /// <summary>
        /// Delegate & event for returning items found by the real-time monitors
        /// </summary>
        /// <param name="oRealtimeMonitorType"></param>
        /// <param name="oResult"></param>
        public delegate void delMonitorItemFound(cEnumsAll.eRealtimeMonitorType oRealtimeMonitorType, object oResult);
    }
}
