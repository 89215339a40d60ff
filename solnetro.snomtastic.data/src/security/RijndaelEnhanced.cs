using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace solnetro.snomtastic.data.security
{
    /// <summary>
    /// Reversible encryption of stored secrets (http_pass, adPassword, user passwords, encrypted
    /// setting values). The key is derived from the pass phrase in the appSettings entry
    /// "EncryptionPassPhrase", which every application that shares the database must hold. Each
    /// call uses a new salt and IV, so the same text encrypts differently each time.
    /// </summary>
    public class RijndaelEnhanced
    {
        private const int SaltSize = 16;

        private readonly string passPhrase = ConfigurationManager.AppSettings["EncryptionPassPhrase"];

        private Rijndael CreateAlgorithm(byte[] salt)
        {
            Rijndael algorithm = Rijndael.Create();
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(passPhrase, salt, 1000))
            {
                algorithm.Key = key.GetBytes(32);
            }
            return algorithm;
        }

        /// <summary>Returns Base64 text holding the salt, the IV and the cipher text.</summary>
        public string Encrypt(string plainText)
        {
            byte[] salt = new byte[SaltSize];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }
            using (Rijndael algorithm = CreateAlgorithm(salt))
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write(salt, 0, salt.Length);
                ms.Write(algorithm.IV, 0, algorithm.IV.Length);
                using (CryptoStream cs = new CryptoStream(ms, algorithm.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(plainText);
                    cs.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>An empty text is not cipher text and decrypts to itself.</summary>
        public string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return cipherText;
            }
            byte[] data = Convert.FromBase64String(cipherText);
            byte[] salt = new byte[SaltSize];
            Array.Copy(data, salt, SaltSize);
            using (Rijndael algorithm = CreateAlgorithm(salt))
            {
                byte[] iv = new byte[algorithm.BlockSize / 8];
                Array.Copy(data, SaltSize, iv, 0, iv.Length);
                algorithm.IV = iv;
                int offset = SaltSize + iv.Length;
                using (ICryptoTransform decryptor = algorithm.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, offset, data.Length - offset));
                }
            }
        }
    }
}
