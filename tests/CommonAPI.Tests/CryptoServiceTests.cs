/*
 * Checks that CryptoService.Encrypt output decrypts back to the same text with the same password.
 * Decrypt must throw CryptographicException for a wrong password or an altered cipher.
 */
using System;
using System.Security.Cryptography;
using CommonAPI;
using Xunit;

namespace CommonAPI.Tests
{
    public class CryptoServiceTests
    {
        [Fact]
        public void DecryptGivesTheTextBack()
        {
            string cipher = CryptoService.Encrypt("client secret", "pw");

            Assert.Equal("client secret", CryptoService.Decrypt(cipher, "pw"));
        }

        [Fact]
        public void WrongPasswordOrChangedCipherThrows()
        {
            string cipher = CryptoService.Encrypt("client secret", "pw");
            byte[] bytes = Convert.FromBase64String(cipher);
            // Flips one bit at index 40 of the decoded cipher, so the cipher must be at least 41
            // bytes long.
            bytes[40] ^= 1;

            // Uses the unaltered cipher, so only the password differs.
            Assert.Throws<CryptographicException>(() => CryptoService.Decrypt(cipher, "other"));
            Assert.Throws<CryptographicException>(() => CryptoService.Decrypt(Convert.ToBase64String(bytes), "pw"));
        }
    }
}
