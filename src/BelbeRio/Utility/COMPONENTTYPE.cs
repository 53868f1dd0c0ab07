/*
 * Component kinds, with NONE as 0, the default value of the type.
 */
namespace BelbeRio.Utility
{
    public enum COMPONENTTYPE
    {
        NONE,
        VS_REDISTR,
        MSOFFICE
    }
}
