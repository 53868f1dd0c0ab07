/*
 * Purposes of a URL, numbered from 1, so 0 matches no member.
 */
namespace BelbeRio.Upgrader
{
    public enum eUrlType
    {
        Upgrade=1,
        BuyNow=2,
        Tracking=3
    }
}
