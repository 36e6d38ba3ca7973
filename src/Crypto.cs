/*
 * Encrypts and decrypts strings with a passphrase, and hashes passwords with SHA-256. Encrypt
 * derives a 32-byte key with Rfc2898DeriveBytes over a fresh random salt, then encrypts with
 * Rijndael in CBC mode with a 256-bit block and PKCS7 padding. It returns Base64 of salt, IV and
 * ciphertext joined in that order. Decrypt splits that layout apart, derives the same key again
 * and decrypts. HashPassword and CheckPasswordAgainstHash turn a SHA-256 digest into text and
 * compare it with a stored string.
 */
using MtTn43WiHZFsYMD38Ij;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.CompilerServices;

namespace InterconnectMapper
{
    public static class Crypto
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Encrypt(string plainText, string passPhrase)
        {
            // A fresh salt and IV on every call make the same text and passphrase encrypt
            // differently each time. The IV is 32 bytes because it must match the 256-bit block
            // size.
            byte[] saltBytes = Generate256BitsOfRandomEntropy();
            byte[] ivBytes = Generate256BitsOfRandomEntropy();
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            using (var password = new Rfc2898DeriveBytes(passPhrase, saltBytes, 1000))
            {
                var keyBytes = password.GetBytes(256 / 8);
                using (var symmetricKey = new RijndaelManaged())
                {
                    // A 256-bit block is a Rijndael setting that AES does not have, so Decrypt
                    // must use the same block size, mode and padding.
                    symmetricKey.BlockSize = 256;
                    symmetricKey.Mode = CipherMode.CBC;
                    symmetricKey.Padding = PaddingMode.PKCS7;
                    using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivBytes))
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                // FlushFinalBlock writes the final padded block to memoryStream
                                // before its bytes are read below. Without it the last block would
                                // be missing.
                                cryptoStream.FlushFinalBlock();
                                // The output is salt (32 bytes), then IV (32), then ciphertext.
                                // For example, "hello" pads to one 32-byte block, giving 96 bytes,
                                // which encode to 128 Base64 characters.
                                var cipherTextBytes = saltBytes.Concat(ivBytes);
                                cipherTextBytes = cipherTextBytes.ToArray().Concat(memoryStream.ToArray());
                                memoryStream.Close();
                                cryptoStream.Close();
                                return Convert.ToBase64String(cipherTextBytes.ToArray());
                            }
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Decrypt(string cipherText, string passPhrase)
        {
            // Invalid Base64 throws a FormatException here. For a 96-byte input, the salt is bytes
            // 0 to 31, the IV is bytes 32 to 63, and the ciphertext is bytes 64 to 95.
            var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
            var saltBytes = cipherTextBytesWithSaltAndIv.Take(256 / 8).ToArray();
            var ivBytes = cipherTextBytesWithSaltAndIv.Skip(256 / 8).Take(256 / 8).ToArray();
            var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip((256 / 8) * 2).Take(cipherTextBytesWithSaltAndIv.Length - ((256 / 8) * 2)).ToArray();

            // Reusing the stored salt with the same 1000 iterations rebuilds the key that Encrypt
            // used, provided the passphrase is the same.
            using (var password = new Rfc2898DeriveBytes(passPhrase, saltBytes, 1000))
            {
                var keyBytes = password.GetBytes(256 / 8);
                using (var symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.BlockSize = 256;
                    symmetricKey.Mode = CipherMode.CBC;
                    symmetricKey.Padding = PaddingMode.PKCS7;
                    using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivBytes))
                    {
                        using (var memoryStream = new MemoryStream(cipherTextBytes))
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                            {
                                using (var streamReader = new StreamReader(cryptoStream, Encoding.UTF8))
                                {
                                    return streamReader.ReadToEnd();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Supplies both the salt and the IV for Encrypt, using a cryptographic random generator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] Generate256BitsOfRandomEntropy()
        {
            var randomBytes = new byte[32]; // 32 Bytes will give us 256 bits.
            using (var rngCsp = new RNGCryptoServiceProvider())
            {
                // Fill the array with cryptographically secure random bytes.
                rngCsp.GetBytes(randomBytes);
            }
            return randomBytes;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckPasswordAgainstHash(string ToBeCheckedPassword, string salt, string hash)
        {
            // Compares the strings exactly, so the stored hash must use the same byte formatting
            // that HashPassword produces.
            return HashPassword(ToBeCheckedPassword, salt) == hash;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HashPassword(string password, string salt)
        {
            StringBuilder sb = new StringBuilder();

            // Each of the 32 digest bytes is formatted with the format string from this call, and
            // the pieces are appended in digest order.
            foreach (byte b in GetHash(password))
            {
                sb.Append(b.ToString(mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(40)));
            }

            return sb.ToString();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] GetHash(string inputString)
        {
            // The input is encoded as UTF-8 before hashing, so the digest depends on those bytes
            // and is always 32 bytes long.
            using (HashAlgorithm algorithm = SHA256.Create())
                return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
        }
    }
}
