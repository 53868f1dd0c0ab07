using BelbeRio.Base;
using TALREVIK.ViewModel;
using Xunit;

namespace TALREVIK.Tests
{
    public class BuyUrlTests
    {
        [Fact]
        public void BuyNowUrlComesFromTheSiteSettingWithDiscountAndPlan()
        {
            // The plan goes in as the enum's number in text, so PremiumPlus shows up as plan=4.
            string url = GlobalObjects.BuildUrl(GlobalObjects.GetURLBuyNow(), true, (int)eDiscount.Dis_20, "", "", false, ((int)AppPurchasePlan.PremiumPlus).ToString());

            Assert.StartsWith("http://127.0.0.1:8765/buynow.aspx?", url);
            Assert.Contains("&disc=20", url);
            Assert.Contains("&plan=4", url);
        }

        [Fact]
        public void SupportAndUndiscountedBuyUrlsCarryNoDiscount()
        {
            // The second argument decides whether a discount is added: with false, Dis_20 is
            // dropped, and Unknown adds nothing even with true.
            string support = GlobalObjects.BuildUrl(GlobalObjects.GetURLSupport(), false, (int)eDiscount.Dis_20, "", "", false, "");
            string buy = GlobalObjects.BuildUrl(GlobalObjects.GetURLBuyNow(), true, (int)eDiscount.Unknown, "", "", false, "");

            Assert.StartsWith("http://127.0.0.1:8765/support.aspx?", support);
            Assert.DoesNotContain("disc=", support);
            Assert.DoesNotContain("disc=", buy);
        }
    }
}
