using System;
using BelbeRio.Base;
using TALREVIK.DUEngine.UIClasses;
using TALREVIK.UIClasses;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>The activation page's worker (ActivateNowViewModel.bgActivation_DoWork, WPF) hands the typed key to
    /// UIGlobalObjects.LicMWeb.InstallActivationKey: the tests start there, with the licence details loaded as App does.</summary>
    [Collection("StandIn")]
    public class ActivationTests : ProductRegistry
    {
        /// <summary>
        /// Each test reads the licence state back through a fresh LicenseManager, so the assertions
        /// cover what was stored and not only the object in memory.
        /// </summary>
        [Fact]
        public void TypedKeyReachesTheServerAndIsRefusedProductStaysUnregistered()
        {
            // Loads the stored details first, as App does at start-up, because
            // InstallActivationKey works on that loaded state.
            GlobalObjects.LicManager.GetActivationDetailsFromReg();

            Assert.Equal(CEnumServ.ESerialStats.InvalidSerial, UIGlobalObjects.LicMWeb.InstallActivationKey("ABCDE-12345-FGHIJ-67890-KLMNO", ePro.WELRIVEL));

            Assert.False(GlobalObjects.LicManager.regDetails.IsRegistered);
            LicenseManager oNextStart = new LicenseManager();
            oNextStart.GetActivationDetailsFromReg();
            Assert.Equal(eRegStats.Trial, oNextStart.regDetails.RegStatus);
        }

        [Fact]
        public void StoredRegistrationIsRecheckedAndFallsBackToTrialWhenRefused()
        {
            // Stores a registered state with a key so CheckActivationStatus has something to
            // recheck; registration falls ten days after install, well inside the 365-day
            // validity.
            GlobalObjects.LicManager.SetActivationDetailsFromReg(new RegDetails
            {
                RegStatus = eRegStats.Registered, InstallDate = DateTime.Now.AddDays(-20),
                RegisterDate = DateTime.Now.AddDays(-10), Validity = 365, ActivationKey = "ABCDE-12345-FGHIJ-67890-KLMNO"
            });

            Assert.Equal(CEnumServ.ESerialStats.InvalidSerial, UIGlobalObjects.LicMWeb.CheckActivationStatus());

            LicenseManager oNextStart = new LicenseManager();
            oNextStart.GetActivationDetailsFromReg();
            Assert.Equal(eRegStats.Trial, oNextStart.regDetails.RegStatus);
        }
    }
}
