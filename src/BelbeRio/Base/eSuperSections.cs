/*
 * Top-level sections, with None at 0. Each member's Title and Description attributes carry the
 * same string, for code that reads these attributes.
 */
using System.ComponentModel;

namespace BelbeRio.Base
{
    public enum eSuperSections
    {
        [Title("IDS_CLEAN_PRE")]
        [Description("IDS_CLEAN_PRE")]
        None = 0,
        [Title("IDS_UPDATE_DRIVERS")]
        [Description("IDS_UPDATE_DRIVERS")]
        DriverUpdater = 1,
        [Title("IDS_GAME_COMPONENTS")]
        [Description("IDS_GAME_COMPONENTS")]
        Game_Components = 2,
    }
}
