using System;
using System.Collections.Generic;
using System.IO;
using BelbeRio.Base;
using BelbeRio.DBObjects;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// Each test starts and ends without the history file, with the history texts in LOCAL_STRINGS
    /// that stored types are read back as.
    /// </summary>
    public class DriverHistoryDatabaseTests : IDisposable
    {
        private static readonly Dictionary<string, string> m_dicTexts = new Dictionary<string, string>
        {
            { "HistoryDriverUpdated", "Driver updated" },
            { "HistoryDriverBackup", "Driver backed up" },
            { "HistoryDriverRestored", "Driver restored" },
            { "HistoryDriverRolledBack", "Driver rolled back" },
            { "HistoryHideForAllDevices", "Hidden for all devices" },
            { "HistoryHideForThisDevice", "Hidden for this device" },
            { "Computer", "Computer" },
        };
        private readonly string m_sDbFile = Path.Combine(GlobalObjects.GetDriverDataBasePath(), "DriverHistory.db");

        public DriverHistoryDatabaseTests()
        {
            File.Delete(m_sDbFile);
            foreach (var oText in m_dicTexts)
                GlobalObjects.LOCAL_STRINGS[oText.Key.ToUpper()] = oText.Value; // keys upper-cased as the loaders store them
        }

        public void Dispose()
        {
            // SQLite can keep pooled connections holding the file open; clearing the pools first
            // lets the delete succeed.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            File.Delete(m_sDbFile);
            foreach (string sKey in m_dicTexts.Keys)
                GlobalObjects.LOCAL_STRINGS.Remove(sKey.ToUpper());
        }

        /// <summary>
        /// The read gives back name and category from the driver row and the type from the history
        /// row, so both rows share the InstallId.
        /// </summary>
        private static void AddOperation(cSQliteCore oCore, string sInstallId, string sName, string sCategory, string sType, DateTime dtWhen)
        {
            Assert.True(oCore.AddDriverInformation(new DriverHistoryInfo
            {
                InstallId = sInstallId, DriverKey = "{4d36e968-e325-11ce-bfc1-08002be10318}\\0000", DriverName = sName,
                CategoryName = sCategory, ClassGUID = "{4d36e968-e325-11ce-bfc1-08002be10318}", InstalledVersion = "1.0.0.1",
                IsConnected = "True", IsIgnored = "False", IsOutdated = "True", IsInstalledSigned = "True", Date = dtWhen.ToString()
            }));
            Assert.True(oCore.AddHistory(new DriverHistory { Type = sType, InstallId = sInstallId, Date = dtWhen.ToString() }));
        }

        [Fact]
        public void CreatesTheDatabaseAddsAndReadsHistoryNewestFirst()
        {
            cSQliteCore oCore = new cSQliteCore();
            oCore.CreateDatabaseFile();
            // A fixed time lets the round trip of the date be checked exactly; the second record
            // comes a day later.
            DateTime dtFirst = new DateTime(2024, 3, 5, 10, 0, 0);
            AddOperation(oCore, "PCI\\VEN_10DE&DEV_1C82\\4&1", "NVIDIA GeForce GTX 1050 Ti", "Display adapters", "BACKUP", dtFirst);
            AddOperation(oCore, "PCI\\VEN_10DE&DEV_1C82\\4&1", "NVIDIA GeForce GTX 1050 Ti", "Display adapters", "INSTALL", dtFirst.AddDays(1));

            List<DriverHistoryDetails> lstHistory = oCore.GetDriverHistory();

            Assert.True(File.Exists(m_sDbFile));
            Assert.Equal(2, lstHistory.Count);
            // Newest first: the INSTALL a day later comes back at index 0, read as its text.
            Assert.Equal("Driver updated", lstHistory[0].Type);
            Assert.Equal("Driver backed up", lstHistory[1].Type);
            Assert.Equal("NVIDIA GeForce GTX 1050 Ti", lstHistory[0].DriverName);
            Assert.Equal("Display adapters", lstHistory[0].CategoryName);
            Assert.Equal("{4d36e968-e325-11ce-bfc1-08002be10318}", lstHistory[0].CategoryGUID);
            Assert.Equal(dtFirst.AddDays(1), lstHistory[0].DtRecordTime);
            // Date comes back as month name, day and year, while DtRecordTime keeps the full time.
            Assert.Equal(dtFirst.AddDays(1).ToString("MMMM d, yyyy"), lstHistory[0].Date);
            Assert.True(lstHistory[0].Id > lstHistory[1].Id);
        }

        [Fact]
        public void ReopeningKeepsTheTablesAndTheirRows()
        {
            cSQliteCore oCore = new cSQliteCore();
            oCore.CreateDatabaseFile();
            AddOperation(oCore, "USB\\VID_046D&PID_C52B\\5&2", "Logitech Receiver", "Mice", "BACKUP", DateTime.Now);

            // Calling CreateDatabaseFile on an existing file leaves its tables and rows in place.
            cSQliteCore oReopened = new cSQliteCore();
            oReopened.CreateDatabaseFile();

            Assert.Single(oReopened.GetDriverHistory());
        }

        /// <summary>
        /// UNINSTALL reads by category: under "Computer" it is hidden for all devices, otherwise
        /// for this device. A type without a text reads as itself plus a trailing space.
        /// </summary>
        [Theory]
        [InlineData("INSTALL", "Display adapters", "Driver updated")]
        [InlineData("BACKUP", "Display adapters", "Driver backed up")]
        [InlineData("RESTORE", "Display adapters", "Driver restored")]
        [InlineData("ROLLBACK", "Display adapters", "Driver rolled back")]
        [InlineData("UNINSTALL", "Computer", "Hidden for all devices")]
        [InlineData("UNINSTALL", "Display adapters", "Hidden for this device")]
        [InlineData("SCAN", "Display adapters", "SCAN ")]
        public void EachOperationTypeReadsAsItsText(string sType, string sCategory, string sExpected)
        {
            cSQliteCore oCore = new cSQliteCore();
            oCore.CreateDatabaseFile();
            AddOperation(oCore, "ACPI\\PNP0A08\\0", "PCI Express Root Complex", sCategory, sType, DateTime.Now);

            Assert.Equal(sExpected, oCore.GetDriverHistory()[0].Type);
        }
    }
}
