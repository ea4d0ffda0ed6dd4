/*
 * Defines the exceptions the web connector throws to answer a request with a given HTTP status.
 * Each subclass fixes the status through its base and builds the message from its arguments, so a
 * throw site passes only parameter names and values. The 400 family all derive from
 * HttpBadRequestException, so catching it covers every invalid-input case; the other classes map
 * directly to 401 through 501. Show renders a single value or a collection as one message
 * fragment.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;

namespace ZenvoNor.WebConnector.Base
{
    /// <summary>
    /// An error the web connector answers with an HTTP status code and its message. The host's
    /// error handler writes both to the response.
    /// </summary>
    public class HttpWebConnectorException : Exception
    {
        /// <summary>
        /// Assigned only in the constructor, so a thrown instance reports the status chosen by its
        /// subclass.
        /// </summary>
        public HttpStatusCode StatusCode { get; private set; }

        /// <summary>
        /// innerException defaults to null, so subclasses without a cause can pass just the status
        /// and message.
        /// </summary>
        public HttpWebConnectorException(HttpStatusCode statusCode, string message, Exception innerException = null)
            : base(message, innerException)
        {
            StatusCode = statusCode;
        }

        /// <summary>
        /// Renders a value for a message: null becomes an empty string, a string or any
        /// non-enumerable value uses ToString, and other sequences are joined with ", ", e.g. a
        /// list of "cpu" and "mem" gives "cpu, mem".
        /// </summary>
        internal static string Show(object value)
        {
            var list = value as IEnumerable;
            // The string test comes first because a string is itself IEnumerable and would
            // otherwise be joined character by character.
            if (value is string || list == null) return value == null ? "" : value.ToString();
            // Each element contributes its own ToString text; a null element contributes empty
            // text between the separators.
            return string.Join(", ", list.Cast<object>());
        }
    }

    // 400
    internal class HttpBadRequestException : HttpWebConnectorException
    {
        /// <summary>
        /// Both constructors fix the status at 400; the second keeps the cause as InnerException.
        /// </summary>
        public HttpBadRequestException(string message) : base(HttpStatusCode.BadRequest, message) { }
        public HttpBadRequestException(string message, Exception innerException) : base(HttpStatusCode.BadRequest, message, innerException) { }
    }

    internal class HttpInvalidArgumentException : HttpBadRequestException
    {
        public HttpInvalidArgumentException(string message) : base(message) { }
        public HttpInvalidArgumentException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class HttpArgumentNullException : HttpBadRequestException
    {
        /// <summary>
        /// A given value is appended in parentheses, e.g. ("Name", 5) gives "Missing parameter:
        /// Name (5)"; with no value only the name appears.
        /// </summary>
        public HttpArgumentNullException(string paramName, object value = null)
            : base(value == null ? string.Format("Missing parameter: {0}", paramName)
                : string.Format("Missing parameter: {0} ({1})", paramName, value)) { }
    }

    internal class HttpArgumentEmptyException : HttpBadRequestException
    {
        public HttpArgumentEmptyException(string paramName, object value)
            : base(string.Format("Empty parameter: {0}", paramName)) { }
    }

    internal class HttpInvalidCidrBlockIPAddressException : HttpBadRequestException
    {
        public HttpInvalidCidrBlockIPAddressException(string paramName, object value)
            : base(string.Format("Invalid CIDR block: {0}={1}", paramName, value)) { }
    }

    internal class HttpInvalidIPAddressRangeException : HttpBadRequestException
    {
        public HttpInvalidIPAddressRangeException(string paramName, object value)
            : base(string.Format("Invalid IP address range: {0}={1}", paramName, value)) { }
    }

    internal class HttpInvalidSubnetMaskException : HttpBadRequestException
    {
        public HttpInvalidSubnetMaskException(string paramName, object value)
            : base(string.Format("Invalid subnet mask: {0}={1}", paramName, value)) { }
    }

    internal class HttpInvalidEnumException : HttpBadRequestException
    {
        public HttpInvalidEnumException(string paramName, object value)
            : base(string.Format("Invalid value: {0}={1}", paramName, value)) { }
    }

    internal class HttpInvalidIntervalException : HttpBadRequestException
    {
        public HttpInvalidIntervalException(string paramName, object value)
            : base(string.Format("Invalid interval: {0}={1}", paramName, value)) { }
    }

    internal class HttpInvalidDateTimeRangeException : HttpBadRequestException
    {
        /// <summary>
        /// The limit is printed as the bound the value failed to reach, after the parameter name
        /// and its value.
        /// </summary>
        public HttpInvalidDateTimeRangeException(string paramName, object value, object limit)
            : base(string.Format("Invalid date and time range: {0}={1}, must be at least {2}", paramName, value, limit)) { }
    }

    internal class HttpInvalidIndicatorException : HttpBadRequestException
    {
        /// <summary>
        /// Show lets one invalid indicator or a whole list appear in the message, e.g. ["a", "b"]
        /// gives "Invalid indicator: a, b".
        /// </summary>
        public HttpInvalidIndicatorException(object indicators)
            : base(string.Format("Invalid indicator: {0}", Show(indicators))) { }
    }

    internal class HttpInvalidMonitoringProfileException : HttpBadRequestException
    {
        public HttpInvalidMonitoringProfileException(string monitoringProfile, object interval)
            : base(string.Format("Invalid monitoring profile: name={0}, interval={1}", monitoringProfile, interval)) { }
    }

    internal class HttpInvalidTemplateTypeException : HttpBadRequestException
    {
        public HttpInvalidTemplateTypeException(object type)
            : base(string.Format("Invalid template type: {0}", type)) { }
    }

    internal class HttpInvalidDiskProfileException : HttpBadRequestException
    {
        /// <summary>
        /// With no extra arguments the text is used as is, so braces in a fixed message cannot make
        /// string.Format throw; otherwise it is a format string, e.g. ("Bad slot {0}", 2) gives
        /// "Bad slot 2".
        /// </summary>
        public HttpInvalidDiskProfileException(string format, params object[] args)
            : base(args.Length == 0 ? format : string.Format(format, args)) { }

        /// <summary>
        /// A call with a string and a WebDiskProfileRequest binds here rather than to the params
        /// overload, because the exact parameter types are the better match.
        /// </summary>
        public HttpInvalidDiskProfileException(string deviceSlot, WebDiskProfileRequest requestType)
            : base(string.Format("Invalid DiskProfile: DeviceSlot={0}, RequestType={1}", deviceSlot, requestType)) { }

        public HttpInvalidDiskProfileException(WebStorageType storageType, object diskType, object requestType)
            : base(string.Format("Invalid DiskProfile: Type={0}, DiskType={1}, RequestType={2}", storageType, diskType, requestType)) { }
    }

    internal class HttpDuplicatedDiskProfileException : HttpBadRequestException
    {
        public HttpDuplicatedDiskProfileException(object deviceSlot)
            : base(string.Format("Duplicated DiskProfile: DeviceSlot={0}", deviceSlot)) { }
    }

    internal class HttpInvalidNetworkProfileException : HttpBadRequestException
    {
        /// <summary>
        /// Same rule as the disk profile form: with no arguments the text is left unformatted.
        /// </summary>
        public HttpInvalidNetworkProfileException(string format, params object[] args)
            : base(args.Length == 0 ? format : string.Format(format, args)) { }

        /// <summary>
        /// Names a whole NIC; the three-argument overload below names one IP address on it by
        /// index, and its message says IPAddress instead.
        /// </summary>
        public HttpInvalidNetworkProfileException(int nicNumber, object requestType)
            : base(string.Format("Invalid NetworkProfile: NicNumber={0}, RequestType={1}", nicNumber, requestType)) { }

        public HttpInvalidNetworkProfileException(int nicNumber, int index, object requestType)
            : base(string.Format("Invalid IPAddress: NicNumber={0}, Index={1}, RequestType={2}", nicNumber, index, requestType)) { }
    }

    internal class HttpDuplicatedNetworkProfileException : HttpBadRequestException
    {
        /// <summary>
        /// The one-argument form reports a repeated NIC number; the two-argument form reports a
        /// repeated IP address index on one NIC.
        /// </summary>
        public HttpDuplicatedNetworkProfileException(int nicNumber)
            : base(string.Format("Duplicated NetworkProfile: NicNumber={0}", nicNumber)) { }

        public HttpDuplicatedNetworkProfileException(int nicNumber, int index)
            : base(string.Format("Duplicated IPAddress: NicNumber={0}, Index={1}", nicNumber, index)) { }
    }

    internal class HttpInvalidNetworkSettingException : HttpBadRequestException
    {
        public HttpInvalidNetworkSettingException(string message) : base(message) { }
    }

    internal class HttpInterVirtualManagerMigrationNotSupportedException : HttpBadRequestException
    {
        public HttpInterVirtualManagerMigrationNotSupportedException(object source, object destination)
            : base(string.Format("Migration between virtual managers not supported: source={0}, destination={1}", source, destination)) { }
    }

    internal class HttpInterDatacenterMigrationNotSupportedException : HttpBadRequestException
    {
        public HttpInterDatacenterMigrationNotSupportedException(string source, string destination)
            : base(string.Format("Migration between datacenters not supported: source={0}, destination={1}", source, destination)) { }
    }

    // 401, 403, 404, 405, 409, 411
    internal class HttpUnauthorizedException : HttpWebConnectorException
    {
        /// <summary>
        /// Each class from here on only fixes its status code and passes the caller's message
        /// through unchanged.
        /// </summary>
        public HttpUnauthorizedException(string message) : base(HttpStatusCode.Unauthorized, message) { }
    }

    internal class HttpForbiddenException : HttpWebConnectorException
    {
        public HttpForbiddenException(string message) : base(HttpStatusCode.Forbidden, message) { }
    }

    internal class HttpNotFoundException : HttpWebConnectorException
    {
        public HttpNotFoundException(string message) : base(HttpStatusCode.NotFound, message) { }
        public HttpNotFoundException(string message, Exception innerException) : base(HttpStatusCode.NotFound, message, innerException) { }
    }

    internal class HttpMethodNotAllowedException : HttpWebConnectorException
    {
        public HttpMethodNotAllowedException(string message) : base(HttpStatusCode.MethodNotAllowed, message) { }
    }

    internal class HttpConflictException : HttpWebConnectorException
    {
        public HttpConflictException(string message) : base(HttpStatusCode.Conflict, message) { }
    }

    internal class HttpLengthRequiredException : HttpWebConnectorException
    {
        public HttpLengthRequiredException(string message) : base(HttpStatusCode.LengthRequired, message) { }
    }

    // 500, 501
    internal class HttpInternalServerErrorException : HttpWebConnectorException
    {
        public HttpInternalServerErrorException(string message) : base(HttpStatusCode.InternalServerError, message) { }
    }

    internal class HttpNotImplementedException : HttpWebConnectorException
    {
        public HttpNotImplementedException(string message) : base(HttpStatusCode.NotImplemented, message) { }
    }
}
