using System;
using BelbeRio.Base;
using Xunit;

namespace TALREVIK.Tests
{
    public class DriverLibPayloadCipherTests
    {
        [Fact]
        public void APayloadThatIsNotTheCipherIsRejected()
        {
            // Text that is not Base64 fails with FormatException; 32 bytes of valid Base64 that
            // are not a ciphertext fail in decryption.
            Assert.ThrowsAny<FormatException>(() => GlobalObjects.CryptographyHelper.DecryptText("patch required"));
            Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => GlobalObjects.CryptographyHelper.DecryptText(Convert.ToBase64String(new byte[32])));
        }
    }
}
