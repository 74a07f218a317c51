/*
 * Extension methods on string that encrypt text with DES to Base64 and decrypt it back, using the
 * fixed key and IV below. Text is encoded as UTF-16 before encryption, and null or empty input
 * returns an empty string in both directions.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace PWSyncEntity
{
    public static class StringUtil
    {
        /// <summary>
        /// DES needs an 8-byte key and an 8-byte IV, and both ASCII strings here are eight
        /// characters long.
        /// </summary>
        static byte[] key = Encoding.ASCII.GetBytes("KEY_HERE");
        static byte[] iv = Encoding.ASCII.GetBytes("IV__HERE");

        public static string Crypt(this String text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return String.Empty;
            }
            SymmetricAlgorithm sa;
            ICryptoTransform ct;
            byte[] input;
            try
            {
                sa = DES.Create();
                ct = sa.CreateEncryptor(key, iv);
                input = Encoding.Unicode.GetBytes(text);
                byte[] buffer = ct.TransformFinalBlock(input, 0, input.Length);
                return Convert.ToBase64String(buffer);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static String Decrypt(this String text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return String.Empty;
            }
            SymmetricAlgorithm sa;
            ICryptoTransform ct;
            byte[] input;
            try
            {
                sa = DES.Create();
                ct = sa.CreateDecryptor(key, iv);
                // Input that is not valid Base64, or was not produced by Crypt with this key,
                // makes FromBase64String or TransformFinalBlock throw, and that exception reaches
                // the caller.
                input = Convert.FromBase64String(text);
                byte[] buffer = ct.TransformFinalBlock(input, 0, input.Length);
                return Encoding.Unicode.GetString(buffer);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
