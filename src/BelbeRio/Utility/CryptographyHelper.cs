using BelbeRio.Base;

namespace BelbeRio.Utility
{
    /// <summary>
    /// The cipher of the driver-catalogue payloads (DriversModel.Drivers): the product's Rijndael cipher (cEncryptDecrypt,
    /// key and IV derived from the pass phrase with PasswordDeriveBytes) over the text, Base64 text.
    /// The product server (and its stand-in) uses the same.
    /// </summary>
    public class CryptographyHelper
    {
        private const string PASS_PHRASE = "BelbeRio.DriverLib.Payload";

        public string EncryptText(string sPlainText)
        {
            if (string.IsNullOrEmpty(sPlainText))
                return string.Empty;
            return cEncryptDecrypt.Encrypt(sPlainText, PASS_PHRASE);
        }

        public string DecryptText(string sCipherText)
        {
            if (string.IsNullOrEmpty(sCipherText))
                return string.Empty;
            return cEncryptDecrypt.Decrypt(sCipherText, PASS_PHRASE);
        }
    }
}
