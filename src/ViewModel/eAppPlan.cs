/*
 * Purchase plans, with None at 0 and Free last at 5.
 */
namespace TALREVIK.ViewModel
{
    public enum AppPurchasePlan
    {
        None,
        Premium,
        Standard,
        Basic,
        PremiumPlus,
        Free
    }
}
