using System;
using System.Configuration;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// A request carries "Authorization: SharedKeyLite &lt;AccessKeyId&gt;:&lt;Signature&gt;", the
    /// signature being the Base64 of the HMAC-SHA256, keyed with the secret access key, of
    /// "METHOD\r\nDate\r\npath?query" (the Date header as sent, empty if none). The key pair is
    /// the connector's setting (appSettings AccessKeyId and SecretAccessKey) and is the account
    /// the connector signs in to the management server with.
    /// </summary>
    public partial class AuthorizeLogic
    {
        public UcCredential Authorize(string httpMethod, string path, string date, string authorization, string clientEndPoint)
        {
            string accessKeyId = ConfigurationManager.AppSettings[AccessKeyId];
            string secretAccessKey = ConfigurationManager.AppSettings[SecretAccessKey];
            if (string.IsNullOrEmpty(accessKeyId) || string.IsNullOrEmpty(secretAccessKey) || authorization == null)
            {
                throw new HttpAccessDeniedException();
            }

            var m = AuthorizationHeaderRegex.Match(authorization.Trim());
            SignatureVersion version;
            if (!m.Success || !Enum.TryParse(m.Groups[1].Value, false, out version) || version != SignatureVersion.SharedKeyLite)
            {
                throw new HttpAccessDeniedException();
            }

            string stringToSign = httpMethod + CRLF + (date ?? "") + CRLF + path;
            string signature = EncodeBase64(EncodeHmacSha256(secretAccessKey, stringToSign));
            if (m.Groups[2].Value != accessKeyId || m.Groups[3].Value != signature)
            {
                if (Logger != null)
                {
                    Logger.Warn("Access denied: id={0}, from {1}", m.Groups[2].Value, clientEndPoint);
                }
                throw new HttpAccessDeniedException();
            }
            return new UcCredential(accessKeyId, secretAccessKey, clientEndPoint);
        }
    }
}
