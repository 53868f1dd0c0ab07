using Microsoft.Win32;

namespace BelbeRio.Utility
{
    /// <summary>
    /// Opens a registry hive in a chosen view (32-bit, 64-bit or the process's own).
    /// </summary>
    public static class RegistryExtensions
    {
        public enum RegistryHiveType
        {
            X86,
            Default,
            Bit32,
            Bit64
        }

        public static RegistryKey OpenBaseKey(RegistryHive eHive, RegistryHiveType eType)
        {
            RegistryView eView = RegistryView.Default;
            switch (eType)
            {
                case RegistryHiveType.X86:
                case RegistryHiveType.Bit32:
                    eView = RegistryView.Registry32;
                    break;
                case RegistryHiveType.Bit64:
                    eView = RegistryView.Registry64;
                    break;
            }
            return RegistryKey.OpenBaseKey(eHive, eView);
        }
    }
}
