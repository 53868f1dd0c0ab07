using System.Runtime.CompilerServices;

namespace BelbeRio.Base
{
    /// <summary>
    /// Payload cipher of the driver server: the encrypted XML that the catalogue calls
    /// (product/getklist, product/getstatus, aserv/geturlsnew.aspx) carry in DriversModel.Drivers.
    /// Rijndael with a PasswordDeriveBytes key (cEncryptDecrypt), Base64 text.
    /// </summary>
    public class CryptographyHelper
    {
        private const string PAYLOAD_KEY = "BelbeRio.DriverLib.DriversModel";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string EncryptText(string sClearText)
        {
            return cEncryptDecrypt.Encrypt(sClearText, PAYLOAD_KEY);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string DecryptText(string sCipherText)
        {
            return cEncryptDecrypt.Decrypt(sCipherText, PAYLOAD_KEY);
        }
    }
}
