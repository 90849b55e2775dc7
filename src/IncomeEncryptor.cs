/*
 * Encrypts and decrypts text with AES, deriving both the key and the IV from the given key text
 * with PBKDF2 (Rfc2898DeriveBytes, a fixed salt, 1000 iterations). The same key text therefore
 * gives the same key and IV on every call, which lets Decrypt reverse Encrypt. Encrypt writes
 * UTF-8 bytes through a CryptoStream and returns Base64. Decrypt reverses these steps and turns
 * any failure into "".
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace IncomeAnalyzer
{
    /// <summary>
    /// AES for the settings file's EncryptedData, keyed by a text; the result is Base64 text.
    /// </summary>
    public static class IncomeEncryptor
    {
        private static readonly byte[] salt = Encoding.UTF8.GetBytes("IncomeAnalyzerSettings");

        public static string Encrypt(string plain, string key)
        {
            using (Aes aes = CreateAes(key))
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plainBytes = Encoding.UTF8.GetBytes(plain);
                    cryptoStream.Write(plainBytes, 0, plainBytes.Length);
                }
                // This runs only after the inner using has closed the CryptoStream, which writes
                // the last padded block. MemoryStream.ToArray still works after its stream is
                // closed.
                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// Never throws: a wrong key, or empty or damaged text, gives "".
        /// </summary>
        public static string Decrypt(string encrypted, string key)
        {
            try
            {
                using (Aes aes = CreateAes(key))
                {
                    byte[] encryptedBytes = Convert.FromBase64String(encrypted);
                    byte[] plainBytes = aes.CreateDecryptor().TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
                    return Encoding.UTF8.GetString(plainBytes);
                }
            }
            catch (Exception)
            {
                // Bad Base64 (a FormatException) and bad padding from a wrong key (a
                // CryptographicException) both end here.
                return "";
            }
        }

        private static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            // A null key is treated like the empty text.
            using (Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(key ?? "", salt, 1000))
            {
                // The key and the IV are the first 32 and the next 16 bytes of one derivation
                // stream, so swapping these two calls changes both of them.
                aes.Key = deriveBytes.GetBytes(32);
                aes.IV = deriveBytes.GetBytes(16);
            }
            return aes;
        }
    }
}
