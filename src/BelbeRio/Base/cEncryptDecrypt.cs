using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace BelbeRio.Base
{
    /// <summary>
    /// self signed symmetric encryption for lowlevel deterministic encryption
    /// </summary>
    public class cEncryptDecrypt
    {
        /// <summary>
        /// Performs high level AES encryption
        /// </summary>
        /// <param name="clearData">bytes to encode</param>
        /// <param name="Key">bytes for key</param>
        /// <param name="IV">bytes for IV</param>
        private static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            // Rijndael.Create defaults to a 128-bit block with CBC and PKCS7 padding, so output is
            // padded up to the next 16 bytes: 10 bytes give 16, and 16 give 32.
            using (MemoryStream ms = new MemoryStream())
            {
                Rijndael alg = Rijndael.Create();

                alg.Key = Key;
                alg.IV = IV;
                CryptoStream cryptoStream = new CryptoStream(ms,
                    alg.CreateEncryptor(), CryptoStreamMode.Write);

                cryptoStream.Write(clearData, 0, clearData.Length);

                // Closing flushes the final padded block; calling ToArray before this would miss
                // it.
                cryptoStream.Close();

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Encrypts and returns a Base64 string
        /// </summary>
        /// <param name="clearText"></param>
        internal static string Encrypt(string clearText, string sPassword)
        {
            // UTF-16, so "abc" becomes 6 bytes, one 16-byte block and 24 Base64 characters.
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(sPassword,
                new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c });

            // The key (32 bytes) is read before the IV (16 bytes) from the same generator. Decrypt
            // must use the same salt, password and order. With all of these fixed, the same text
            // and password always give the same output.
            return Convert.ToBase64String(Encrypt(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16)));
        }

        /// <summary>
        /// Decrypts a Base64 string made by Encrypt(string, string)
        /// </summary>
        internal static string Decrypt(string cipherText, string sPassword)
        {
            // Invalid Base64 throws here. A wrong password usually surfaces as a
            // CryptographicException from the padding check.
            byte[] cipherBytes = Convert.FromBase64String(cipherText);

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(sPassword,
                new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c });

            return Encoding.Unicode.GetString(Decrypt(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16)));
        }


        /// <summary>
        /// Advanced Encryption Decryption util
        /// </summary>
        /// <param name="cipherData">encrption bytes</param>
        /// <param name="Key">bytes for key</param>
        /// <param name="IV">bytes for IV</param>
        private static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Rijndael alg = Rijndael.Create();

                alg.Key = Key;
                alg.IV = IV;
                using (CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(cipherData, 0, cipherData.Length);
                    cs.Close();
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Encode text to 16 character KEY
        /// </summary>
        /// <param name="text">text to encode</param>
        private static string Hash16Character(string text)
        {
            try
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                byte[] hash;
                SHA256Managed SHA = new SHA256Managed();
                hash = SHA.ComputeHash(bytes);

                char[] retChr = new char[16];
                for (int i = 0; i < retChr.Length; i++)
                {
                    // Uses the first 16 of the 32 hash bytes, each taken modulo the list length to
                    // pick a character.
                    retChr[i] = LMLResources.HEX_NUMBERLIST[hash[i] % LMLResources.HEX_NUMBERLIST.Length];
                }

                return new string(retChr);
            }
            catch (Exception enew)
            {
                // Any failure gives an empty string instead of a key.
                return "";
            }
        }

        /// <summary>
        /// Relies on Encrypt being deterministic, so equal inputs hash alike. A null text throws
        /// inside Encrypt, outside the empty-string catch.
        /// </summary>
        public static string Hash16Encrypt(string text, string sPassword)
        {
            return Hash16Character(Encrypt(text, sPassword));
        }
    }
}
