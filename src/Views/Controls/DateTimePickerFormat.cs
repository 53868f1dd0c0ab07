/*
 * Display formats for the date time picker, with Custom last.
 */
namespace TALREVIK.Views.Controls
{
    public enum DateTimePickerFormat
    {
        Long,
        Short,
        Time,
        Custom
    }

}
