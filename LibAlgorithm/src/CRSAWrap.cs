/*
 * Splits a byte buffer into chunks small enough for one RSA operation, encrypts each chunk with a
 * key imported from an XML string, and joins the ciphertexts into fixed-size slots. DecryptBuffer
 * reverses this by cutting the input into key-sized slots, decrypting each one, and joining the
 * plaintexts in order. The two methods must use the same key size and padding, because the chunk
 * and slot lengths are both derived from KeySize.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;


namespace LibAlgorithm
{
    /// <summary>
    ///  Encrypts and decrypts buffers of any length with RSA, block by block.
    /// </summary>
    class CRSAWrap
    {
        public static byte[] EncryptBuffer(string rsaKeyString, byte[] btSecret)
        {
            int intKeyLength = 0;
            int intPerResLen = 0; //The number of original data each time.
            int intLoopCount = 0;
            int intEffective = 0;
            byte[] btOriginalBuffer;
            byte[] btEncrypted;
            byte[] btReturn;
            RSACryptoServiceProvider rsaCrypto = new RSACryptoServiceProvider();



            rsaCrypto.FromXmlString(rsaKeyString); // Import the public key to encrypt.

            // KeySize is in bits, so a 1024-bit key gives 128-byte ciphertext blocks and 117-byte
            // plaintext chunks.
            intKeyLength = rsaCrypto.KeySize / 8;
            intPerResLen = intKeyLength - 11; // If the padding is not OAEP, subtract 11 bytes for each encryption.

            // This rounds up to cover a short final chunk. For example, 250 bytes with 117-byte
            // chunks gives 3 loops and a 384-byte result. Empty input gives 0 loops and an empty
            // array.
            if ((btSecret.Length % intPerResLen) != 0)
            {
                intLoopCount = btSecret.Length / intPerResLen + 1;
            }
            else
            {
                intLoopCount = btSecret.Length / intPerResLen;
            }


            btOriginalBuffer = new byte[intPerResLen];
            btReturn = new byte[intLoopCount * intKeyLength];

            intEffective = 0;
            for (int i = 0; i < intLoopCount; i++, intEffective += intPerResLen)
            {
                if (i == (intLoopCount - 1))
                {
                    // Only the last chunk can be shorter, here 250 - 234 = 16 bytes, so it gets
                    // its own exact-size buffer instead of carrying stale bytes from the previous
                    // chunk.
                    int intLeftLen = btSecret.Length - intEffective;
                    btOriginalBuffer = new byte[intLeftLen];

                    Array.Copy(btSecret, intEffective, btOriginalBuffer, 0, intLeftLen);
                }
                else
                {
                    Array.Copy(btSecret, intEffective, btOriginalBuffer, 0, intPerResLen);
                }

                // Passing false selects PKCS#1 v1.5 padding, which is the padding that the 11-byte
                // overhead assumes.
                btEncrypted = rsaCrypto.Encrypt(btOriginalBuffer, false);


                Array.Copy(btEncrypted, 0, btReturn, (i * intKeyLength), intKeyLength);


            }

            return btReturn;
        }

        /// <summary>
        /// Decrypt the buffer block by block with the RSA key.
        /// </summary>
        /// <param name="argRsaKeyString">The RSA private key as an XML string.</param>
        /// <param name="btEncryptedSecret">A buffer which will be decrypted by RSACryptoServiceProvider.Decrypt.</param>
        /// <returns>The decrypted buffer, or null if the length is not a multiple of the key length.</returns>
        public static byte[] DecryptBuffer(string argRsaKeyString, byte[] btEncryptedSecret)
        {
            int intKeyLength = 0;
            int intPerResLen = 0;
            int intOriginalDataLength = 0;
            int intLoopCount = 0;
            RSACryptoServiceProvider rsaCrypto = new RSACryptoServiceProvider();
            byte[] btBuffer;
            byte[] btDecryptedBuffer;
            byte[] btReturn;


            rsaCrypto.FromXmlString(argRsaKeyString);
            intKeyLength = rsaCrypto.KeySize / 8;
            intPerResLen = intKeyLength - 11;

            // Any length that does not fill whole key-sized slots cannot be split into ciphertext
            // blocks, so null is returned instead of throwing.
            if (0 != (btEncryptedSecret.Length % intKeyLength))
            {
                return null;
            }


            intLoopCount = btEncryptedSecret.Length / intKeyLength;

            btBuffer = new byte[intKeyLength];

            Queue<byte[]> queueDecrypted = new Queue<byte[]>();

            intOriginalDataLength = 0;
            for (int i = 0; i < intLoopCount; i++)
            {
                Array.Copy(btEncryptedSecret, (i * intKeyLength), btBuffer, 0, intKeyLength);

                btDecryptedBuffer = rsaCrypto.Decrypt(btBuffer, false);
                queueDecrypted.Enqueue(btDecryptedBuffer);

                intOriginalDataLength += intPerResLen;
            }

            // The total comes from the actual plaintext lengths, because the last block may
            // decrypt to fewer than intPerResLen bytes.
            int intFinallyLength = 0;
            foreach (byte[] t in queueDecrypted)
            {
                btDecryptedBuffer = t;
                intFinallyLength += btDecryptedBuffer.Length;
            }

            int intIndexTmp = 0;
            btReturn = new byte[intFinallyLength];

            foreach (byte[] t in queueDecrypted)
            {
                btDecryptedBuffer = t;
                if (intIndexTmp == (intLoopCount - 1))
                {
                    // The last block is right-aligned at the end of the result. This works because
                    // every earlier block holds exactly intPerResLen bytes. For example, blocks of
                    // 117, 117 and 16 bytes place the last one at offset 234.
                    Array.Copy(btDecryptedBuffer, 0, btReturn,
                        btReturn.Length - btDecryptedBuffer.Length, btDecryptedBuffer.Length);
                }
                else
                {
                    Array.Copy(btDecryptedBuffer, 0, btReturn, intIndexTmp * intPerResLen, intPerResLen);
                }

                intIndexTmp++;
            }


            return btReturn;
        }
    }
}
