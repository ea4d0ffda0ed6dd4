/*
 * Holds the address and credentials of a performance monitoring manager and converts them between
 * three forms: an "address:port" string, a MonitoringProfile's ExtendedParameters dictionary, and
 * the properties here. Parse and the two factories build an instance from text or from defaults.
 * The profile constructor reads the dictionary, and UpdateExtendedParameters writes it back and
 * flags a password change.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Models
{
    public class SysmonEndPoint
    {
        #region Const

        private const string SysmonPerfManagerNameKey = "SysmonPerfManagerName";
        private const string SysmonPerfPortNoKey = "SysmonPerfPortNo";
        private const string SysmonPerfAccountNameKey = "SysmonPerfAccountName";
        private const string SysmonPerfAccountPasswordKey = "SysmonPerfAccountPassword";
        private const string SysmonPerfUpdatePasswordKey = "SysmonPerfUpdatePassword";
        private const string SysmonDefaultManagerName = "127.0.0.1";
        private const int SysmonDefaultPort = 26200;

        #endregion

        #region Static Method

        public static SysmonEndPoint Parse(string endPoint)
        {
            if (endPoint.IsBlank())
            {
                return NewDefaultEndPoint();
            }
            // The lazy first group allows ":", which lets IPv6 text through: "::1:26200" splits
            // into "::1" and "26200". Host names pass the pattern but fail the IP check below.
            var m = Regex.Match(endPoint, @"\A([a-zA-Z0-9%.:-]+?):(\d+)\z");
            if (!m.Success)
            {
                throw new ArgumentException(string.Format("Invalid endpoint format: {0}", endPoint));
            }
            var address = m.Groups[1].Value;
            // The pattern always has two groups, so port is never null here.
            var port = m.Groups.Count == 3 ? m.Groups[2].Value : null;
            IPAddress addr;
            if (!IPAddress.TryParse(address, out addr))
            {
                throw new ArgumentException(string.Format("Invalid IP address format: {0}", address));
            }
            // int.Parse throws OverflowException on a very long run of digits. Port 0 passes the
            // range check, and the constructor turns it into 26200.
            var p = port == null ? 0 : int.Parse(port);
            if (p < 0 || p > 65535)
            {
                throw new ArgumentException(string.Format("Invalid port range: {0}", port));
            }
            // addr.ToString() stores the address in IPAddress's own text form, which can differ
            // from the text that was typed.
            return new SysmonEndPoint(addr.ToString(), p);
        }

        public static SysmonEndPoint NewNullEndPoint()
        {
            // A null manager name makes GetEndPointAddress return null, marking the endpoint as
            // unset.
            return new SysmonEndPoint(null, 0);
        }

        public static SysmonEndPoint NewDefaultEndPoint()
        {
            return new SysmonEndPoint(SysmonDefaultManagerName, SysmonDefaultPort);
        }

        #endregion

        #region Property

        public string ManagerName { get; set; } // Manager host name
        public int PortNo { get; set; } // Manager port number (26200)
        public string Account { get; set; }
        public string Password { get; set; }

        #endregion

        #region Public Method

        public SysmonEndPoint(MonitoringProfile monitoringProfile)
        {
            var p = monitoringProfile.ExtendedParameters;
            // Without ExtendedParameters, every property stays null or 0. Unlike the other
            // constructor, this one does not replace a PortNo of 0 with the default.
            if (p != null)
            {
                ManagerName = p.SafeGetValue(SysmonPerfManagerNameKey);
                PortNo = p.SafeGetValue(SysmonPerfPortNoKey).ToInt32(10);
                Account = p.SafeGetValue(SysmonPerfAccountNameKey);
                Password = Encoding.Decode(p.SafeGetValue(SysmonPerfAccountPasswordKey));
            }
        }

        public SysmonEndPoint(string managerName, int port)
        {
            ManagerName = managerName;
            // Zero means "not given" and maps to 26200.
            PortNo = port == 0 ? SysmonDefaultPort : port;
        }

        public void UpdateExtendedParameters(MonitoringProfile monitoringProfile)
        {
            if (monitoringProfile.ExtendedParameters == null)
            {
                monitoringProfile.ExtendedParameters = new Dictionary<string, string>();
            }
            var p = monitoringProfile.ExtendedParameters;
            if (ManagerName.IsNotBlank()) // Exists?
            {
                p[SysmonPerfManagerNameKey] = ManagerName;
                p[SysmonPerfPortNoKey] = PortNo.ToString();
            }
            else
            {
                // Without a manager name, both keys are set to null rather than removed from the
                // dictionary.
                p[SysmonPerfManagerNameKey] = null;
                p[SysmonPerfPortNoKey] = null;
            }
            p[SysmonPerfAccountNameKey] = Account ?? "";
            var newPasswd = Password ?? "";
            // The stored password must be read before the next line overwrites it. When the
            // passwords match, any existing update flag is left as it is.
            if (newPasswd != p.SafeGetValue(SysmonPerfAccountPasswordKey)) // Changed?
            {
                p[SysmonPerfUpdatePasswordKey] = "true";
            }
            p[SysmonPerfAccountPasswordKey] = newPasswd;
        }

        public string GetEndPointAddress()
        {
            if (ManagerName.IsBlank())
            {
                return null;
            }
            // A PortNo of 0 is only possible through the profile constructor; in that case the
            // address is the bare name.
            if (PortNo == 0)
            {
                return ManagerName;
            }
            return string.Format("{0}:{1}", ManagerName, PortNo);
        }

        #endregion
    }
}
