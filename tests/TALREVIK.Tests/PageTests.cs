using System;
using System.Globalization;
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
        // The restore page (RestoreViewModel.LoadRestoreSettings) lists the backups BackupSelectedDrivers wrote:
        // <backup folder>\yyyy_MM_dd_HH_mm\Driver.xml, found by its string-table file name, read back as Backup,
        // its folder name parsed as the backup's date and time.
        [Fact]
        public void RestorePageReadsTheBackupTheBackupPageWrote()
        {
            string sRoot = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            DateTime dtTaken = new DateTime(2026, 12, 10, 17, 5, 0);
            string sDate = dtTaken.ToString("yyyy_MM_dd_HH_mm");
            Directory.CreateDirectory(Path.Combine(sRoot, sDate));
            Backup oWritten = new Backup { BackupDate = sDate };
            oWritten.Drivers.Add(new BackupDriver { DriverName = "HD Audio", CatgryDesc = "Sound", ClassGUID = "{4d36e96c-e325-11ce-bfc1-08002be10318}" });
            oWritten.Drivers.Add(new BackupDriver { DriverName = "Ethernet", CatgryDesc = "Network", ClassGUID = "{4d36e972-e325-11ce-bfc1-08002be10318}" });
            File.AppendAllText(Path.Combine(sRoot, sDate, "Driver.xml"), InfFileParser.XmlSerialize(oWritten));
            try
            {
                string[] lsFiles = Directory.GetFiles(sRoot, StringTable.Get(74788), SearchOption.AllDirectories);
                Assert.Single(lsFiles);

                Backup oRead = new Backup();
                Assert.True(GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<Backup>(ref oRead, lsFiles[0]));
                Assert.Equal(sDate, oRead.BackupDate);
                Assert.Equal(new[] { "HD Audio", "Ethernet" }, oRead.Drivers.Select(x => x.DriverName));
                Assert.Equal(new[] { "Sound", "Network" }, oRead.Drivers.Select(x => x.CatgryDesc));

                // the page cuts the folder name after the last separator (Path.GetFileName here, off Windows)
                string sFolder = Path.GetFileName(new FileInfo(lsFiles[0]).DirectoryName);
                Assert.Equal(dtTaken, DateTime.ParseExact(sFolder, StringTable.Get(74646), CultureInfo.InvariantCulture));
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
                Assert.Equal(1, GlobalObjects.GetImpInstdlgValue());
                GlobalObjects.SetCommonRegValue<int>(cEnumsAll.g_UpdateOnExit, 0, RegistryValueKind.DWord);
                Assert.Equal(0, GlobalObjects.GetImpInstdlgValue());
            }
            finally
            {
                TestRegistry.DeleteCommonValue(cEnumsAll.g_UpdateOnExit);
            }
        }
    }
}
