/*
 * Result of a service call, starting at 1, so a default 0 matches no member.
 */
namespace BelbeRio.Utility
{
    public enum ServiceReturnCode
    {
        Success = 1,
        Error = 2,
        NoInternet = 3
    }
}
