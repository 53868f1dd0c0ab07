using System;
using System.Collections.Generic;
using System.IO;
using BelbeRio.Base;
using BelbeRio.NagBase;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// Which nag the nag timer shows (MainWindowViewModel.TimerNagNotifier_Tick asks cNagBase; the nag type then picks
    /// the toaster, discount, centre or centre-detail window): by the days installed, the update XML's nag
    /// configuration and whether the last scan found anything.
    /// </summary>
    public class NotifierTests : IDisposable
    {
        /// <summary>
        /// Ticks replaces the shared licence details, and Dispose puts the saved ones back.
        /// </summary>
        private readonly RegDetails oSavedDetails = GlobalObjects.LicManager.regDetails;
        private readonly string sUpdateXml = GlobalObjects.GetUpdateXMlPath();
        private readonly string sSavedXml;

        public NotifierTests()
        {
            // The update XML is moved aside so the built-in nag configuration applies; Dispose
            // restores it.
            if (File.Exists(sUpdateXml))
            {
                sSavedXml = File.ReadAllText(sUpdateXml);
                File.Delete(sUpdateXml);
            }
        }

        public void Dispose()
        {
            GlobalObjects.LicManager.regDetails = oSavedDetails;
            // This removes the campaign source that the XML test sets.
            TestRegistry.DeleteCommonValue("utm_source");
            // The test's XML is deleted before the saved one is written back, and it stays deleted
            // when there was none.
            File.Delete(sUpdateXml);
            if (sSavedXml != null)
                File.WriteAllText(sUpdateXml, sSavedXml);
        }

        // the timer's ticks from the start (GetNagTimerTag) until IsNagToShow says nothing is left
        private static string Ticks(int nDaysInstalled, int nFoundCount)
        {
            GlobalObjects.LicManager.regDetails = new RegDetails { RegStatus = eRegStats.Trial, InstallDate = DateTime.Now.AddDays(-nDaysInstalled) };
            cNagBase oNagBase = new cNagBase();
            cNagNotifier oNotifier = oNagBase.GetTimerNagNotifier();
            object oTags = oNagBase.GetNagTimerTag(oNotifier);
            List<eNagType> lsShown = new List<eNagType>();
            // The loop stops after 20 ticks, so a configuration that never runs out cannot hang
            // the test.
            while (oNagBase.IsNagToShow(oTags) && lsShown.Count < 20)
                lsShown.Add(oNagBase.GetNagTypeToShow(oNotifier, ref oTags, nFoundCount));
            return string.Join(",", lsShown);
        }

        [Fact]
        public void WithoutUpdateXmlTheBuiltInNagsFollowTheDaysInstalled()
        {
            // At two days installed the Startup nag leads; at ten days the Discount nag takes its
            // place. Each sequence runs through twice.
            Assert.Equal("Startup,Center,CenterDetail,Startup,Center,CenterDetail", Ticks(2, 3));
            Assert.Equal("Discount,Center,CenterDetail,Discount,Center,CenterDetail", Ticks(10, 3));
            // the toaster and the discount nag count the last scan's findings: none found, only the centre nags show
            Assert.Equal("Center,CenterDetail,Center,CenterDetail", Ticks(2, 0));
            Assert.Equal(1800000, new cNagBase().SetNagTimerInterval(new cNagBase().GetTimerNagNotifier().TimerNextTime));
        }

        [Fact]
        public void UpdateXmlNagConfigurationDecidesOrderAndOccurrences()
        {
            File.WriteAllText(sUpdateXml,
                "<UDETAILS><TNGCONF><NGTMENBL>true</NGTMENBL><TSTRTTM>5</TSTRTTM><TNXTTM>45</TNXTTM>" +
                "<APPDIS>1</APPDIS><APPSRCDIS><SRC>standin</SRC><SRSDIS>3</SRSDIS></APPSRCDIS>" +
                "<NGDTRNG><DSTRT>0</DSTRT><DEND>3</DEND>" +
                "<NCONF><NGORDER>2</NGORDER><NGTYPE>3</NGTYPE><DOCRNC>1</DOCRNC><NDVLDT>false</NDVLDT></NCONF>" +
                "<NCONF><NGORDER>1</NGORDER><NGTYPE>1</NGTYPE><DOCRNC>2</DOCRNC><NDVLDT>true</NDVLDT></NCONF></NGDTRNG>" +
                "<NGDTRNG><DSTRT>4</DSTRT><DEND>365</DEND>" +
                "<NCONF><NGORDER>1</NGORDER><NGTYPE>4</NGTYPE><DOCRNC>1</DOCRNC><NDVLDT>false</NDVLDT></NCONF></NGDTRNG>" +
                "</TNGCONF></UDETAILS>");

            cNagNotifier oNotifier = new cNagBase().GetTimerNagNotifier();
            // TNXTTM is read as the next tick time.
            Assert.Equal(45, oNotifier.TimerNextTime);
            // the discount the offers carry: the XML's, or its campaign source's when the install came from that source
            Assert.Equal(eAppDiscount.Discount_10, new cNagBase().GetApplicationDiscount(oNotifier));
            // This source matches APPSRCDIS's SRC, so SRSDIS's discount replaces APPDIS's.
            GlobalObjects.SetCommonRegValue("utm_source", "standin", Microsoft.Win32.RegistryValueKind.String);
            Assert.Equal(eAppDiscount.Discount_25, new cNagBase().GetApplicationDiscount(oNotifier));
            // Day 1 lies in the 0–3 range, whose two entries' DOCRNC counts add up to 2 + 1 = 3
            // ticks.
            Assert.Equal("Startup,Discount,Startup", Ticks(1, 5));
            // nothing found: the toaster is skipped; the next tick has nothing left to show
            Assert.Equal("Discount,None", Ticks(1, 0));
            // Day 30 lies in the 4–365 range, so its single entry shows once even when nothing was
            // found.
            Assert.Equal("Center", Ticks(30, 0));
            // Day 400 lies in no range, so nothing shows.
            Assert.Equal("", Ticks(400, 5));
        }
    }
}
