using System;
using System.Security.Cryptography;
using System.Text;

namespace Util.CryptoTools
{
    /// <summary>
    /// The program's fixed keys: DES for the saved scanner files, AES for the site list.
    /// </summary>
    public static class Crypto
    {
        private static readonly byte[] DesKey = { 0x41, 0x6C, 0x76, 0x6F, 0x6C, 0x69, 0x61, 0x31 };
        private static readonly byte[] DesIV = { 0x53, 0x65, 0x63, 0x75, 0x72, 0x69, 0x74, 0x79 };
        private static readonly byte[] AesKey = Encoding.ASCII.GetBytes("Alvolia.Security.siteprefs.key.1");
        private static readonly byte[] AesIV = Encoding.ASCII.GetBytes("Alvolia.Security");

        public static DESCryptoServiceProvider DesCryptoServiceProvider => new DESCryptoServiceProvider { Key = DesKey, IV = DesIV };

        /// <summary>
        /// Base64 text, so it never holds the ';' that separates the fields of siteprefs.dat.
        /// </summary>
        public static string EncryptStringAes(string plainText)
        {
            var bytes = Encoding.UTF8.GetBytes(plainText);
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(AesKey, AesIV))
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string DecryptStringAes(string cipherText)
        {
            var bytes = Convert.FromBase64String(cipherText);
            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(AesKey, AesIV))
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }
    }
}
