/*
 * Two search box modes: Instant and Regular, as 0 and 1.
 */
namespace TALREVIK.View.Controls
{
    public enum SearchTextBoxMode
    {
        Instant,
        Regular
    }
}
