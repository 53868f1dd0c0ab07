using BelbeRio.Utility;

namespace BelbeRio.Base
{
    public static partial class GlobalObjects
    {
        public static cHelper oHelper = new cHelper();
    }
}
