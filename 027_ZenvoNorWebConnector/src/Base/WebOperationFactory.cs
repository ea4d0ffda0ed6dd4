using System;
using System.Linq;
using System.Reflection;
using ZenvoNor.WebConnector.Utils;

namespace ZenvoNor.WebConnector.Base
{
    /// <summary>
    /// Builds the operation that serves the request's API version: among T and its subclasses,
    /// the class whose SupportedVersion range holds the version named by the request's
    /// version header, else by the setting DefaultAPIVersion, else the newest.
    /// </summary>
    internal static class WebOperationFactory
    {
        public static T Create<T>() where T : IWebOperation
        {
            return Create<T>(Type.EmptyTypes, new object[0]);
        }

        public static T Create<T>(Type[] types, object[] values) where T : IWebOperation
        {
            ApiVersion version = GetRequestedVersion();
            Type type = typeof(T).Assembly.GetTypes()
                .Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract)
                .FirstOrDefault(t => SupportedVersionAttribute.Get(t) != null && SupportedVersionAttribute.Get(t).Supports(version));
            if (type == null)
            {
                throw new HttpNotFoundException(string.Format("Operation not supported in API version {0}: {1}",
                    (int)version, typeof(T).Name));
            }
            ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, types, null);
            try
            {
                return (T)constructor.Invoke(values);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// "2015-12-01" and "20151201" name the same version; a version the connector does not
        /// know is a bad request.
        /// </summary>
        internal static ApiVersion GetRequestedVersion()
        {
            string value = WcfUtils.GetHttpHeader(Constants.SscApiVersionHeader);
            if (string.IsNullOrWhiteSpace(value))
            {
                value = Config.Default.DefaultApiVersion;
            }
            if (string.IsNullOrWhiteSpace(value))
            {
                return ApiVersion.Newest;
            }
            return ParseVersion(value);
        }

        internal static ApiVersion ParseVersion(string value)
        {
            int number;
            if (int.TryParse(value.Trim().Replace("-", ""), out number)
                && Enum.IsDefined(typeof(ApiVersion), number))
            {
                return (ApiVersion)number;
            }
            throw new HttpBadRequestException(string.Format("Unsupported API version: {0}", value));
        }
    }
}
