using BelbeRio.Utility;

namespace BelbeRio.Base
{
    public static partial class GlobalObjects
    {
        public static Serializer SERIALIZE_DATA = new Serializer();
    }
}
