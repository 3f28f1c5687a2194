using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace LibAlgorithm
{
    /// <summary>
    /// Rijndael is a Block Encryption.
    /// </summary>
    public class RijndaelProcessor
    {
        /// <summary>
        /// Buffer size.
        /// </summary>
        private static int bufferSize = 131072;

        private static byte[] salt = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private static byte[] iv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        private static SymmetricAlgorithm CreateRijndael(string argKey, byte[] argSalt)
        {
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(argKey, argSalt, "SHA256", 1000);
            SymmetricAlgorithm symmetricAlg = Rijndael.Create(); 
            symmetricAlg.KeySize = 256;
            symmetricAlg.Key = pdb.GetBytes(256 / 8);

            symmetricAlg.Padding = PaddingMode.PKCS7;

            return symmetricAlg;

        }

        /// <summary>
        /// Encrypt a plain text string with a key derived from the passphrase.
        /// </summary>
        /// <param name="argInput">Original text which will be encrypted.</param>
        /// <param name="argKey">Encrypted Key</param>
        /// <returns>The encrypted data as a Base64 string.</returns>
        public static string EncryptString(string argInput, string argKey)
        {

            using (MemoryStream memStream = new MemoryStream())
            {
                using (SymmetricAlgorithm rijndael = CreateRijndael(argKey, salt))
                {
                    //CipherMode Not Specified.
                    rijndael.IV = iv;
                    using (CryptoStream cs = new CryptoStream(memStream, rijndael.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] btInputConv = Encoding.UTF8.GetBytes(argInput);

                        cs.Write(btInputConv, 0, btInputConv.Length);
                        cs.Flush();
                    }

                    return Convert.ToBase64String(memStream.ToArray());
                }
            }

        }

        /// <summary>
        /// Decrypt a Base64 string back to the original text.
        /// </summary>
        /// <param name="argInput">A Base64 string.</param>
        /// <param name="argKey">A Key that may be used for Symmetric Encryption</param>
        /// <returns>The plain text.</returns>
        public static string DecryptString(string argInput, string argKey)
        {


            byte[] btAll = Convert.FromBase64String(argInput);

            using (MemoryStream memStream = new MemoryStream(btAll))
            {
                using (SymmetricAlgorithm rijndael = CreateRijndael(argKey, salt))
                {
                    rijndael.IV = iv;
                    using (CryptoStream cs = new CryptoStream(memStream, rijndael.CreateDecryptor(), CryptoStreamMode.Read))
                    {
                        StreamReader sr = new StreamReader(cs, Encoding.UTF8);
                        return sr.ReadToEnd();
                    }
                }
            }
        }
    }
}
