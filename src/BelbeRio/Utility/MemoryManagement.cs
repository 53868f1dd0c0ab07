/*
 * Forces a full garbage collection and finalizer run; FlushMemory then also asks Windows NT to
 * trim the process working set.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace BelbeRio.Utility
{
public class MemoryManagement
	{
		[DllImport("kernel32.dll")]
        private static extern int SetProcessWorkingSetSize(IntPtr process,
            int minimumWorkingSetSize, int maximumWorkingSetSize);

		public static void FlushMemory()
		{
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				// Passing -1 for both sizes asks the system to remove as many pages as possible
				// from the working set.
				SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
			}
		}
        public static void Flush()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

	}
}
