/*
 * Color kinds starting at 1, so Count, Level and Percent are 2, 3 and 4.
 */
namespace TALREVIK.ViewModel.UC
{
    public enum eColorType
    {

        Image = 1,
        Count,

        Level,

        Percent,

    }
}
