using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.Utility;
using Xunit;

namespace TALREVIK.Tests
{
    public class HelperTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder.
        /// </summary>
        private readonly string sDir = Path.Combine(Path.GetTempPath(), "i3core-" + Guid.NewGuid().ToString("N"));

        public HelperTests()
        {
            Directory.CreateDirectory(sDir);
        }

        public void Dispose()
        {
            // Recursive, so any files and subfolders a test leaves behind are removed too.
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void SerializerRoundTripsXmlAndEncryptedBinaryFiles()
        {
            string sXml = Path.Combine(sDir, "list.xml");
            List<string> lstArgs = new List<string> { "/firstlaunch", "/overview" };
            Assert.True(GlobalObjects.SERIALIZE_DATA.SerializeObjToXML(lstArgs, sXml));
            List<string> lstRead = new List<string>();
            Assert.True(GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref lstRead, sXml));
            Assert.Equal(lstArgs, lstRead);

            string sEnc = Path.Combine(sDir, "scan.dat");
            List<int> lstIds = new List<int> { 4, 8, 15 };
            Assert.True(GlobalObjects.SERIALIZE_DATA.SerializeDataEnc(ref lstIds, sEnc));
            // Starts null; the deserializer creates the list.
            List<int> lstIdsRead = null;
            Assert.True(GlobalObjects.SERIALIZE_DATA.DeserializeDataEnc(ref lstIdsRead, sEnc));
            Assert.Equal(lstIds, lstIdsRead);
        }

        [Fact]
        public void SerializerAnswersFalseForMissingOrBrokenFiles()
        {
            List<string> lstRead = new List<string> { "kept" };
            Assert.False(GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref lstRead, Path.Combine(sDir, "none.xml")));
            string sBroken = Path.Combine(sDir, "broken.xml");
            File.WriteAllText(sBroken, "<ArrayOfString><string>");
            Assert.False(GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref lstRead, sBroken));
            // A failed read leaves the list passed by ref unchanged.
            Assert.Equal(new[] { "kept" }, lstRead);
        }

        [WindowsFact]
        public void IniReaderWritesAndReadsSectionsAndValues()
        {
            cIniReader oIni = new cIniReader(Path.Combine(sDir, "params.ini"));
            oIni.IniWriteValue("PARAMS", "utm_source", "mail");
            // Written with quotes; GetSectionValues returns the value without them.
            oIni.IniWriteValue("PARAMS", "DrvDnldTime", "\"150\"");
            oIni.IniWriteValue("OTHER", "x", "1");
            // Sections come back in the order they were written.
            Assert.Equal(new[] { "PARAMS", "OTHER" }, oIni.GetAllSections());
            Assert.Equal("mail", oIni.IniReadValue("PARAMS", "utm_source"));
            Assert.Equal("150", oIni.GetSectionValues("PARAMS")["DrvDnldTime"]);
            // A missing section gives an empty result, not null or an exception.
            Assert.Empty(oIni.GetSectionValues("MISSING"));
        }

        [Fact]
        public void GzipCompressionPacksAFolderTreeAndExtractsIt()
        {
            string sIn = Path.Combine(sDir, "in");
            Directory.CreateDirectory(Path.Combine(sIn, "sub"));
            byte[] bBig = new byte[300000];
            // A fixed seed gives the same bytes on every run.
            new Random(7).NextBytes(bBig);
            File.WriteAllBytes(Path.Combine(sIn, "sub", "big.bin"), bBig);
            File.WriteAllText(Path.Combine(sIn, "a.txt"), "driver list");
            string sPack = Path.Combine(sDir, "backup.redzip");
            List<string> lstProgress = new List<string>();

            cGzipCompression.CompressDirectory(sIn, sPack, lstProgress.Add);
            string sOut = Path.Combine(sDir, "out");
            // Extraction accepts a null progress callback.
            cGzipCompression.DecompressToDirectory(sPack, sOut, null);

            // One progress report per file: two files, and the folders aren't reported.
            Assert.Equal(2, lstProgress.Count);
            Assert.Equal("driver list", File.ReadAllText(Path.Combine(sOut, "a.txt")));
            Assert.Equal(bBig, File.ReadAllBytes(Path.Combine(sOut, "sub", "big.bin")));
        }
    }
}
