/*
 * Two enums whose members each carry a Title attribute and a System.ComponentModel Description
 * attribute, which code reading attributes can look up per member. Both number their members the
 * same way, 0 for None, then 1 and 2.
 */
using System.ComponentModel;

namespace BelbeRio.Base
{
    public enum eBaseSections
    {
        [Title("")]
        [Description("")]
        None = 0,
        [Title("IDS_UPDATE_DRIVERS")]
        [Description("IDS_UPDATE_DRIVERS")]
        Device_Driver_Updater = 1,
        [Title("IDS_GAME_COMPONENTS")]
        [Description("IDS_GAME_COMPONENTS")]
        Game_Components = 2,
    }

    public enum eSubTypes
    {
        [Title("IDS_SUBCAT_CONTROL")]
        [Description("")]
        None = 0,
        [Title("IDS_UPDATE_DRIVERS")]
        [Description("$")]
        Driver_Updater = 1,
        [Title("IDS_UPDATE_DRIVERS")]
        [Description("$")]
        Game_Components = 2,
    }
}
