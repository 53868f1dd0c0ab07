using BelbeRio.Settings;

namespace BelbeRio.Base
{
    public static partial class GlobalObjects
    {
        public static GeneralSettings GENERAL_SETTINGS = new GeneralSettings();
    }
}
