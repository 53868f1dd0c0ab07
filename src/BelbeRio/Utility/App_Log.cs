using BelbeRio.Base;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace BelbeRio.Utility
{
    /// <summary>
    /// Appends lines to a log file and echoes every written line to Trace.
    /// </summary>
    public class App_Log
    {
        public bool bVerboseLogging;

        private string sLogFilePath;

        private string sLogDir;

        private bool bLogStackTrace;

        public App_Log()
        {
            this.bVerboseLogging = true;
            this.sLogFilePath = string.Empty;
            this.sLogDir = string.Empty;

            try
            {
                // If the lookup throws, sLogFilePath stays empty until SetLogPath sets it.
                sLogFilePath = GlobalObjects.GetErrorLogPath();
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("App_Log : App_Log Constructor1 Exception ", e);
            }
        }

        /// <summary>
        /// Takes the message too and save it on the log file.
        /// </summary>
        /// <param name="msg"> exception message </param>
        /// <param name="FileName"> file path </param>
        /// <param name="Append"> true to append data to the file; false to overwrite the file.</param>
        public void WriteToFile(string msg, string FileName = "", bool Append = true)
        {
            try
            {
                // Only an empty string selects the current log path; null is not replaced.
                if (FileName == "")
                    FileName = sLogFilePath;

                // An empty file is created first when none exists, then opened for writing.
                if (!File.Exists(FileName))
                    new FileStream(FileName, FileMode.CreateNew, FileAccess.Write).Close();

                // Encoding.Unicode writes UTF-16, so anything reading this file must use the same
                // encoding.
                var writer = new StreamWriter(FileName, Append, Encoding.Unicode);
                writer.WriteLine(msg);
                writer.Close();
                writer.Dispose();
                Trace.WriteLine(msg);

            }
            catch (Exception)
            {
                // Any failure while writing is swallowed, so a logging failure never reaches the
                // caller.
                ;
            }
        }

        public void SetLogPath(string strlogPath)
        {
            this.sLogFilePath = strlogPath;
        }

        /// <summary>
        /// Logs the verbose.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        public void WriteLogVerbose(string format, params object[] args)
        {
            try
            {
                if (bVerboseLogging)
                {
                    // Each line starts with the time as dd-MM-yyyy HH:mm:ss.fff followed by " - ".
                    // A format whose placeholders do not match args throws, and the exception is
                    // logged instead.
                    WriteToFile(string.Format("{0} - {1}", DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss.fff"), string.Format(format, args)));
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("APP_LOG::WriteLogVerbose", e);
            }
        }

        /// <summary>
        /// Builds one line per frame, including file and line info from StackTrace(true), and
        /// strips runs of three spaces.
        /// </summary>
        private static string GetStackTrace()
        {
            var sb = new StringBuilder();
            var st = new StackTrace(true);
            for (var i = 0; i < st.FrameCount; i++)
            {
                var sf = st.GetFrame(i);
                sb.AppendLine(sf.ToString().Replace("   ", ""));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Logs an exception under a numbered message id (eLogMsg).
        /// </summary>
        public void LogException(int nMsgId, Exception ex)
        {
            // An id that has no named eLogMsg member is written as its number.
            LogException(((eLogMsg)nMsgId).ToString(), ex);
        }

        /// <summary>
        /// Logs an exception under the name of the method that threw it.
        /// </summary>
        public void LogException(Exception ex)
        {
            // Falls back to "Exception" when ex or its TargetSite is null.
            LogException(ex != null && ex.TargetSite != null ? ex.TargetSite.DeclaringType + "." + ex.TargetSite.Name : "Exception", ex);
        }

        public void LogException(string message, Exception ex)
        {

            try
            {
                // With a null ex, ex.ToString() throws and the entry is dropped by the catch
                // below.
                var msg = string.Format("Error:{0}===>Exception messge: {1}===>Datetime: {2}", message, ex.ToString(), DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss.fff"));
                WriteToFile(msg);
            }
            catch (Exception)
            {
            }
        }
    }
}
