using System;
using System.Security.Cryptography;
using System.Text;

namespace bravaNia.src.Utils
{
    /// <summary>
    /// Encrypts the day-open and day-close dates kept in tblDailyOperationsLog. The callers hand over the
    /// bytes of Guid strings as key and iv; an AES-256 key and a 16-byte iv are derived from them by hashing
    /// (SHA-256 and MD5). The cipher text is Base64.
    /// </summary>
    public class DataProtection
    {
        public static string EncryptIt(string text, byte[] key, byte[] iv)
        {
            using (Aes aes = CreateAes(key, iv))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public static string DecryptIt(string text, byte[] key, byte[] iv)
        {
            using (Aes aes = CreateAes(key, iv))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static Aes CreateAes(byte[] key, byte[] iv)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(key);
            }
            using (MD5 md5 = MD5.Create())
            {
                aes.IV = md5.ComputeHash(iv);
            }
            return aes;
        }
    }
}
