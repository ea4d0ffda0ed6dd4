/*
 * Builds the iSMioc setmode command line for one pool, turning each nullable flag into an on/off
 * option.
 */
using System.Net.Sockets;
using ZenvoNor.Encrypt;
using System.Xml.Serialization;
using Renci.SshNet;

namespace ZenvoNor.Provider.Storage
{
    public class iSMiocSetMode : iSMPoolCommand
    {
        /// <summary>
        /// Both flags start as false rather than null, so by default both options are sent as off,
        /// e.g. "iSMioc setmode -poolname P1 -uppermode off -lowermode off". Set a flag to null to
        /// leave its option out.
        /// </summary>
        public bool? LimitControl = false;
        public bool? ReservationControl = false;

        public override string CommandBaseString { get { return "iSMioc setmode"; } }

        public override string CommandString
        {
            get
            {
                return string.Format(
                    "{0} -poolname {1}{2}{3}"
                    , CommandBaseString
                    , PoolName
                    , LimitControl != null ? string.Format(" -uppermode {0}", ((bool)LimitControl) ? "on" : "off") : ""
                    , ReservationControl != null ? string.Format(" -lowermode {0}", ((bool)ReservationControl) ? "on" : "off") : ""
                    );
            }
        }

        public iSMiocSetMode(iSMCLISshConnection conn, string poolName)
            : base(conn, poolName)
        {
        }
    }
}
