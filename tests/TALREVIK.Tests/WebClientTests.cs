using BelbeRio.Base;
using BelbeRio.Settings;
using BelbeRio.Utility;
using TALREVIK.DUEngine.UIClasses;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// Tests in one collection run one after another, which matters here because both tests change
    /// static URLs and shared registry values.
    /// </summary>
    [Collection("StandIn")]
    public class WebClientTests
    {
        /// <summary>
        /// Loopback port with nothing expected to listen, so requests fail without real network
        /// access.
        /// </summary>
        private const string DeadUrl = "http://127.0.0.1:8766/";

        [Fact]
        public void ActivationWithoutServerIsNoInternetAndUnknownResult()
        {
            var oManager = new ServiceManager();
            ServiceManager.ServiceUrl = DeadUrl;
            try
            {
                cRetModel oRet;
                Assert.Equal(CEnumServ.eRetVal.NoInternet, oManager.InstallKey(ePro.WELRIVEL, "AAAA-BBBB-CCCC-DDDD", 1, out oRet));
                Assert.Equal((int)CEnumServ.eRetVal.FailedUnknown, oRet.RetCode);
            }
            finally
            {
                // Runs even when an assertion throws.
                new ServiceManager();
            }
        }

        [Fact]
        public void PlanPriceForCountryThenCachedThenBuiltInFallback()
        {
            var oService = new cPlanService();
            // Removing the cached plan makes the first call depend on the service alone.
            TestRegistry.DeleteCommonValue("PlanInfo");
            try
            {
                PlanInfo oPlan = oService.GetPlanPrice(143, "GB");
                Assert.Equal("GB", oPlan.ccode);
                Assert.Equal(34.95m, oPlan.plan[0].tprice);
                Assert.Equal(cEnumsAll.eAppModelType.TRIAL, GlobalObjects.AppModelType);

                // With the GB answer cached, an unreachable service must return the cache
                // unchanged, even for FR.
                cPlanService.ServiceUrl = DeadUrl + "plans";
                oPlan = oService.GetPlanPrice(143, "FR");
                Assert.Equal("GB", oPlan.ccode);

                // With neither service nor cache, only the built-in fallback remains: usd, no
                // plans, still TRIAL.
                TestRegistry.DeleteCommonValue("PlanInfo");
                oPlan = oService.GetPlanPrice(143, "FR");
                Assert.Equal("usd", oPlan.currency);
                Assert.Empty(oPlan.plan);
                Assert.Equal(cEnumsAll.eAppModelType.TRIAL, GlobalObjects.AppModelType);
            }
            finally
            {
                TestRegistry.DeleteCommonValue("PlanInfo");
                new cPlanService();
            }
        }
    }
}
