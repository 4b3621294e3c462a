/*
 * Turns text into Base64 DES cipher text and back, using the same fixed key and IV in both
 * directions. Each method streams the bytes through a CryptoStream over a MemoryStream. Disposing
 * the CryptoStream writes the last padded block before the MemoryStream is read.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Revit2GFCLogin
{
    /// <summary>
    /// DES for the passwords the sign-in form remembers in userInfo.xml, as Base64 text.
    /// </summary>
    public class MyEncrypt
    {
        /// <summary>
        /// DES takes an 8-byte key, so this text must stay 8 bytes in UTF-8 or creating the
        /// encryptor fails.
        /// </summary>
        private const string encryptKey = "R2GFCKey";
        /// <summary>
        /// Serves as the IV and must be 8 bytes, the DES block size.
        /// </summary>
        private static readonly byte[] keys = { 0x7C, 0x2F, 0x16, 0x1B, 0x99, 0x82, 0xF1, 0xF2 };

        public static string EncryptDES(string encryptString)
        {
            byte[] input = Encoding.UTF8.GetBytes(encryptString);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream stream = new MemoryStream())
            {
                using (CryptoStream crypto = new CryptoStream(stream, des.CreateEncryptor(Encoding.UTF8.GetBytes(encryptKey), keys), CryptoStreamMode.Write))
                {
                    crypto.Write(input, 0, input.Length);
                }
                // Read only after the CryptoStream is disposed; before that the final block is
                // missing.
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>Returns the text as it is when it is not such a cipher text, e.g. an empty password.</summary>
        public static string DecryptDES(string decryptString)
        {
            try
            {
                byte[] input = Convert.FromBase64String(decryptString);
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                using (MemoryStream stream = new MemoryStream())
                {
                    using (CryptoStream crypto = new CryptoStream(stream, des.CreateDecryptor(Encoding.UTF8.GetBytes(encryptKey), keys), CryptoStreamMode.Write))
                    {
                        crypto.Write(input, 0, input.Length);
                    }
                    return Encoding.UTF8.GetString(stream.ToArray());
                }
            }
            catch (Exception)
            {
                // Bad Base64, a wrong key or broken padding all land here, and so does a null
                // input, which comes back as null.
                return decryptString;
            }
        }
    }
}
