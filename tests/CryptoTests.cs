/*
 * Tests password encryption and salted hashing: a cipher decrypts only under the login password
 * that made it, and a hash check accepts only the exact, case-sensitive password.
 */
using Xunit;

namespace InterconnectMapper.Tests
{
    public class CryptoTests
    {
        [Fact]
        public void MemberPasswordDecryptsOnlyWithTheLoginPasswordItWasEncryptedUnder()
        {
            string cipher = Crypto.Encrypt("member secret", "login");

            Assert.Equal("member secret", Crypto.Decrypt(cipher, "login"));
            // Encrypting the same text twice gives different ciphers, so each call mixes in fresh
            // random input.
            Assert.NotEqual(cipher, Crypto.Encrypt("member secret", "login"));
            Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => Crypto.Decrypt(cipher, "other"));
        }

        [Fact]
        public void HashCheckAcceptsTheHashedPasswordOnly()
        {
            string hash = Crypto.HashPassword("login", plant.Password_Salt);

            Assert.True(Crypto.CheckPasswordAgainstHash("login", plant.Password_Salt, hash));
            Assert.False(Crypto.CheckPasswordAgainstHash("Login", plant.Password_Salt, hash));
        }
    }
}
