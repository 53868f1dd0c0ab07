using BelbeRio.Utility;

namespace BelbeRio.Base
{
    public static partial class GlobalObjects
    {
        /// <summary>Filled from cHardwareManager.GetAllSystemDetails() by the UI when first needed.</summary>
        public static cHardwareDetails oHardwareDetails;
    }
}
