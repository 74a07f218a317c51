using System;
using System.Security.Cryptography;
using System.Text;

namespace FenleRo.Utils
{
    /// <summary>
    /// Encrypts text with a key (AES-256-CBC, random IV, HMAC-SHA256 tag, Base64) and makes hex
    /// hashes of passwords.
    /// </summary>
    public class EncryptHandle
    {
        /// <summary>
        /// The name the caller gives the handle. Encrypt and Decrypt use only the key passed to
        /// them, so text made by one handle opens with any other handle given the same key.
        /// </summary>
        public EncryptHandle(string name)
        {
        }

        public string Encrypt(string text, string key)
        {
            byte[] aesKey = AesKey(key);
            using (Aes aes = Aes.Create())
            {
                aes.Key = aesKey;
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                byte[] data = new byte[aes.IV.Length + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, data, 0, aes.IV.Length);
                Buffer.BlockCopy(cipher, 0, data, aes.IV.Length, cipher.Length);
                byte[] tag = Tag(aesKey, data);
                byte[] result = new byte[data.Length + tag.Length];
                Buffer.BlockCopy(data, 0, result, 0, data.Length);
                Buffer.BlockCopy(tag, 0, result, data.Length, tag.Length);
                return Convert.ToBase64String(result);
            }
        }

        /// <summary>
        /// Throws FormatException or CryptographicException on text that Encrypt did not make
        /// with this key; callers catch it to take the text as plain.
        /// </summary>
        public string Decrypt(string text, string key)
        {
            byte[] aesKey = AesKey(key);
            byte[] result = Convert.FromBase64String(text);
            if (result.Length < 16 + 16 + 32)
            {
                throw new CryptographicException("The text was not encrypted by EncryptHandle.");
            }
            byte[] data = new byte[result.Length - 32];
            Buffer.BlockCopy(result, 0, data, 0, data.Length);
            byte[] tag = Tag(aesKey, data);
            for (int i = 0; i < tag.Length; i++)
            {
                if (tag[i] != result[data.Length + i])
                {
                    throw new CryptographicException("The text was not encrypted by EncryptHandle with this key.");
                }
            }
            using (Aes aes = Aes.Create())
            {
                aes.Key = aesKey;
                byte[] iv = new byte[16];
                Buffer.BlockCopy(data, 0, iv, 0, 16);
                aes.IV = iv;
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16);
                return Encoding.UTF8.GetString(plain);
            }
        }

        /// <summary>
        /// MD5 of the UTF-8 text as lower-case hex.
        /// </summary>
        public string MD5EncryptBased16(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        /// <summary>
        /// SHA-1 of the UTF-8 text as lower-case hex.
        /// </summary>
        public string SHAHashBased16(string text)
        {
            using (SHA1 sha = SHA1.Create())
            {
                return ToHex(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        private static byte[] AesKey(string key)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            }
        }

        private static byte[] Tag(byte[] aesKey, byte[] data)
        {
            using (HMACSHA256 hmac = new HMACSHA256(aesKey))
            {
                return hmac.ComputeHash(data);
            }
        }

        private static string ToHex(byte[] hash)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
