/*
 * Turns text into Base64 of AES-CBC output and back. The AES key is the SHA-256 hash of the UTF-8
 * key text, so any key string, of any length, gives a 32-byte key. The same key text must be
 * passed to Decrypt as was used for Encrypt.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SOLRETOR.URETIM3.API.Core.Cryptography
{
    /// <summary>
    /// Encrypts text with AES under a key derived from the given key text; Decrypt reverses
    /// Encrypt for the same key.
    /// </summary>
    public class PasswordManager
    {
        public string Encrypt(string plainText, string key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                // The IV that Aes.Create generated goes in front of the ciphertext so Decrypt can
                // recover it. For example, a 2-byte text is padded to one 16-byte block, giving 16
                // IV bytes plus 16 cipher bytes before Base64.
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public string Decrypt(string cipherText, string key)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (var aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                // The first 16 bytes, one AES block, are the IV written by Encrypt, and the rest
                // is the padded ciphertext. Input shorter than 16 bytes throws here.
                byte[] iv = data.AsSpan(0, 16).ToArray();
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16).ToArray(), iv));
            }
        }
    }
}
