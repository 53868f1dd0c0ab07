/*
 * Visual theme names the calendar can be set to, ten in all, starting at OfficeBlack at 0.
 */
namespace TALREVIK.Views.Controls.Calendar
{
    public enum Themes
    {
        OfficeBlack,
        OfficeBlue,
        OfficeSilver,
        AeroNormal,
        Classic,
        LunaHomestead,
        LunaNormal,
        LunaMetallic,
        Royale,
        Zune
    }
}
