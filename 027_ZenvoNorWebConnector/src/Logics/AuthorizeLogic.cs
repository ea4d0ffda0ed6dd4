/*
 * Holds authentication helpers: HMAC-SHA256 over the UTF-8 bytes of a key and a message, and
 * Base64 text of the resulting bytes.
 */
namespace ZenvoNor.WebConnector.Logics
{
    using RestApi;
    using System;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;

    public partial class AuthorizeLogic : LogicBase, IAuthorizeLogic, ILogic
    {
        /// <summary>
        /// Splits a header value into three groups: the first non-space token, the text after the
        /// whitespace up to the first colon, and the rest. Scheme id:abc:def gives Scheme, id and
        /// abc:def.
        /// </summary>
        private static readonly Regex AuthorizationHeaderRegex = new Regex(@"\A(\S+)\s+([^:]+):(.+)\z");
        private const string AccessKeyId = "AccessKeyId";                   // アクセスID
        private const string SecretAccessKey = "SecretAccessKey";           // アクセスキー
        private const string CRLF = "\r\n";

        #region 認証
        internal string EncodeBase64(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        internal byte[] EncodeHmacSha256(string key, string message)
        {
            var keyBytes = Encoding.UTF8.GetBytes(key);
            var messageBytes = Encoding.UTF8.GetBytes(message);

            var hmac = new HMACSHA256(keyBytes);
            return hmac.ComputeHash(messageBytes);
        }
        #endregion
    }
}
