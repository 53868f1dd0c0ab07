/*
 * Calendar views by span: month, year or decade.
 */
namespace TALREVIK.Views.Controls.Calendar
{
    public enum DisplayType
    {
        Month,
        Year,
        Decade
    }
}
