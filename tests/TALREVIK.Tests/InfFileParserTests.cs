using System;
using System.IO;
using System.Linq;
using BelbeRio.DriverLib.InfParser;
using Xunit;

namespace TALREVIK.Tests
{
    public class InfFileParserTests
    {
        [Fact]
        public void ParsesSectionsEntriesAndDriverVersion()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".inf");
            // CRLF lines with a comment line, quoted values, a %token% defined under Strings, one
            // undefined token and a trailing "; comment".
            File.WriteAllText(path,
                "; a sample driver\r\n" +
                "[Version]\r\n" +
                "Signature=\"$WINDOWS NT$\"\r\n" +
                "Provider=%Mfg%\r\n" +
                "DriverVer=07/21/2021,10.0.19041.1\r\n" +
                "CatalogFile=sample.cat\r\n" +
                "[SourceDisksFiles]\r\n" +
                "sample.sys=1\r\n" +
                "sample.dll=1 ; the helper\r\n" +
                "[Sample.NTamd64.10.0...17134]\r\n" +
                "Note=see %Missing% notes\r\n" +
                "[Strings]\r\n" +
                "Mfg=\"Sample Corp\"\r\n");
            try
            {
                string version = null;
                // DriverVer is month/day/year, then the version; the version comes back through
                // the ref argument.
                DateTime date = InfFileParser.GetInfDateVer(path, ref version);
                Assert.Equal(new DateTime(2021, 7, 21), date);
                Assert.Equal("10.0.19041.1", version);

                InfFile inf = InfFileParser.ParseInfFile(path);
                // Section names come back in file order, lower-cased and with their brackets; the
                // leading comment isn't a section.
                Assert.Equal(new[] { "[version]", "[sourcedisksfiles]", "[sample.ntamd64.10.0...17134]", "[strings]" }, inf.InfSections.Select(x => x.Name));
                InfSection versionSection = inf.InfSections[0];
                // %Mfg% is replaced from the Strings section, without its quotes.
                Assert.Equal("Sample Corp", versionSection.InfEntries.Single(x => x.Name == "Provider").Values.Single());
                Assert.Equal("sample.cat", versionSection.InfEntries.Single(x => x.Name == "CatalogFile").Values.Single());
                // The trailing "; the helper" comment is dropped; entry names are the text before
                // '='.
                Assert.Equal(new[] { "sample.sys", "sample.dll" }, inf.InfSections[1].InfEntries.Select(x => x.Name));
                // a token that the strings section doesn't name stays as it is
                Assert.Equal("see%Missing%notes", inf.InfSections[2].InfEntries.Single(x => x.Name == "Note").Values.Single());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MissingFileGivesNoDateAndIsRefused()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".inf");
            string version = "unchanged";
            // A missing file gives MinValue and leaves the version as it was.
            Assert.Equal(DateTime.MinValue, InfFileParser.GetInfDateVer(path, ref version));
            Assert.Equal("unchanged", version);
            // ParseInfFile throws ArgumentException for the same missing file.
            Assert.Throws<ArgumentException>(() => InfFileParser.ParseInfFile(path));
        }
    }
}
