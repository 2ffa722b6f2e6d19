using System.Security.Cryptography;
using System.Text;
using LORRIVEX.Framework.Helpers;

namespace LORRIVEX.Framework.Extensions
{
    /// <summary>
    /// Extension methods for strings.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// The framework's own key: the same text always gives the same result.
        /// </summary>
        private static readonly byte[] EncryptionKey = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("LORRIVEX.Framework"));

        /// <summary>
        /// Encrypts the text with the framework's key and returns the result as hex string.
        /// </summary>
        public static string LORRIVEXEncryptToHex(this string text)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(EncryptionKey, new byte[16]))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                return Functions.GetHexStringFromByteArray(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }
    }
}
