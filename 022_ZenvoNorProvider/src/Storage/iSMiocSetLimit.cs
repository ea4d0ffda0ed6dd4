/*
 * Builds the iSMioc setlimit command line for one volume, identified by the number given to the
 * constructor. Each optional setting is appended only when it is non-null, and LDNumber is printed
 * with default decimal formatting.
 */
using System.Net.Sockets;
using ZenvoNor.Encrypt;
using System.Xml.Serialization;
using Renci.SshNet;

namespace ZenvoNor.Provider.Storage
{
    public class iSMiocSetLimit : iSMCLICommand
    {
        public int LDNumber { get; private set; }
        public int? Limit = null;
        public int? Reservation = null;
        /// <summary>
        /// Null leaves out -upperreport, while true and false print on and off. Example: LD 16 with
        /// Limit 1000 and LimitReport true gives "iSMioc setlimit -ldn 16 -upperlimit 1000
        /// -upperreport on".
        /// </summary>
        public bool? LimitReport = null;

        public override string CommandBaseString { get { return "iSMioc setlimit"; } }

        public override string CommandString
        {
            get
            {
                return string.Format(
                    "{0} -ldn {1}{2}{3}{4}"
                    , CommandBaseString
                    , LDNumber
                    , Limit != null ? string.Format(" -upperlimit {0}", Limit) : ""
                    , Reservation != null ? string.Format(" -lowerlimit {0}", Reservation) : ""
                    , LimitReport != null ? string.Format(" -upperreport {0}", ((bool)LimitReport) ? "on" : "off") : ""
                    );
            }
        }

        public iSMiocSetLimit(iSMCLISshConnection conn, int ldNumber)
            : base(conn)
        {
            LDNumber = ldNumber;
        }
    }
}
