using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace MireZa.Performance
{
    /// <summary>
    /// Base of the commands: the parameters, the output, and the connection to the resource
    /// monitor service (-server, -port, -user, -password).
    /// </summary>
    public abstract class CommonCommand
    {
        /// <summary>
        /// Request parameters.
        /// </summary>
        protected Parameters parameter;
        /// <summary>
        /// Output to the user.
        /// </summary>
        protected MessageDeclarer showMessage;
        /// <summary>
        /// The service, after Logon.
        /// </summary>
        protected RemoteServerServiceInterface remoteService;

        private string server = CommandConst.DefaultServer;
        private int port = CommandConst.DefaultPort;
        private string userName = string.Empty;
        private string passWord = string.Empty;
        private byte[] cryptUser;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="p">Request parameters.</param>
        protected CommonCommand(Parameters p)
        {
            this.parameter = p;
            this.showMessage = MessageDeclarer.Instance;
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        public abstract void Do();

        /// <summary>
        /// The values of an option, or null when it is not given.
        /// </summary>
        /// <param name="key">option name without the dash</param>
        /// <returns>values</returns>
        protected List<string> GetOptionValue(string key)
        {
            List<string> value;
            if (this.parameter == null || !this.parameter.ArgTable.TryGetValue(key, out value))
                return null;
            return value;
        }

        /// <summary>
        /// Get -server, -user and -password.
        /// </summary>
        protected void GetLogonInformation()
        {
            this.server = GetFirstValue("server", this.server);
            this.userName = GetFirstValue("user", this.userName);
            this.passWord = GetFirstValue("password", this.passWord);
        }

        private string GetFirstValue(string key, string defaultValue)
        {
            List<string> value = GetOptionValue(key);
            return (value == null || value.Count == 0) ? defaultValue : value[0];
        }

        /// <summary>
        /// Get -port.
        /// </summary>
        protected void GetServerPort()
        {
            List<string> value = GetOptionValue("port");
            if (value == null)
                return;
            int portNo;
            if (value.Count != 1 || !int.TryParse(value[0], out portNo) || portNo <= 0 || portNo > 65535)
                throw new ParameterException(string.Format(CommandStr.ErrArgumentValueMismatch, "port"));
            this.port = portNo;
        }

        /// <summary>
        /// Connect to the service and log on.
        /// </summary>
        protected void Logon()
        {
            Logger.TraceWriteLine(true, "Logon", "{0}:{1} {2}", this.server, this.port, this.userName);
            try
            {
                if (ChannelServices.GetChannel("tcp") == null)
                    ChannelServices.RegisterChannel(new TcpClientChannel(), false);
                string uri = "tcp://" + this.server + ":" + this.port.ToString() + "/SystemMonitorPerformance/Service";
                this.remoteService = (RemoteServerServiceInterface)Activator.GetObject(typeof(RemoteServerServiceInterface), uri);
                byte[] user = Cryptography.EncodeCryptoString(this.userName);
                if (!this.remoteService.Logon(user, Cryptography.EncodeCryptoString(this.passWord)))
                    throw new ConnectionException(RmClient.ErrLogonError);
                this.cryptUser = user;
            }
            catch (RemotingException e)
            {
                // Mono's channel reports a service it cannot reach this way.
                Logger.TraceWriteLine(e.Message, e.StackTrace);
                throw new ConnectionException(CommandStr.ErrShowPerfDataDisconnectService);
            }
            finally
            {
                Logger.TraceWriteLine(false, "Logon");
            }
        }

        /// <summary>
        /// Log off when logged on.
        /// </summary>
        protected void Logout()
        {
            if (this.cryptUser == null)
                return;
            try
            {
                this.remoteService.Logout(this.cryptUser);
            }
            catch (Exception e)
            {
                Logger.TraceWriteLine(e.Message, e.StackTrace);
            }
            this.cryptUser = null;
        }
    }
}
