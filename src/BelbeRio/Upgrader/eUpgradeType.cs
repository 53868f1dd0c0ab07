/*
 * Kinds of available update or offer, from None at 0 up to AppOfferUpdate at 7.
 */
namespace BelbeRio.Upgrader
{
    public enum eUpgradeType
    {
        None=0,
        ApplicationUpdate,
        AppMandatoryUpdate,
        AppOpenInUrl,
        DataBaseUpdate,
        OfferNotification,
        Phone,
        AppOfferUpdate
    }
}
