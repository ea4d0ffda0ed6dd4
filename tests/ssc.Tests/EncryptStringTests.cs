/*
 * Checks encrypt-string against the RijndaelKey and RijndaelIV entries of Settings.Default. While
 * they are empty the command fails with NotOmissible naming RijndaelKey. With a fresh 256-bit AES
 * key and IV stored as lowercase hex, it succeeds. The Base64 output is then decrypted with the
 * same Aes instance and compared to the original text.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using Xunit;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>encrypt-string with the key and IV of ssc's settings, which ship empty.</summary>
    [Collection("console")]
    public class EncryptStringTests
    {
        [Fact]
        public void TheTextIsEncryptedWithTheSetKeyAndRefusedWithoutOne()
        {
            var ssc = new CommandTable();
            string output, error;
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "encrypt-string", "plain text"));
            Assert.Equal(string.Format(Resource.NotOmissible, "RijndaelKey"), error.Trim());

            using (Aes aes = Aes.Create())
            {
                aes.KeySize = 256;
                try
                {
                    // Each byte becomes two hex digits, so the 32-byte key gives 64 characters and
                    // the 16-byte IV gives 32.
                    Settings.Default["RijndaelKey"] = string.Concat(aes.Key.Select(b => b.ToString("x2")));
                    Settings.Default["RijndaelIV"] = string.Concat(aes.IV.Select(b => b.ToString("x2")));
                    // The run uses the one-word alias, and the "é" checks that text beyond ASCII
                    // round-trips as UTF-8.
                    Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "encryptstring", "plain text é"));
                }
                finally
                {
                    // Reset in finally, so later code in the process sees empty settings even if
                    // the run throws.
                    Settings.Default["RijndaelKey"] = string.Empty;
                    Settings.Default["RijndaelIV"] = string.Empty;
                }
                byte[] cipher = Convert.FromBase64String(output.Trim());
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    // Decrypting with the same Aes object's key, IV and default mode and padding
                    // recovers the text only if the command used the key and IV from the settings.
                    Assert.Equal("plain text é", System.Text.Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length)));
                }
            }
        }
    }
}
