using System;
using System.Globalization;
using System.Security.Cryptography;
using ZenvoNor.Tools;

namespace ZenvoNor.Encrypt
{
    /// <summary>The ciphers of EncryptManager.</summary>
    public enum EncodingType
    {
        RijndaelCipher,
    }

    /// <summary>
    /// Encrypts a text: Rijndael (AES, CBC, PKCS7 padding) over its UTF-8 bytes, the result in
    /// Base64. The key and IV are ssc's settings RijndaelKey and RijndaelIV (hexadecimal, in
    /// ssc.exe.config), which ship empty.
    /// </summary>
    public static class EncryptManager
    {
        public static string Encode(EncodingType type, string text)
        {
            using (Rijndael cipher = Rijndael.Create())
            {
                cipher.Mode = CipherMode.CBC;
                cipher.Padding = PaddingMode.PKCS7;
                cipher.Key = FromHex("RijndaelKey", Settings.Default.RijndaelKey, cipher);
                cipher.IV = FromHex("RijndaelIV", Settings.Default.RijndaelIV, cipher);
                byte[] data = System.Text.Encoding.UTF8.GetBytes(text);
                using (ICryptoTransform encryptor = cipher.CreateEncryptor())
                {
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }

        /// <summary>The setting's bytes; an ArgumentException (the value masked) when it is empty or not of the cipher's sizes.</summary>
        private static byte[] FromHex(string name, string hex, Rijndael cipher)
        {
            if (string.IsNullOrEmpty(hex))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, name));
            }
            int bits = hex.Length * 4;
            bool valid = hex.Length % 2 == 0 && (name == "RijndaelIV" ? bits == cipher.BlockSize : cipher.ValidKeySize(bits));
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; valid && i < bytes.Length; i++)
            {
                valid = byte.TryParse(hex.Substring(i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out bytes[i]);
            }
            if (!valid)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.FormatError, name, "****"));
            }
            return bytes;
        }
    }
}
