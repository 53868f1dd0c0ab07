using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.DBObjects;
using BelbeRio.DriverLib;
using Xunit;

namespace TALREVIK.Tests
{
    [Collection("DriverLib")]
    public class DriverLibHistoryTests : IDisposable
    {
        private readonly string database = Path.Combine(GlobalObjects.GetDriverDataBasePath(), "DriverHistory.db");

        public DriverLibHistoryTests()
        {
            // The history file is removed before and after each test, so the second test sees no
            // database.
            File.Delete(database);
        }

        public void Dispose()
        {
            File.Delete(database);
        }

        [Fact]
        public void OperationsOnDriversAndComponentsReadBackAsHistoryNewestFirst()
        {
            // Tables must exist first; without them the adds are not kept and the read returns
            // null, as the second test shows.
            new cSQliteCore().CreateDatabaseFile();
            var library = new DriverClassLibrary();
            var driver = new DriverInformation
            {
                DriverId = 4,
                DriverName = "Realtek Audio",
                CategoryName = "Sound, video and game controllers",
                ClassGUID = "{4d36e96c-e325-11ce-bfc1-08002be10318}",
                InstallId = @"HDAUDIO\FUNC_01&VEN_10EC",
                HardwareIds = new List<string> { @"HDAUDIO\FUNC_01&VEN_10EC&DEV_0269" }
            };
            // A component's Guid goes where a driver's ClassGUID goes and comes back as
            // CategoryGUID.
            var component = new ComponentInformation { Id = 12, DisplayName = "DirectX Runtime", Guid = "{0A9E5E9B-0000}", InstallDate = "20240101" };

            library.AddInformationToHistory(driver, OPERATION_TYPE.BACKUP);
            library.AddGameComponentInformationToHistory(component, OPERATION_TYPE.INSTALL);
            library.AddInformationToHistory(driver, OPERATION_TYPE.ROLLBACK);

            List<DriverHistoryDetails> history = library.GetDriverHistoryData();

            Assert.Equal(new[] { "Realtek Audio", "DirectX Runtime", "Realtek Audio" }, history.Select(h => h.DriverName));
            Assert.Equal(driver.ClassGUID, history[0].CategoryGUID);
            Assert.Equal(component.Guid, history[1].CategoryGUID);
            // Ids rise with each insert, so newest first puts the ROLLBACK at index 0.
            Assert.True(history[0].Id > history[1].Id && history[1].Id > history[2].Id);
            // Records are stamped with the time of the call, since the driver carries no date.
            Assert.Equal(DateTime.Today, history[2].DtRecordTime.Date);
        }

        [Fact]
        public void HistoryWithoutItsDatabaseTablesIsNotAvailable()
        {
            var library = new DriverClassLibrary();
            // Without CreateDatabaseFile the add must not throw, and the read gives null rather
            // than an empty list.
            library.AddInformationToHistory(new DriverInformation { InstallId = "X" }, OPERATION_TYPE.BACKUP);

            Assert.Null(library.GetDriverHistoryData());
        }
    }
}
