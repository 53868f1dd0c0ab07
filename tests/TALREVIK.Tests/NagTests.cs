using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.NagBase;
using Microsoft.Win32;
using Xunit;

namespace TALREVIK.Tests
{
    [Collection("StandIn")]
    public class NagTests
    {
        private static readonly string ServerUpdateXml = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "update.xml");

        /// <summary>Runs the body with the licence installed nDays ago and the given update XML (null: none) in place.</summary>
        private static void WithInstall(int nDays, string sUpdateXml, Action fnBody)
        {
            RegDetails oSaved = GlobalObjects.LicManager.regDetails;
            GlobalObjects.LicManager.regDetails = new RegDetails { RegStatus = eRegStats.Trial, InstallDate = DateTime.Now.AddDays(-nDays).AddHours(-1) };
            File.Delete(GlobalObjects.GetUpdateXMlPath());
            if (sUpdateXml != null)
                File.Copy(sUpdateXml, GlobalObjects.GetUpdateXMlPath());
            try { fnBody(); }
            finally
            {
                GlobalObjects.LicManager.regDetails = oSaved;
                File.Delete(GlobalObjects.GetUpdateXMlPath());
            }
        }

        [Fact]
        public void ServerNagConfigPicksTheNagForTheDaysInstalled()
        {
            WithInstall(2, ServerUpdateXml, () =>
            {
                var oNagBase = new cNagBase();
                cNagNotifier oNotifier = oNagBase.GetTimerNagNotifier();
                Assert.Equal(7 * 60000, oNagBase.SetNagTimerInterval(oNotifier.TimerStartTime));
                Assert.Equal(30 * 60000, oNagBase.SetNagTimerInterval(oNotifier.TimerNextTime));

                object oTags = oNagBase.GetNagTimerTag(oNotifier);
                Assert.Equal(new[] { eNagType.Startup, eNagType.Discount }, ((List<cNagTimerTag>)oTags).Select(x => x.NagType).ToArray());
                // Startup counts the issues found: with none it is passed over for this round
                Assert.Equal(eNagType.Discount, oNagBase.GetNagTypeToShow(oNotifier, ref oTags, 0));
                Assert.Equal(eNagType.Startup, oNagBase.GetNagTypeToShow(oNotifier, ref oTags, 3));
                Assert.Equal(eNagType.None, oNagBase.GetNagTypeToShow(oNotifier, ref oTags, 3));
                Assert.False(oNagBase.IsNagToShow(oTags));
            });
            WithInstall(10, ServerUpdateXml, () =>
            {
                var oNagBase = new cNagBase();
                object oTags = oNagBase.GetNagTimerTag(oNagBase.GetTimerNagNotifier());
                Assert.Equal(eNagType.Discount, ((List<cNagTimerTag>)oTags).Single().NagType);
            });
        }

        [Fact]
        public void WithoutUpdateXmlTheBuiltInNagsAndConfigTimerApply()
        {
            WithInstall(2, null, () =>
            {
                var oNagBase = new cNagBase();
                cNagNotifier oNotifier = oNagBase.GetTimerNagNotifier();
                Assert.Equal(5 * 60000, oNagBase.SetNagTimerInterval(oNotifier.TimerStartTime));
                object oTags = oNagBase.GetNagTimerTag(oNotifier);
                Assert.Equal(new[] { eNagType.Startup, eNagType.Center, eNagType.CenterDetail }, ((List<cNagTimerTag>)oTags).Select(x => x.NagType).ToArray());
                Assert.Equal(eNagType.Center, oNagBase.GetNagTypeToShow(oNotifier, ref oTags, 0));
            });
            WithInstall(400, null, () =>
            {
                var oNagBase = new cNagBase();
                Assert.Empty(oNagBase.GetNagTimerTag(oNagBase.GetTimerNagNotifier()));
            });
        }

        [Fact]
        public void DiscountFollowsTheInstallSource()
        {
            WithInstall(2, ServerUpdateXml, () =>
            {
                var oNagBase = new cNagBase();
                cNagNotifier oNotifier = oNagBase.GetTimerNagNotifier();
                try
                {
                    GlobalObjects.SetCommonRegValue("utm_source", "organic", RegistryValueKind.String);
                    Assert.Equal(eAppDiscount.Discount_10, oNagBase.GetApplicationDiscount(oNotifier));
                    GlobalObjects.SetCommonRegValue("utm_source", "StandIn", RegistryValueKind.String);
                    Assert.Equal(eAppDiscount.Discount_25, oNagBase.GetApplicationDiscount(oNotifier));
                }
                finally
                {
                    TestRegistry.DeleteCommonValue("utm_source");
                }
            });
        }
    }
}
