using System;

namespace TALREVIK.ViewModel.Utils
{
    /// <summary>
    /// Flag test on an enum value (the schedule's days of the week)
    /// </summary>
    public static class cEnumFlagExtensions
    {
        public static bool IsFlagSet<T>(this T oValue, T oFlag) where T : struct, Enum
        {
            long nValue = Convert.ToInt64(oValue);
            long nFlag = Convert.ToInt64(oFlag);
            return (nValue & nFlag) == nFlag;
        }
    }
}
