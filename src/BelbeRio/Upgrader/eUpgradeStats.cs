/*
 * Outcomes of an update check. None is 0 and the rest count up from 1 in order.
 */
namespace BelbeRio.Upgrader
{
    public enum eUpgradeStats
    {
        None = 0,
        AppAvailable,
        OfferNotificationAvailable,
        DBAvailable,
        UptoDate,
        ConnectionError,
        UnknownError,
        ErrorOccured
    }
}
