using System.Resources;

namespace BelbeRio.Base
{
    /// <summary>
    /// The UI's resource manager: the messages of SharedResource/Resource.resx
    /// </summary>
    public static class ResMgrFileNames
    {
        /// <summary>
        /// The generated resource class's manager is shared, so all UI lookups use one instance.
        /// </summary>
        public static readonly ResourceManager UIResMgr = TALREVIK.SharedResource.Resource.ResourceManager;
    }
}
