using BelbeRio.Shield;

namespace BelbeRio.Base
{
    public static partial class GlobalObjects
    {
        /// <summary>Created and started by the main window (real-time event-log monitor).</summary>
        public static cShields oShields;
    }
}
