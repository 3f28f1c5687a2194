/*
 * Generates an RSA key pair, encrypts the first argument with the public key and decrypts it with
 * the private key, then does the same with Rijndael keyed by the second argument, printing each
 * ciphertext and plaintext.
 */
using System;
using LibAlgorithm;
using LibSrv;

namespace Example
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: dotnet run --project example -- \"<text>\" \"<passphrase>\"");
                return 1;
            }

            string publicKey = null;
            string privateKey = null;
            RSAProcessor.CreateRSAKey(ref publicKey, ref privateKey);
            // Encryption reads the key back from ConstValue, which the tests expect to keep only
            // its first non-empty value.
            ConstValue.PublicKey = publicKey;

            string rsaText = RSAProcessor.RSAEncrypt(ConstValue.PublicKey, args[0]);
            Console.WriteLine("RSA encrypted:      " + rsaText);
            Console.WriteLine("RSA decrypted:      " + RSAProcessor.RSADecrypt(privateKey, rsaText));

            string rijndaelText = RijndaelProcessor.EncryptString(args[0], args[1]);
            Console.WriteLine("Rijndael encrypted: " + rijndaelText);
            Console.WriteLine("Rijndael decrypted: " + RijndaelProcessor.DecryptString(rijndaelText, args[1]));
            return 0;
        }
    }
}
