using System;

namespace ZenvoNor.WebConnector.Base
{
    /// <summary>
    /// The range of API versions an operation class serves. WebOperationFactory picks, among an
    /// operation and its subclasses, the one whose range holds the requested version.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    internal class SupportedVersionAttribute : Attribute
    {
        public ApiVersion MinApiVersion { get; private set; }

        public ApiVersion MaxApiVersion { get; private set; }

        public SupportedVersionAttribute(ApiVersion minApiVersion, ApiVersion maxApiVersion)
        {
            MinApiVersion = minApiVersion;
            MaxApiVersion = maxApiVersion;
        }

        public bool Supports(ApiVersion version)
        {
            return MinApiVersion <= version && version <= MaxApiVersion;
        }

        public static SupportedVersionAttribute Get(Type type)
        {
            return (SupportedVersionAttribute)GetCustomAttribute(type, typeof(SupportedVersionAttribute), false);
        }

        public static SupportedVersionAttribute Get(object operation)
        {
            return Get(operation.GetType());
        }
    }
}
