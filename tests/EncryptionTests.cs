/*
 * Tests Encryption with xUnit: the generated key's layout, a round trip of non-ASCII text, and a
 * CryptographicException on an invalid key size or ciphertext.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Security.Tests
{
    public class EncryptionTests
    {
        private readonly Encryption encryption = new Encryption();

        [Fact]
        public void GenerateKeyGivesIvAndKeyOfTheKeySize()
        {
            // The key is Base64 of UTF-8 text holding two comma-separated Base64 parts: 16 bytes,
            // then 192 / 8 = 24 key bytes.
            string[] parts = Encoding.UTF8.GetString(Convert.FromBase64String(encryption.GenerateKey(192))).Split(',');
            Assert.Equal(2, parts.Length);
            Assert.Equal(16, Convert.FromBase64String(parts[0]).Length);
            Assert.Equal(24, Convert.FromBase64String(parts[1]).Length);
        }

        [Fact]
        public void DecryptGivesBackWhatEncryptWasGiven()
        {
            string key = encryption.GenerateKey(256);
            // Multi-byte UTF-8 characters check that the text's encoding survives the round trip.
            string plainStr = "Grüße, 世界!";
            string encryptedText = encryption.Encrypt(plainStr, key, 256);
            Assert.NotEqual(plainStr, encryptedText);
            Assert.Equal(plainStr, encryption.Decrypt(encryptedText, key, 256));
        }

        [Fact]
        public void BadKeySizeOrCiphertextThrows()
        {
            string key = encryption.GenerateKey(128);
            // ThrowsAny also passes for subclasses of CryptographicException.
            Assert.ThrowsAny<CryptographicException>(() => encryption.Encrypt("text", key, 100));
            // The key is valid at 128, so the ciphertext alone makes this fail.
            Assert.ThrowsAny<CryptographicException>(() => encryption.Decrypt("abc=", key, 128));
        }
    }
}
