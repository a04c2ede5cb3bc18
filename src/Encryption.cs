/*
 * Produces a shareable key string and uses it to encrypt and decrypt text with Rijndael in CBC
 * mode, a 128-bit block and PKCS7 padding. GenerateKey joins a random IV and key, each
 * Base64-encoded, with a comma, then Base64-encodes that whole string. Encrypt and Decrypt decode
 * the same string, split it and rebuild the cipher. No state is kept between calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Security
{
    public class Encryption
    {
        /// <summary>
        /// Generates a key of a certain size
        /// </summary>
        /// <param name="keySize">Size of the key to generate</param>
        public string GenerateKey(int keySize)
        {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            // Key size is in bits, so 256 gives a 32-byte key; values other than 128, 192 or 256
            // throw.
            rijndaelCipher.KeySize = keySize;
            rijndaelCipher.BlockSize = 128;
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.Padding = PaddingMode.PKCS7;
            rijndaelCipher.GenerateIV();
            String ivEncoded = Convert.ToBase64String(rijndaelCipher.IV);
            rijndaelCipher.GenerateKey();
            String keyEncoded = Convert.ToBase64String(rijndaelCipher.Key);
            // IV comes first and key second, which is the order Encrypt and Decrypt read back.
            // Base64 never contains a comma, so the split is unambiguous.
            String encodedKey = ivEncoded + "," + keyEncoded;
            return Convert.ToBase64String(ASCIIEncoding.UTF8.GetBytes(encodedKey));
        }

        public string Encrypt(string plainStr, string completeEncodedKey, int keySize)
        {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.KeySize = keySize;
            rijndaelCipher.BlockSize = 128;
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.Padding = PaddingMode.PKCS7;

            // Index 0 is the IV. Setting Key on the next line resets the key size to match the
            // stored key's length.
            rijndaelCipher.IV = Convert.FromBase64String(ASCIIEncoding.UTF8.GetString(Convert.FromBase64String(completeEncodedKey)).Split(',')[0]);
            rijndaelCipher.Key = Convert.FromBase64String(ASCIIEncoding.UTF8.GetString(Convert.FromBase64String(completeEncodedKey)).Split(',')[1]);

            byte[] plainText = UTF8Encoding.UTF8.GetBytes(plainStr);
            ICryptoTransform transform = rijndaelCipher.CreateEncryptor();
            // PKCS7 pads to the next 16-byte multiple, so 5 bytes become 16 and 16 bytes become
            // 32.
            byte[] cipherText = transform.TransformFinalBlock(plainText, 0, plainText.Length);
            return Convert.ToBase64String(cipherText);
        }

        public string Decrypt(string encryptedText, string completeEncodedKey, int keySize)
        {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.KeySize = keySize;
            rijndaelCipher.BlockSize = 128;
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.Padding = PaddingMode.PKCS7;
            rijndaelCipher.IV = Convert.FromBase64String(ASCIIEncoding.UTF8.GetString(Convert.FromBase64String(completeEncodedKey)).Split(',')[0]);
            rijndaelCipher.Key = Convert.FromBase64String(ASCIIEncoding.UTF8.GetString(Convert.FromBase64String(completeEncodedKey)).Split(',')[1]);

            ICryptoTransform transform = rijndaelCipher.CreateDecryptor();
            // Expects Encrypt's Base64 output. A different key usually fails the padding check or
            // returns garbled text.
            byte[] cipherText = Convert.FromBase64CharArray(encryptedText.ToCharArray(), 0, encryptedText.Length);
            return ASCIIEncoding.UTF8.GetString(transform.TransformFinalBlock(cipherText, 0, cipherText.Length));
        }
    }
}
