namespace BelbeRio.Utility
{
    /// <summary>
    /// The registry roots by name. Key lookups (KeyExists, GetRootKeyFromString) stand in cHelper.
    /// </summary>
    public class cRegMainLight
    {
        public enum ROOT_KEY
        {
            HKEY_LOCAL_MACHINE,
            HKEY_USERS,
            HKEY_CLASSESROOT,
            HKEY_CURRENT,
            HKEY_CURRENT_CONFIG,
            HKEY_DYN_DATA,
            HKEY_PERFORMANCE_DATA
        }
    }
}
