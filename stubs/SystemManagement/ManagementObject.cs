// Stand-in for System.Management's ManagementBaseObject, ManagementObject, ManagementException and
// ManagementStatus: an object of the ManagementInventory (class name and properties) and the calls
// of its class's methods.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace System.Management
{
    public class ManagementBaseObject : IDisposable
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementBaseObject(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; private set; }

        public object this[string propertyName]
        {
            get
            {
                object value;
                lock (properties)
                {
                    if (!properties.TryGetValue(propertyName, out value)) throw new ManagementException(ManagementStatus.NotFound);
                }
                return value;
            }
            set { lock (properties) properties[propertyName] = value; }
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(string className) : base(className)
        {
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            return new ManagementBaseObject("__PARAMETERS");
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            return ManagementInventory.Invoke(this, methodName, inParameters);
        }
    }

    public class InvokeMethodOptions
    {
    }

    public enum ManagementStatus
    {
        NoError = 0,
        Failed = unchecked((int)0x80041001),
        NotFound = unchecked((int)0x80041002),
        InvalidNamespace = unchecked((int)0x8004100E),
        NotSupported = unchecked((int)0x8004100C),
        InvalidQuery = unchecked((int)0x80041017),
        InvalidMethod = unchecked((int)0x8004102E),
    }

    public class ManagementException : ExternalException
    {
        public ManagementException(ManagementStatus errorCode)
            : base("WMI: " + errorCode, (int)errorCode)
        {
            ErrorCode = errorCode;
        }

        public new ManagementStatus ErrorCode { get; private set; }
    }
}
