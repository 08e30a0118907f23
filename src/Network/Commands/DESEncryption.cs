using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Network.Commands
{
    /// <summary>
    /// DES encryption of short texts under a password: the key and IV are the first 16 bytes of the
    /// password's SHA-256 hash, and the cipher text is Base64.
    /// </summary>
    public class DESEncryption
    {
        /// <summary>
        /// Encrypts the UTF-8 text with DES-CBC (PKCS7 padding) and returns it as Base64.
        /// </summary>
        public string Encrypt(string plainText, string password)
        {
            using (DES des = CreateDES(password))
            using (ICryptoTransform encryptor = des.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// Reverses Encrypt. Throws FormatException for text that is not Base64 and
        /// CryptographicException for text encrypted under another password.
        /// </summary>
        public string Decrypt(string cipherText, string password)
        {
            using (DES des = CreateDES(password))
            using (ICryptoTransform decryptor = des.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        static DES CreateDES(string password)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(password));
            DES des = DES.Create();
            des.Key = hash.AsSpan(0, 8).ToArray();
            des.IV = hash.AsSpan(8, 8).ToArray();
            return des;
        }
    }
}
