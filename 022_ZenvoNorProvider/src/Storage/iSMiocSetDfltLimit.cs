/*
 * Builds the iSMioc setdfltlimit command line for one pool, adding each limit option only when its
 * value is set. Example: pool P1 with LimitDefault 500 and ReservationDefault null gives "iSMioc
 * setdfltlimit -poolname P1 -upperlimit 500". With both null, only the pool name is passed.
 */
using System.Net.Sockets;
using ZenvoNor.Encrypt;
using System.Xml.Serialization;
using Renci.SshNet;

namespace ZenvoNor.Provider.Storage
{
    public class iSMiocSetDfltLimit : iSMPoolCommand
    {
        public int? LimitDefault = null;
        public int? ReservationDefault = null;

        public override string CommandBaseString { get { return "iSMioc setdfltlimit"; } }

        public override string CommandString
        {
            get
            {
                return string.Format(
                    "{0} -poolname {1}{2}{3}"
                    , CommandBaseString
                    , PoolName
                    , LimitDefault != null ? string.Format(" -upperlimit {0}", LimitDefault) : ""
                    , ReservationDefault != null ? string.Format(" -lowerlimit {0}", ReservationDefault) : ""
                    );
            }
        }

        public iSMiocSetDfltLimit(iSMCLISshConnection conn, string poolName)
            : base(conn, poolName)
        {
        }
    }
}
