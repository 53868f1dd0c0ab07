/*
 * Ways to show a notification: BottomToTop, RightToLeft or ConterScreen.
 */
namespace BelbeRio.Upgrader
{
    public enum eNotifyDisplayStyle
    {
        BottomToTop = 0,
        RightToLeft = 1,
        ConterScreen = 2
    }
}
