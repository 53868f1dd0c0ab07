using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BelbeRio.Utility
{
    /// <summary>
    /// The cipher of the driver-catalogue payloads (DriversModel.Drivers): AES-256-CBC over UTF-8 text, key and IV
    /// derived from the pass phrase with SHA-256, Base64 text. The product server (and its stand-in) uses the same.
    /// </summary>
    public class CryptographyHelper
    {
        private const string PASS_PHRASE = "BelbeRio.DriverLib.Payload";

        private readonly byte[] m_Key;
        private readonly byte[] m_IV;

        public CryptographyHelper()
        {
            using (SHA256 oSha = SHA256.Create())
            {
                m_Key = oSha.ComputeHash(Encoding.UTF8.GetBytes(PASS_PHRASE));
                byte[] bIV = oSha.ComputeHash(m_Key);
                m_IV = new byte[16];
                Array.Copy(bIV, m_IV, 16);
            }
        }

        public string EncryptText(string sPlainText)
        {
            if (string.IsNullOrEmpty(sPlainText))
                return string.Empty;
            using (Aes oAes = Aes.Create())
            using (ICryptoTransform oEncryptor = oAes.CreateEncryptor(m_Key, m_IV))
            {
                byte[] bPlain = Encoding.UTF8.GetBytes(sPlainText);
                return Convert.ToBase64String(oEncryptor.TransformFinalBlock(bPlain, 0, bPlain.Length));
            }
        }

        public string DecryptText(string sCipherText)
        {
            if (string.IsNullOrEmpty(sCipherText))
                return string.Empty;
            using (Aes oAes = Aes.Create())
            using (ICryptoTransform oDecryptor = oAes.CreateDecryptor(m_Key, m_IV))
            {
                byte[] bCipher = Convert.FromBase64String(sCipherText);
                return Encoding.UTF8.GetString(oDecryptor.TransformFinalBlock(bCipher, 0, bCipher.Length));
            }
        }
    }
}
