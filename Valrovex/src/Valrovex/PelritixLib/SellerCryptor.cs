/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, using a key derived from fixed password
 * and salt strings and a fixed IV, and passes ciphertext around as Base64. Encrypt and Decrypt
 * derive the same key on every call, so text encrypted by one is read back by the other.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Valrovex.PelritixLib
{
    public static class SellerCryptor
    {
        private static readonly string PasswordHash = "PASSWORD_PLACEHO";
        private static readonly string SaltKey = "SALT_PLACEHOLDER";
        private static readonly string VIKey = "IV_PLACEHOLDER__";

        public static string Encrypt(string plainText)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // 256 / 8 asks for 32 key bytes, a 256-bit key.
            byte[] keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
            // Zero padding fills the last block with NUL bytes instead of recording its length,
            // which is why Decrypt trims trailing NULs.
            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };

            var Variables = symmetricKey.CreateEncryptor(keyBytes, Encoding.UTF8.GetBytes(VIKey));

            byte[] cipherTextBytes;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, Variables, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    // The final padded block is written only on FlushFinalBlock, so the buffer
                    // must be copied after it and not before.
                    cryptoStream.FlushFinalBlock();
                    cipherTextBytes = memoryStream.ToArray();
                    cryptoStream.Close();
                }
                memoryStream.Close();
            }

            return Convert.ToBase64String(cipherTextBytes);
        }

        public static string Decrypt(string encryptedText)
        {
            byte[] cipherTextBytes = Convert.FromBase64String(encryptedText);
            byte[] keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };
            var Variables = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));

            byte[] result;
            int rlength;

            using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
            {
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, Variables, CryptoStreamMode.Read))
                {
                    result = new byte[cipherTextBytes.Length];
                    rlength = cryptoStream.Read(result, 0, result.Length);

                    memoryStream.Close();
                    cryptoStream.Close();
                }
            }

            // Only the bytes actually read are decoded, then the trailing NULs left by zero
            // padding are cut; a plaintext that itself ended in NUL characters comes back without
            // them.
            return Encoding.UTF8.GetString(result, 0, rlength).TrimEnd("\0".ToCharArray());
        }
    }
}
