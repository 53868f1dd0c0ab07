using System.Drawing;
using System.Runtime.CompilerServices;

namespace BelbeRio.Utility
{
    /// <summary>
    /// Icon helpers of the engine
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The icon Windows shows for the file
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Icon ExtractIcon(string sFileName)
        {
            return Icon.ExtractAssociatedIcon(sFileName);
        }
    }
}
