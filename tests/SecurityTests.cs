/*
 * xUnit checks for the crypto helpers: RSA round trips over several blocks, empty and
 * exact-multiple text, rejection of a short ciphertext, a pinned Rijndael ciphertext with
 * wrong-passphrase failure, and the set-once rule of ConstValue.PublicKey.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using LibAlgorithm;
using LibSrv;
using Xunit;

namespace Security.Tests
{
    public class SecurityTests
    {
        /// <summary>
        /// The generator takes ref arguments, which must be assigned before the call, so this
        /// wrapper lets tests declare keys inline.
        /// </summary>
        private static void CreateKeys(out string publicKey, out string privateKey)
        {
            publicKey = null;
            privateKey = null;
            RSAProcessor.CreateRSAKey(ref publicKey, ref privateKey);
        }

        [Fact]
        public void RSAKeyPairEncryptsLongTextBlockByBlock()
        {
            CreateKeys(out string publicKey, out string privateKey);
            // Only the private key string holds the D element.
            Assert.DoesNotContain("<D>", publicKey);
            Assert.Contains("<D>", privateKey);

            string text = string.Concat(Enumerable.Repeat("Grüße aus Köln, 北门 ", 10));
            // 117 is 128 minus 11 bytes of PKCS#1 v1.5 padding, so this text needs several blocks.
            Assert.True(Encoding.UTF8.GetByteCount(text) > 117);

            string encrypted = RSAProcessor.RSAEncrypt(publicKey, text);
            int length = Convert.FromBase64String(encrypted).Length;
            // Each block encrypts to 128 bytes.
            Assert.True(length > 128 && length % 128 == 0);
            Assert.Equal(text, RSAProcessor.RSADecrypt(privateKey, encrypted));
        }

        [Fact]
        public void RSARoundTripsEmptyTextAndExactMultipleOfBlock()
        {
            CreateKeys(out string publicKey, out string privateKey);
            // 234 one-byte characters fill exactly two 117-byte blocks, leaving no partial block.
            string exact = new string('x', 234);
            foreach (string text in new[] { "", exact })
                Assert.Equal(text, RSAProcessor.RSADecrypt(privateKey, RSAProcessor.RSAEncrypt(publicKey, text)));
        }

        [Fact]
        public void RSADecryptOfPartialBlockGivesNoText()
        {
            CreateKeys(out string publicKey, out string privateKey);
            // 100 zero bytes is less than one 128-byte block.
            string partial = Convert.ToBase64String(new byte[100]);
            Assert.Throws<CryptographicException>(() => RSAProcessor.RSADecrypt(privateKey, partial));
        }

        [Fact]
        public void RijndaelEncryptsWithPassphraseAndRejectsWrongOne()
        {
            string text = "Meet at the north gate, 9:00 北门";
            string encrypted = RijndaelProcessor.EncryptString(text, "gate-key");
            Assert.Equal("RFV7kcTi0bXmq5/Rfbj/WBLObLH2cosqoHCd9ySieGI2sGhV7fW6I8OwRsFLABve", encrypted);
            Assert.Equal(text, RijndaelProcessor.DecryptString(encrypted, "gate-key"));
            // A one-character change must throw, not yield garbled text.
            Assert.Throws<CryptographicException>(() => RijndaelProcessor.DecryptString(encrypted, "gate-kez"));
        }

        [Fact]
        public void PublicKeyIsLockedByFirstNonEmptyValue()
        {
            ConstValue.PublicKey = "";
            ConstValue.PublicKey = "first";
            ConstValue.PublicKey = "second";
            Assert.Equal("first", ConstValue.PublicKey);
        }
    }
}
