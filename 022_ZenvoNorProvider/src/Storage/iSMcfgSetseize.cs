/*
 * Builds the iSMcfg setseize command line from Mode and IsForce, printing the enum member name as
 * it is; e.g. Mode on with IsForce true gives "iSMcfg setseize -mode on -force".
 */
using System.Collections.Generic;
using System.Net.Sockets;
using ZenvoNor.Encrypt;
using System.Xml.Serialization;
using Renci.SshNet;

namespace ZenvoNor.Provider.Storage
{
    public class iSMcfgSetseize : iSMCLICommand
    {
        public enum SeizeMode
        {
            on = 0,
            off = 1,
        }

        public SeizeMode Mode = SeizeMode.off;
        public bool IsForce = false;

        public override string CommandBaseString { get { return "iSMcfg setseize"; } }

        public override string CommandString { get { return string.Format(
            "{0} -mode {1}{2}"
            , CommandBaseString
            , Mode.ToString()
            , IsForce ? " -force" : ""
            ); }
        }

        public iSMcfgSetseize(iSMCLISshConnection conn)
            : base(conn)
        {
            // Puts exit status 1 into RetryErrorList, which comes from the base class, for this
            // command.
            RetryErrorList = new List<int> { 1 };
        }
    }
}
