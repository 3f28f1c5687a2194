/*
 * Generates RSA key pairs as XML strings and converts text to and from Base64 RSA ciphertext.
 * CreateRSAKey's two outputs feed the other methods: the public XML goes to RSAEncrypt and the
 * private XML goes to RSADecrypt. Both methods hand the byte work to CRSAWrap and use UTF-8 for
 * the text.
 */
using System;
using System.Text;
using System.Security.Cryptography;


namespace LibAlgorithm
{
    /// <summary>
    /// RSA is an encryption 
    /// </summary>
    public class RSAProcessor
    {

        public static void CreateRSAKey(ref string publicKey, ref string pfxKey)
        {
            RSACryptoServiceProvider rsaCrypto = new RSACryptoServiceProvider();
            // ToXmlString(true) includes the private parameters needed for decryption, while
            // ToXmlString(false) gives only the public part.
            pfxKey = rsaCrypto.ToXmlString(true);
            publicKey = rsaCrypto.ToXmlString(false);

        }

        /// <summary>
        /// Encrypt A String With XMLPublicKey
        /// </summary>
        /// <param name="argXmlPublicKey">Public Key.</param>
        /// <param name="argEncryptString">String will be encrypted.</param>
        /// <returns>The encrypted data as a Base64 string.</returns>
        public static string RSAEncrypt(string argXmlPublicKey, string argEncryptString)
        {
            byte[] btSecret = UTF8Encoding.UTF8.GetBytes(argEncryptString);
            btSecret = CRSAWrap.EncryptBuffer(argXmlPublicKey, btSecret);

            return Convert.ToBase64String(btSecret);

        }

        public static string RSADecrypt(string xmlPrivateKey, string argDecryptString)
        {
            // Input that is not valid Base64 throws a FormatException here, before any key is
            // used.
            byte[] btSecret = Convert.FromBase64String(argDecryptString);

            btSecret = CRSAWrap.DecryptBuffer(xmlPrivateKey, btSecret);
            // A null result would make GetString throw, so it is turned into a
            // CryptographicException instead.
            if (btSecret == null)
                throw new CryptographicException("The encrypted data length is not a multiple of the key length.");
            return UTF8Encoding.UTF8.GetString(btSecret);

        }
    }
}
