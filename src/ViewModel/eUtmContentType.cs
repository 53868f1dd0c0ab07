/*
 * Has only Unknown at 0, the default for any field of this type.
 */
namespace TALREVIK.ViewModel
{
    public enum eUtmContentType
    {
        Unknown = 0
    }
}
