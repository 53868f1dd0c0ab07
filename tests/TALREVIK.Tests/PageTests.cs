using System;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.DriverLib.InfParser;
using Microsoft.Win32;
using Xunit;

namespace TALREVIK.Tests
{
    public class PageTests
    {
        // The restore page (RestoreViewModel.LoadRestoreSettings) reads back as Backup the <backup folder>\<date>\Driver.xml that
        // BackupSelectedDrivers wrote. It finds the file, and parses its folder's date, by hidden strings (the string routines'
        // stand-in answers a placeholder), so this starts at the file.
        [Fact]
        public void RestorePageReadsTheBackupTheBackupPageWrote()
        {
            // The test uses a unique folder under the temp path, and the finally deletes it
            // whatever the asserts do.
            string sRoot = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // The folder's name is the backup's date, and BackupDate carries the same text.
            string sDate = "2026_12_10_17_05";
            Directory.CreateDirectory(Path.Combine(sRoot, sDate));
            Backup oWritten = new Backup { BackupDate = sDate };
            oWritten.Drivers.Add(new BackupDriver { DriverName = "HD Audio", CatgryDesc = "Sound", ClassGUID = "{4d36e96c-e325-11ce-bfc1-08002be10318}" });
            oWritten.Drivers.Add(new BackupDriver { DriverName = "Ethernet", CatgryDesc = "Network", ClassGUID = "{4d36e972-e325-11ce-bfc1-08002be10318}" });
            // The file is serialized with InfFileParser and read back with SERIALIZE_DATA below,
            // so the two must agree on the format.
            File.AppendAllText(Path.Combine(sRoot, sDate, "Driver.xml"), InfFileParser.XmlSerialize(oWritten));
            try
            {
                Backup oRead = new Backup();
                // The call returns true only when the file was read, and oRead is replaced through
                // the ref.
                Assert.True(GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<Backup>(ref oRead, Path.Combine(sRoot, sDate, "Driver.xml")));
                Assert.Equal(sDate, oRead.BackupDate);
                // The drivers come back in the order they were written.
                Assert.Equal(new[] { "HD Audio", "Ethernet" }, oRead.Drivers.Select(x => x.DriverName));
                Assert.Equal(new[] { "Sound", "Network" }, oRead.Drivers.Select(x => x.CatgryDesc));
            }
            finally
            {
                Directory.Delete(sRoot, true);
            }
        }

        // The install notice's "don't show again" box (WindowPopupNagViewModel.IsCheckBoxDontShowAgain) writes the value
        // the update start (ChangeScreen(Cleaning)) reads before it shows the notice.
        [Fact]
        public void InstallNoticeDontShowAgainIsReadBackByTheUpdateStart()
        {
            try
            {
                GlobalObjects.SetCommonRegValue<int>(cEnumsAll.g_UpdateOnExit, 1, RegistryValueKind.DWord);
                // Both 1 and 0 are checked, so a value left over from another run cannot pass the
                // test.
                Assert.Equal(1, GlobalObjects.GetImpInstdlgValue());
                GlobalObjects.SetCommonRegValue<int>(cEnumsAll.g_UpdateOnExit, 0, RegistryValueKind.DWord);
                Assert.Equal(0, GlobalObjects.GetImpInstdlgValue());
            }
            finally
            {
                // The value is removed so later tests and runs start without it.
                TestRegistry.DeleteCommonValue(cEnumsAll.g_UpdateOnExit);
            }
        }
    }
}
