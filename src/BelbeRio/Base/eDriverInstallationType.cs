/*
 * Two driver installation modes, PartialInstall at 0 and InstallAll at 1. Each has Title and
 * Description strings.
 */
using System.ComponentModel;

namespace BelbeRio.Base
{
    public enum eDriverInstallationType
    {
        [Title("IDS_CLEAN_PRE")]
        [Description("IDS_CLEAN_PRE")]
        PartialInstall = 0,
        [Title("IDS_UPDATE_DRIVERS")]
        [Description("IDS_UPDATE_DRIVERS")]
        InstallAll = 1,
    }
}
