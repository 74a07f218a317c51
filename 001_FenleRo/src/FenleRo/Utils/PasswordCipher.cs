using System;

namespace FenleRo.Utils
{
    /// <summary>
    /// Encrypts the passwords that the configuration keeps in the directory, with one fixed key.
    /// </summary>
    public static class PasswordCipher
    {
        private const string PasswordKey = "FenleRo.Utils.PasswordCipher";

        public static string Encrypt(string text)
        {
            return new EncryptHandle("PasswordCipher").Encrypt(text, PasswordKey);
        }

        /// <summary>
        /// A blank password is stored as "", so "" gives "".
        /// </summary>
        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            return new EncryptHandle("PasswordCipher").Decrypt(text, PasswordKey);
        }
    }
}
