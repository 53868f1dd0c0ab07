using System;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.DriverLib.InfParser;
using Xunit;

namespace TALREVIK.Tests
{
    public class DriverLibPayloadCipherTests
    {
        [Fact]
        public void CatalogueRequestTravelsEncryptedAndReadsBack()
        {
            var request = new SystemComponents { target = "10.0.19045 x64", msOfficeVersion = "Office 16.0" };
            string xml = InfFileParser.XmlSerialize(request);

            string payload = GlobalObjects.CryptographyHelper.EncryptText(xml);

            Assert.DoesNotContain("msofv", payload);
            Convert.FromBase64String(payload);
            Assert.Equal(xml, GlobalObjects.CryptographyHelper.DecryptText(payload));
            Assert.Equal(string.Empty, GlobalObjects.CryptographyHelper.DecryptText(null));
        }

        [Fact]
        public void APayloadThatIsNotTheCipherIsRejected()
        {
            Assert.ThrowsAny<FormatException>(() => GlobalObjects.CryptographyHelper.DecryptText("patch required"));
            Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => GlobalObjects.CryptographyHelper.DecryptText(Convert.ToBase64String(new byte[32])));
        }
    }
}
