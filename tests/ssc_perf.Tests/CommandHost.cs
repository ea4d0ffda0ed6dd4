using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using MireZa.Performance;
using Xunit;

namespace ssc_perf.Tests
{
    [CollectionDefinition("ssc_perf")]
    public class CommandCollection : ICollectionFixture<CommandHost>
    {
    }

    /// <summary>
    /// A remoting channel at the service's default address (127.0.0.1:26200, where `add` and the
    /// commands without -server/-port go), on which each run offers its TestService, and the run
    /// of ssc_perf itself (PfmCommand.Main), with its output kept.
    /// </summary>
    public class CommandHost : IDisposable
    {
        public const int Port = CommandConst.DefaultPort;
        private readonly TcpChannel _Channel;

        public CommandHost()
        {
            BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
            IDictionary props = new Hashtable { { "port", Port }, { "name", "service" }, { "bindTo", "127.0.0.1" } };
            _Channel = new TcpChannel(props, null, provider);
            ChannelServices.RegisterChannel(_Channel, false);
            RemotingConfiguration.ApplicationName = "SystemMonitorPerformance";
        }

        /// <summary>
        /// Runs ssc_perf with the arguments against the service and returns its output lines.
        /// </summary>
        public string[] Run(TestService service, params string[] args)
        {
            if (service != null)
                RemotingServices.Marshal(service, "Service");
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                typeof(PfmCommand).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
                if (service != null)
                    RemotingServices.Disconnect(service);
            }
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        public void Dispose()
        {
            ChannelServices.UnregisterChannel(_Channel);
        }
    }
}
