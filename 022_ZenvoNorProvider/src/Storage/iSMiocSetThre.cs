/*
 * Builds the iSMioc setthre command line for one pool. -busyratio is always included, so an unset
 * Threshold is sent as 0, and Threshold 70 for pool P1 gives "iSMioc setthre -poolname P1
 * -busyratio 70".
 */
using System.Net.Sockets;
using ZenvoNor.Encrypt;
using System.Xml.Serialization;
using Renci.SshNet;

namespace ZenvoNor.Provider.Storage
{
    public class iSMiocSetThre : iSMPoolCommand
    {
        public int Threshold;

        public override string CommandBaseString { get { return "iSMioc setthre"; } }

        public override string CommandString
        {
            get
            {
                return string.Format(
                    "{0} -poolname {1} -busyratio {2}"
                    , CommandBaseString
                    , PoolName
                    , Threshold
                    );
            }
        }

        public iSMiocSetThre(iSMCLISshConnection conn, string poolName)
            : base(conn, poolName)
        {
        }
    }
}
