using System;
using System.Runtime.CompilerServices;

namespace BelbeRio.Base
{
    /// <summary>
    /// Registry keys and value names of the installed drivers (class key and device enum key)
    /// </summary>
    public enum RegistryStore
    {
        [Description(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class")]
        Reg_SYSTEM_CURRENT_CONTROLSET_CLASS_PATH,
        [Description("InfPath")]
        REG_OEM_INF_NAME,
        [Description("HardwareID")]
        REG_HARDWARE_ID,
        [Description("CompatibleIDs")]
        REG_COMP_ID,
        [Description("DriverDate")]
        REG_OEM_SETUP_DATE,
        [Description("DriverVersion")]
        REG_OEM_VERSION,
        [Description(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum")]
        REG_INST_PTH
    }

    /// <summary>
    /// Text held by an enum member's attribute
    /// </summary>
    public static class StringEnum
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetStringValue(Enum eValue)
        {
            return EnumHelper.DescriptionOf(eValue);
        }
    }
}
