/*
 * Watches the local Windows Application event log. For each new entry, it looks through the
 * entry's replacement strings for paths to existing .exe files and builds a
 * cApplicationEventLogDetail from those files' version info. It raises ApplicationEventFound once,
 * unless the detail matches this application. StartEventViewerMonitor always stops any earlier
 * subscription before attaching to EntryWritten. StopEventViewerMonitor reverses those steps. The
 * handler runs inside a read lock, and errors are logged and swallowed.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Security.Principal;
using System.Threading;
using BelbeRio.Base;
using BelbeRio.Utility;
using BelbeRio.Shields;

namespace BelbeRio.Shields
{
    public class cEventViewerMonitor
    {
        public event delApplicationEventFound ApplicationEventFound;
       
        /// <summary>
        /// Only read locks are taken in this class, so concurrent EntryWritten callbacks do not
        /// block one another.
        /// </summary>
        private ReaderWriterLockSlim oReaderWriterLockSlim = null;
        /// <summary>
        /// Null whenever the monitor is stopped.
        /// </summary>
        private EventLog oEventLog = null;

        public cEventViewerMonitor()
        {
            try
            {
                oReaderWriterLockSlim = new ReaderWriterLockSlim();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in cApplicationEventViewerMonitor.cApplicationEventViewerMonitor", ex);
            }
        }

        internal void StartEventViewerMonitor()
        {
            try
            {
                // Detaches any previous EventLog first, so a restart does not leave an old
                // instance raising a second callback per entry.
                StopEventViewerMonitor();

                oEventLog = new EventLog("Application");
                oEventLog.EntryWritten += oEventLog_EntryWritten;
                // EntryWritten fires only after EnableRaisingEvents is set to true.
                oEventLog.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in cEventViewerMonitor.StartEventViewerMonitor", ex);
            }
        }

        internal void StopEventViewerMonitor()
        {
            try
            {
                if (null != oEventLog)
                {
                    // Raising is turned off before the handler is detached and the reference is
                    // dropped.
                    oEventLog.EnableRaisingEvents = false;
                    oEventLog.EntryWritten -= oEventLog_EntryWritten;
                    oEventLog = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in cEventViewerMonitor.StartEventViewerMonitor", ex);
            }
        }

        private void oEventLog_EntryWritten(object sender, EntryWrittenEventArgs e)
        {
            // Event Log detail
            cApplicationEventLogDetail apEventDetail = null;

            try
            {
                if (null == sender)
                {
                    return;
                }

                bool isMatchFound = false;

                try
                {
                    oReaderWriterLockSlim.EnterReadLock();

                    // entry passed in the event
                    EventLogEntry oEventLogEntry = e.Entry;

                    // One detail object serves the whole loop, so a later matching path overwrites
                    // fields set by an earlier one.
                    apEventDetail = new cApplicationEventLogDetail();

                    foreach (string sReplacementString in oEventLogEntry.ReplacementStrings)
                    {
                        // Skips strings that are not an existing file or do not end in ".exe",
                        // ignoring case; "C:\App\Tool.EXE" passes if the file exists.
                        if (true != cFileSystemHelper.FileExistsManaged(sReplacementString) || sReplacementString.ToLower().EndsWith(".exe") == false)
                            continue;

                        FileVersionInfo oFileVersionInfo = null;
                        try
                        {
                            apEventDetail.sAppExePath = sReplacementString;

                            oFileVersionInfo = FileVersionInfo.GetVersionInfo(sReplacementString);

                            // Name choice: a description containing "crash", or one containing the
                            // product name, yields ProductName; otherwise the description is used.
                            // For example, description "Photo Editor App" with product "Photo
                            // Editor" gives "Photo Editor", while "Viewer" with product "Suite"
                            // gives "Viewer".
                            if (oFileVersionInfo.FileDescription.ToLower().Contains("crash") == true)
                            {
                                apEventDetail.sAppName = oFileVersionInfo.ProductName;
                            }
                            else if (oFileVersionInfo.FileDescription.ToLower().Contains(oFileVersionInfo.ProductName.ToLower()) == true)
                            {
                                apEventDetail.sAppName = oFileVersionInfo.ProductName;
                            }
                            else
                            {
                                apEventDetail.sAppName = oFileVersionInfo.FileDescription;                                
                            }
                            apEventDetail.sProviderName = oFileVersionInfo.CompanyName;
                            // The cast keeps only the low 16 bits; an InstanceId of 1073741826
                            // becomes 2.
                            ushort uEventId = (ushort)e.Entry.InstanceId;
                            apEventDetail.sEventID = Convert.ToString(uEventId);
                            apEventDetail.sIconBase64 = cIconExtractor.GetBase64StringforIcon(sReplacementString);
                            // Set only after every field for this path has been filled without an
                            // exception.
                            isMatchFound = true;
                        }
                        catch (Exception ex)
                        {
                            // A failure on one path is logged, and the loop moves on to the next
                            // string.
                            GlobalObjects.AppLogger.LogException("Eror in cApplicationEventviewerMonitor.OnInstanceCreated: path=" + sReplacementString, ex);
                            continue;
                        }
                        finally
                        {
                            oFileVersionInfo = null;
                        }
                    }

                    // Invoke event to returns error result
                    if ((true == isMatchFound))
                    {
                        // Entries that point at this application itself are not reported.
                        if ((null != ApplicationEventFound) && (IsThisApplication(apEventDetail) != true))
                        {
                            ApplicationEventFound(apEventDetail);
                        }
                    }
                }
                finally
                {
                    // Releases the read lock taken above on every path out of the inner try.
                    oReaderWriterLockSlim.ExitReadLock();
                }
            }
            catch (Exception ez)
            {
                GlobalObjects.AppLogger.LogException("Error in cApplicationEventViewerMonitor.OnInstanceCreated", ez);
            }
            finally
            {
                apEventDetail = null;
            }
        }

        /// <summary>
        /// Returns true when the trimmed, lower-cased app name equals the product description, or
        /// when the exe path equals this executable's path, ignoring case and surrounding spaces.
        /// Any exception, such as a null field, is logged and gives false, so the entry is still
        /// reported.
        /// </summary>
        private bool IsThisApplication(cApplicationEventLogDetail oApplicationEventLogDetail)
        {
            bool bIsThisApplication = false;
            try
            {
                if (oApplicationEventLogDetail.sAppName.Trim().ToLower() == GlobalObjects.GetProductNameDesc().ToLower())
                {
                    bIsThisApplication = true;
                }
                else if (GlobalObjects.GetExecutablePath().Trim().ToLower().Equals(oApplicationEventLogDetail.sAppExePath.Trim().ToLower()))
                {
                    bIsThisApplication = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error occurred in cApplicationEventViewerMonitor.IsThisApplication", ex);
            }
            return bIsThisApplication;
        }

        /// <summary>
        /// Delegate and event -  to send App Event Log detail
        /// </summary>
        /// <param name="oApplicationEventLogDetail"></param>

        public delegate void delApplicationEventFound(cApplicationEventLogDetail oApplicationEventLogDetail);
    }
}
