/*
 * Uses a named system mutex, built from ApplicationRes.AppMutexId, to tell whether another copy of
 * the application is running. StartInstance creates and owns the mutex and Stop releases it.
 * ShowFirstInstance checks for an existing owner; if one is found, it stores the startup arguments
 * in the user registry and posts a window message so the running copy can react.
 */
using BelbeRio.Base;
using Interop;
using Microsoft.Win32;
using System;
using System.Threading;

namespace BelbeRio.Utility
{
    public static class OneInstanceController
    {
        static string sMutexGuid;
        static Mutex InstanceMutex;

        static OneInstanceController()
        {
            sMutexGuid = string.Format(Interop.ApplicationRes.AppMutexId);
            InstanceMutex = null;
        }

        /// <summary>
        /// createdNew is false when the named mutex already exists, so the result is true when
        /// another process holds it; the handle is closed straight away. If creation throws, start
        /// stays false and the method reports an instance as running.
        /// </summary>
        public static bool isAppInstanceRunning()
        {
            bool start = false;
            try
            {
                string mutexGUID = sMutexGuid;
                InstanceMutex = new Mutex(false, mutexGUID, out start);
                InstanceMutex.Close();
            }
            catch (Exception wex)
            {
                GlobalObjects.AppLogger.LogException("isAppInstanceRunning", wex);
                System.Windows.Forms.MessageBox.Show(wex.ToString());
            }
           
            return !start;
        }
        public static bool StartInstance()
        {
            bool start = false;
            string mutexGUID = sMutexGuid;
            // Requesting initial ownership keeps the mutex held until Stop releases it, so
            // isAppInstanceRunning calls from other processes see it meanwhile.
            InstanceMutex = new Mutex(true, mutexGUID, out start);
            return start;
        }

        public static void ShowFirstInstance(string args)
        {
            try
            {
                if (isAppInstanceRunning())
                {
                    GlobalObjects.SetUserRegValue(CommonProductRegKeys.CommonAppStartupArgs, args, RegistryValueKind.String);
                    // Handle 0xffff is the Win32 broadcast handle, so every top-level window
                    // receives the message. The arguments are written to the registry before the
                    // message is posted.
                    NativeWin32Calls.PostMessage((IntPtr)0xffff, NativeWin32Calls.WM_MAININSTANCESHOW, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (Exception wex)
            {
                GlobalObjects.AppLogger.LogException("ShowFirstInstance", wex);
            }
        }

        public static void Stop()
        {
            InstanceMutex.ReleaseMutex();
        }
    }
}
