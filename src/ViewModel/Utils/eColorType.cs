/*
 * Color kinds with Image, Count and Content set to 1, 2 and 4. Level therefore takes 3, Percent
 * follows Content at 5, and the rest run on through HeadingPercent at 9.
 */
namespace TALREVIK.ViewModel.Utils
{
    public enum eColorType
    {
        Image = 1,
        Count = 2,

        Level,

        Content = 4,

        Percent,

        WebRadio,

        Startup,

        CleanPercent,
        HeadingPercent
    }
}
