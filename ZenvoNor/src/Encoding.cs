using System;

namespace ZenvoNor
{
    /// <summary>
    /// The encoding in which the suite stores passwords (registry values, configuration DB
    /// columns): Encode turns the plain text into the stored form, Decode turns it back.
    /// The stored form is the Base64 text of the password's UTF-8 bytes.
    /// </summary>
    public static class Encoding
    {
        public static string Encode(string plain)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(plain));
        }

        /// <summary>
        /// No stored password (null) is none.
        /// </summary>
        public static string Decode(string encoded)
        {
            return encoded == null ? null : System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
        }
    }
}
