/*
 * Results a notifier dialog can return, with Unknown at 0 and BuyNowWithDiscount last at 11.
 */
namespace TALREVIK.ViewModel
{
    public enum eNotifierDlgResult
    {
        Unknown = 0,
        BuyNow,
        AlreadyPurchased,
        Close,
        Cancel,
        Continue,
        Retry,
        ShieldAllow,
        ShieldBlock,
        Install,
        DontInstall,
        BuyNowWithDiscount
    }
}
