using System;
using BelbeRio.Base;
using Microsoft.Win32;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// Deriving from ProductRegistry empties the product's keys and the licence keys before and
    /// after each test, so every test starts as a fresh install.
    /// </summary>
    public class LicenseManagerTests : ProductRegistry
    {
        [Fact]
        public void FreshInstallReadsAsTrialUnderHashedKeysAndStaysTrial()
        {
            LicenseManager oLic = new LicenseManager();
            // With nothing stored, this read leaves the trial details in the registry; the asserts
            // below check what it wrote.
            oLic.GetActivationDetailsFromReg();

            Assert.Equal(eRegStats.Trial, oLic.regDetails.RegStatus);
            Assert.False(oLic.regDetails.IsRegistered);
            Assert.NotNull(oLic.GetCommonActivationRegValue<byte[]>(GlobalConstants.ACTIVATIONVERIFYREGVALUE, null));
            // The licence key's path is hashed, so the product name must not appear in it.
            Assert.DoesNotContain(GlobalObjects.GetProductName(), oLic.GetCommonActivationRegKey());
            Assert.Equal(0, GlobalObjects.GetCommonRegValue<int>(GlobalConstants.APPCOMMONISREGISTRATIONVALUENAME, -1));

            // A second start must keep the install date that the first read stored.
            LicenseManager oNextStart = new LicenseManager();
            oNextStart.GetActivationDetailsFromReg();
            Assert.Equal(eRegStats.Trial, oNextStart.regDetails.RegStatus);
            Assert.Equal(oLic.regDetails.InstallDate, oNextStart.regDetails.InstallDate);
        }

        [Fact]
        public void RegisteredDetailsReadBackAndExpireWhenTheirDaysRunOut()
        {
            LicenseManager oLic = new LicenseManager();
            Assert.True(oLic.SetActivationDetailsFromReg(new RegDetails
            {
                RegStatus = eRegStats.Registered, InstallDate = DateTime.Now.AddDays(-20),
                RegisterDate = DateTime.Now.AddDays(-10), Validity = 365, ActivationKey = "KEY-1"
            }));
            Assert.Equal(1, GlobalObjects.GetCommonRegValue<int>(GlobalConstants.APPCOMMONISREGISTRATIONVALUENAME, -1));

            LicenseManager oRead = new LicenseManager();
            oRead.GetActivationDetailsFromReg();
            Assert.Equal(eRegStats.Registered, oRead.regDetails.RegStatus);
            Assert.Equal("KEY-1", oRead.regDetails.ActivationKey);
            // Registered ten days ago for 365 days: 365 - 10 = 355 days remain.
            Assert.Equal(355, oRead.regDetails.DaysRemaining);

            // 400 days since registration is past the 365-day validity, so the next read reports
            // expiry and sets the common expired flag.
            oRead.regDetails.RegisterDate = DateTime.Now.AddDays(-400);
            oRead.SetActivationDetailsFromReg(oRead.regDetails);
            LicenseManager oLater = new LicenseManager();
            oLater.GetActivationDetailsFromReg();
            Assert.Equal(eRegStats.SubscriptionExpired, oLater.regDetails.RegStatus);
            Assert.Equal(1, GlobalObjects.GetCommonRegValue<int>(GlobalConstants.APPCOMMONISEXPIRED, -1));
        }

        [Fact]
        public void UnreadableDetailsFallBackToTrial()
        {
            LicenseManager oLic = new LicenseManager();
            // Three bytes cannot be read as activation details, so the read falls back to trial
            // instead of failing.
            oLic.SetCommonActivationRegValue(GlobalConstants.ACTIVATIONVERIFYREGVALUE, new byte[] { 1, 2, 3 }, RegistryValueKind.Binary);
            oLic.GetActivationDetailsFromReg();
            Assert.Equal(eRegStats.Trial, oLic.regDetails.RegStatus);
            Assert.False(oLic.regDetails.IsRegistered);
        }
    }
}
