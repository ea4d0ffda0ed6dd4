/*
 * Answers as the remote resource monitor service the program talks to, serving every interface it
 * asks for from this one object and recording what it is handed. Logon and Logout append to Calls.
 * The indicator setting is read from PerformanceSetting and each save is appended to Saved, while
 * the path mapping always comes from PathMapping. Graph data needs ChangeSetting before GetData:
 * the first keeps the targets, start and plot period, and the second builds one series per kept
 * target from Values. Members the commands don't need return null or fixed values, or do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MireZa.Performance;

namespace ssc_perf.Tests
{
    /// <summary>
    /// The resource monitor service as ssc_perf reaches it over remoting, held by the tests: it
    /// answers with the indicators and path mapping it holds, hands out graph data, and keeps what
    /// it is called with.
    /// </summary>
    public class TestService : MarshalByRefObject, RemoteServerServiceInterface, ResourceManagerInterface,
        PerformanceSettingInterface, PerformanceStateManagerInterface
    {
        /// <summary>
        /// What every Logon returns; false makes the program's logon fail.
        /// </summary>
        public bool LogonResult = true;
        public ClientPerformanceSetting PerformanceSetting = new ClientPerformanceSetting();
        public Hashtable PathMapping = new Hashtable();
        /// <summary>
        /// Logon, Logout and the indicator GetSetting in call order, with user and password decoded
        /// so tests compare plain text.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// One entry per SetSetting call, holding the setting exactly as the program sent it.
        /// </summary>
        public readonly List<ClientPerformanceSetting> Saved = new List<ClientPerformanceSetting>();
        /// <summary>
        /// Set only by ChangeSetting; GetData reads Count from it, so it must be called after
        /// ChangeSetting.
        /// </summary>
        public ArrayList Targets;
        public DateTime Start;
        public TimeSpan Plot;
        /// <summary>
        /// The series for the first target; each later target adds its index to every value.
        /// </summary>
        public float[] Values = new float[0];

        /// <summary>
        /// A null lease keeps the remoted object alive for as long as its application domain, so it
        /// doesn't expire mid-test.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public bool Logon(byte[] cryptUser, byte[] cryptPass, string machine)
        {
            Calls.Add("Logon " + Cryptography.DecodeCryptoString(cryptUser) + " " + Cryptography.DecodeCryptoString(cryptPass));
            return LogonResult;
        }

        /// <summary>
        /// The overloads without a machine pass null and record the same call text.
        /// </summary>
        public bool Logon(byte[] cryptUser, byte[] cryptPass) { return Logon(cryptUser, cryptPass, null); }
        public void Logout(byte[] cryptUser, string machine) { Calls.Add("Logout " + Cryptography.DecodeCryptoString(cryptUser)); }
        public void Logout(byte[] cryptUser) { Logout(cryptUser, null); }
        /// <summary>
        /// Both getters return this object, so the resource and indicator interfaces below serve
        /// the same recorded state.
        /// </summary>
        public ResourceManagerInterface GetResources() { return this; }
        public PerformanceSettingInterface GetPerformanceSetting() { return this; }
        public PerformanceCollectSettingInterface GetPerformanceCollectSetting() { return null; }
        public ThresholdSettingInterface GetThresholdSetting() { return null; }
        public ServiceConfiguration ServiceConfiguration { get { return null; } }
        public void SetServiceConfiguration(ServiceConfiguration config) { }
        public PerformanceStateManagerInterface GetPerformanceStateManager(string hostname) { return this; }
        public PerformanceStateManagerInterface GetPerformanceStateManager(string hostname, string uri) { return this; }
        public DateTime CurrentTime { get { return DateTime.UtcNow; } }
        public void ServicePause() { }
        public void ServiceContinue() { }
        public RmServiceStatus Status { get { return RmServiceStatus.Running; } }
        public void ConnectCheck(string server, string uri) { }
        public void AddConsoleUri(string uri) { }
        public void RemoveConsoleUri(string uri) { }
        public void AddReceiveNotice(string server, string uri) { }
        public void RemoveReceiveNotice(string server, string uri) { }
        public string CheckVersion() { return "5.5"; }
        public void LogonCheck(string server, string uri) { }

        // The resource tree: only the management server's paths are asked for.
        object ResourceManagerInterface.GetSetting() { return null; }
        public void ChangeRoot(RootNode node) { }
        public void AddServerGroup(ServerGroupNode node, bool fromPvm) { }
        public void RemoveServerGroup(int serverGroupID, bool fromPvm) { }
        public void ChangeServerGroup(int serverGroupID, ServerGroupNode node, bool fromPvm) { }
        public void AddServer(int serverGroupID, ServerNode node, bool fromPvm) { }
        public void MoveServer(int fromServerGroupID, int toServerGroupID, int serverID, bool fromPvm) { }
        public void RemoveServer(int serverGroupID, int serverID, bool fromPvm) { }
        public void ChangeServer(int serverGroupID, int serverID, ServerNode node, bool fromPvm) { }
        public void ReflectPvmResources() { }
        public void GetPvmInformation(string uri) { }
        /// <summary>
        /// The same table is returned whatever reverse is, so its keys are always management-server
        /// paths.
        /// </summary>
        public IDictionary GetPvmToPfmPathMapping(bool reverse) { return PathMapping; }
        /// <summary>
        /// Mapped paths begin with this name, which the expected targets show replaced by the host
        /// prefix.
        /// </summary>
        public string RootName { get { return "Root"; } }
        public ServerNode[] RemovedServersForClient { get { return new ServerNode[0]; } }
        public ServerGroupNode ServerGroupNode(int serverGroupID) { return null; }
        public ServerNode ServerNode(int serverID) { return null; }

        // The indicators.
        object PerformanceSettingInterface.GetSetting() { Calls.Add("GetSetting"); return PerformanceSetting; }
        void PerformanceSettingInterface.SetSetting(object setting) { Saved.Add((ClientPerformanceSetting)setting); }
        public List<PerfCounterInformation> GetPerformanceCounter(int serverID, ProviderType providerType, string categoryName) { return null; }

        // The graph data: for each target, Values one plot period apart from the start asked for.
        public void ChangeSetting(ArrayList targets, DateTime startTime, TimeSpan displayPeriod, TimeSpan plotPeriod, bool readFromCollectData)
        {
            Targets = targets;
            Start = startTime;
            Plot = plotPeriod;
        }

        public ArrayList GetData()
        {
            ArrayList result = new ArrayList();
            for (int t = 0; t < Targets.Count; t++)
            {
                Data[] datas = new Data[Values.Length];
                for (int i = 0; i < Values.Length; i++)
                {
                    // Point i sits (i + 1) plot periods after Start: with a one-minute plot, the
                    // first point is at Start + 1 minute, not at Start.
                    datas[i].Time = Start.AddTicks(Plot.Ticks * (i + 1));
                    // Target t's values are shifted by t. With Values {1.5, 2.5} and two targets,
                    // the second target gets 2.5 and 3.5.
                    datas[i].Value = Values[i] + t;
                }
                result.Add(datas);
            }
            return result;
        }

        public void End() { }
    }
}
