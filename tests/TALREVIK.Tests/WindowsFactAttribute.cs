using System;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>A test of code that calls Windows itself (kernel32 profile API, ...): skipped elsewhere.</summary>
    public sealed class WindowsFactAttribute : FactAttribute
    {
        public WindowsFactAttribute()
        {
            // A non-null Skip reports the test as skipped, not failed.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                Skip = "needs Windows (kernel32)";
        }
    }
}
