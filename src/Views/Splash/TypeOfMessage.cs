/*
 * Kind of splash message: success, warning or error.
 */
namespace TALREVIK.Views.Splash
{
    public enum TypeOfMessage
    {
        Success,
        Warning,
        Error,
    }
}
