/*
 * Plays the resource monitor service for the console's tests over remoting. It hands out the
 * settings objects it holds, records every call as a string in Calls and every setting it receives
 * in Sent, and keeps the notice URIs the console registers. Tests call back into the console
 * through Notice. The "Get" methods return this same object under each interface, so a test sees
 * everything through one instance. TestStateManager serves graph data built from the values a test
 * puts into it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using MireZa.Performance;

namespace ResourceMonitorConsole.Tests
{
    /// <summary>
    /// The resource monitor service as the console reaches it over remoting, held by the tests: it
    /// answers with the settings it holds (the console's own setting classes, as the service
    /// sends them), calls the console's notices back, and keeps what the console sends.
    /// </summary>
    public class TestService : MarshalByRefObject, RemoteServerServiceInterface, ResourceManagerInterface,
        PerformanceSettingInterface, PerformanceCollectSettingInterface, ThresholdSettingInterface
    {
        /// <summary>
        /// CheckVersion returns this string as it stands.
        /// </summary>
        public string Version = "5.5";
        /// <summary>
        /// The value every Logon call returns.
        /// </summary>
        public bool LogonResult = true;
        /// <summary>
        /// Moves CurrentTime back, for example by five minutes when set to five minutes.
        /// </summary>
        public TimeSpan ClockBehind = TimeSpan.Zero;
        /// <summary>
        /// The GetSetting calls hand out these objects. The setters only record in Sent, so later
        /// reads still return these.
        /// </summary>
        public ClientResourceManager Resources = new ClientResourceManager();
        public ClientPerformanceSetting PerformanceSetting = new ClientPerformanceSetting();
        public ClientPerformanceCollectSetting CollectSetting = new ClientPerformanceCollectSetting();
        public ClientThresholdSetting ThresholdSetting = new ClientThresholdSetting();
        public ServiceConfiguration Configuration = new ServiceConfiguration();
        /// <summary>
        /// Added by AddReceiveNotice and removed by RemoveReceiveNotice, so a closed console's URI
        /// must be absent.
        /// </summary>
        public readonly List<string> NoticeUris = new List<string>();
        /// <summary>
        /// Text records such as "Logon user password machine", "Logout user" or "RemoveServer group
        /// server".
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Objects in the order they were sent, which is why tests read Last().
        /// </summary>
        public readonly List<object> Sent = new List<object>();
        public TestStateManager StateManager = new TestStateManager();

        /// <summary>
        /// Builds one group with ID 1 holding one server with ID 11, and one built-in indicator
        /// with ID 2. Other tests depend on these IDs.
        /// </summary>
        public TestService()
        {
            Resources.Root.Name = "svc";
            ServerGroupNode group = new ServerGroupNode { ID = 1, Name = "web" };
            group.Add(new ServerNode { ID = 11, Name = "web01", OSID = 19001, IPAddress = "192.0.2.1" });
            Resources.Root.Add(group);
            PerformanceInformation memory = new PerformanceInformation("Physical Memory Space Ratio (%)", PerformanceInformationSettingType.Builtin) { ID = 2 };
            memory.Add(new BuiltinPerformanceInformation(2, 2, ""));
            PerformanceSetting.Add(memory);
            // Only encoded user names are stored, and ServiceConfigDlg shows the Linux one
            // decoded.
            Configuration.ConnectionSettingInformation.LinuxAccount.CryptUserName = Cryptography.EncodeCryptoString("root");
            Configuration.ConnectionSettingInformation.WindowsAccount.CryptUserName = Cryptography.EncodeCryptoString("Administrator");
        }

        public override object InitializeLifetimeService()
        {
            // A null lease keeps the remoting object alive for as long as the tests run.
            return null;
        }

        /// <summary>
        /// The console's notice object at the address it registered.
        /// </summary>
        public ReceiveNotice Notice(string uri)
        {
            // Builds a proxy to the console's notice object by adding the fixed path to the
            // registered URI.
            return (ReceiveNotice)Activator.GetObject(typeof(ReceiveNotice), uri + "/SystemMonitorPerformance/ReceiveNotice");
        }

        public bool Logon(byte[] cryptUser, byte[] cryptPass, string machine)
        {
            // The user and password are decoded before recording. The overload without a machine
            // records its machine as empty text.
            Calls.Add("Logon " + Cryptography.DecodeCryptoString(cryptUser) + " " + Cryptography.DecodeCryptoString(cryptPass) + " " + machine);
            return LogonResult;
        }

        public bool Logon(byte[] cryptUser, byte[] cryptPass)
        {
            return Logon(cryptUser, cryptPass, null);
        }

        public void Logout(byte[] cryptUser, string machine)
        {
            // Only the user is recorded, so the machine name passed in is not checked.
            Calls.Add("Logout " + Cryptography.DecodeCryptoString(cryptUser));
        }

        public void Logout(byte[] cryptUser)
        {
            Logout(cryptUser, null);
        }

        /// <summary>
        /// Each accessor returns this object, so settings sent through any interface end up in the
        /// same Sent list.
        /// </summary>
        public ResourceManagerInterface GetResources() { return this; }
        public PerformanceSettingInterface GetPerformanceSetting() { return this; }
        public PerformanceCollectSettingInterface GetPerformanceCollectSetting() { return this; }
        public ThresholdSettingInterface GetThresholdSetting() { return this; }
        public ServiceConfiguration ServiceConfiguration { get { return Configuration; } }

        public void SetServiceConfiguration(ServiceConfiguration config)
        {
            Sent.Add(config);
        }

        public PerformanceStateManagerInterface GetPerformanceStateManager(string hostname)
        {
            return StateManager;
        }

        public PerformanceStateManagerInterface GetPerformanceStateManager(string hostname, string uri)
        {
            return StateManager;
        }

        /// <summary>
        /// UTC now minus ClockBehind.
        /// </summary>
        public DateTime CurrentTime { get { return DateTime.UtcNow - ClockBehind; } }
        public void ServicePause() { Calls.Add("Pause"); }
        public void ServiceContinue() { Calls.Add("Continue"); }
        public RmServiceStatus Status { get { return RmServiceStatus.Running; } }
        public void ConnectCheck(string server, string uri) { }
        public void AddConsoleUri(string uri) { }
        public void RemoveConsoleUri(string uri) { }

        public void AddReceiveNotice(string server, string uri)
        {
            NoticeUris.Add(uri);
        }

        public void RemoveReceiveNotice(string server, string uri)
        {
            NoticeUris.Remove(uri);
        }

        public string CheckVersion() { return Version; }

        /// <summary>
        /// As the service does, the logon check is answered later, through the console's notice.
        /// </summary>
        public void LogonCheck(string server, string uri)
        {
            // The answer is queued on the thread pool, so it arrives through the notice only after
            // LogonCheck has returned.
            ThreadPool.QueueUserWorkItem(state => Notice(uri).NotifyLogonChecked(server, uri));
        }

        // The resource tree.
        object ResourceManagerInterface.GetSetting() { return Resources; }
        public void ChangeRoot(RootNode node) { Sent.Add(node); }
        public void AddServerGroup(ServerGroupNode node, bool fromPvm) { Sent.Add(node); }
        public void RemoveServerGroup(int serverGroupID, bool fromPvm) { Calls.Add("RemoveServerGroup " + serverGroupID); }
        public void ChangeServerGroup(int serverGroupID, ServerGroupNode node, bool fromPvm) { Sent.Add(node); }
        public void AddServer(int serverGroupID, ServerNode node, bool fromPvm) { Sent.Add(node); }
        public void MoveServer(int fromServerGroupID, int toServerGroupID, int serverID, bool fromPvm) { }
        public void RemoveServer(int serverGroupID, int serverID, bool fromPvm) { Calls.Add("RemoveServer " + serverGroupID + " " + serverID); }
        public void ChangeServer(int serverGroupID, int serverID, ServerNode node, bool fromPvm) { Sent.Add(node); }
        public void ReflectPvmResources() { Calls.Add("ReflectPvmResources"); }
        public void GetPvmInformation(string uri) { }
        public IDictionary GetPvmToPfmPathMapping(bool reverse) { return new Hashtable(); }
        public string RootName { get { return Resources.Root.Name; } }
        public ServerNode[] RemovedServersForClient { get { return new ServerNode[0]; } }
        /// <summary>
        /// Looks up a group by its ID among the root's children.
        /// </summary>
        public ServerGroupNode ServerGroupNode(int serverGroupID) { return (ServerGroupNode)Resources.Root.Node(serverGroupID); }

        /// <summary>
        /// Scans every group's servers and returns null when no server has the ID.
        /// </summary>
        public ServerNode ServerNode(int serverID)
        {
            foreach (ServerGroupNode group in Resources.Root.Nodes)
            {
                foreach (ServerNode server in group.Nodes)
                {
                    if (server.ID == serverID)
                        return server;
                }
            }
            return null;
        }

        // The indicators, collect targets and thresholds.
        object PerformanceSettingInterface.GetSetting() { return PerformanceSetting; }
        /// <summary>
        /// The three settings interfaces each have a GetSetting and a SetSetting, so they are
        /// implemented explicitly.
        /// </summary>
        void PerformanceSettingInterface.SetSetting(object setting) { Sent.Add(setting); }
        public List<PerfCounterInformation> GetPerformanceCounter(int serverID, ProviderType providerType, string categoryName) { return new List<PerfCounterInformation>(); }
        object PerformanceCollectSettingInterface.GetSetting() { return CollectSetting; }
        void PerformanceCollectSettingInterface.SetSetting(object setting) { Sent.Add(setting); }
        object ThresholdSettingInterface.GetSetting() { return ThresholdSetting; }
        void ThresholdSettingInterface.SetSetting(object setting) { Sent.Add(setting); }
    }

    /// <summary>
    /// A graph's data as the service hands it: for each target, the values it was told to give
    /// (Values, one a second from the start the console asked for).
    /// </summary>
    public class TestStateManager : MarshalByRefObject, PerformanceStateManagerInterface
    {
        /// <summary>
        /// One value per point; the point at index i is time-stamped i+1 seconds after Start.
        /// </summary>
        public float[] Values = new float[0];
        public DateTime Start;
        public ArrayList Targets;
        public int Fetches;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Only the targets and the start are kept, and the periods and the read flag are ignored.
        /// This must be called before GetData, which walks Targets.
        /// </summary>
        public void ChangeSetting(ArrayList targets, DateTime startTime, TimeSpan displayPeriod, TimeSpan plotPeriod, bool readFromCollectData)
        {
            Targets = targets;
            Start = startTime;
        }

        /// <summary>
        /// Counts the fetch and gives each target its own array of all Values. For example, with
        /// Values {5, 7} every target gets (Start+1s, 5) and (Start+2s, 7).
        /// </summary>
        public ArrayList GetData()
        {
            Fetches++;
            ArrayList result = new ArrayList();
            foreach (object target in Targets)
            {
                Data[] datas = new Data[Values.Length];
                for (int i = 0; i < Values.Length; i++)
                {
                    datas[i].Time = Start.AddSeconds(i + 1);
                    datas[i].Value = Values[i];
                }
                result.Add(datas);
            }
            return result;
        }

        public void End() { }
    }
}
