using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// A program run in a VM's guest OS through the guest operations (VMware Tools), with the
    /// guest's account: Execute starts it, WaitForProcess waits for its end, GetOutput answers its
    /// exit code.
    /// </summary>
    internal class GuestOsCommand
    {
        internal readonly VirtualMachine Vm;
        internal readonly GuestOsAuth Auth;
        protected readonly GuestProcessManager ProcessManager;
        protected GuestProgramSpec Spec;
        private long pid = -1;
        private GuestProcessInfo ended;

        /// <summary>The environment the program runs with (name, value).</summary>
        internal readonly Dictionary<string, string> EnvironmentVariables = new Dictionary<string, string>();

        internal GuestOsCommand(VirtualMachine vm, GuestOsAuth auth, GuestProgramSpec spec)
        {
            this.Vm = vm;
            this.Auth = auth;
            this.Spec = spec;
            GuestOperationsManager refs = new GuestOperationsManager(vm.Conn, vm.Conn.ServiceContent.guestOperationsManager);
            refs.RefreshAll();
            this.ProcessManager = new GuestProcessManager(vm.Conn, refs.ProcessManager);
        }

        /// <summary>
        /// A command that is given its program later, with the guest's environment read now.
        /// </summary>
        internal GuestOsCommand(VirtualMachine vm, GuestOsAuth auth, GuestFileManager fileManager, GuestProcessManager processManager)
        {
            this.Vm = vm;
            this.Auth = auth;
            this.ProcessManager = processManager;
            foreach (string variable in processManager.ReadEnvironmentVariableInGuest(vm, auth.Create(), null) ?? new string[0])
            {
                int i = variable.IndexOf('=');
                if (i > 0)
                {
                    this.EnvironmentVariables[variable.Substring(0, i)] = variable.Substring(i + 1);
                }
            }
        }

        internal void UpdateEnvironmentVar(Dictionary<string, string> variables)
        {
            foreach (var item in variables)
            {
                this.EnvironmentVariables[item.Key] = item.Value;
            }
        }

        /// <summary>Starts the program (again, when it ran before).</summary>
        internal virtual void Execute()
        {
            this.Spec.envVariables = this.EnvironmentVariables.Select(v => v.Key + "=" + v.Value).ToArray();
            this.ended = null;
            this.pid = this.ProcessManager.StartProgramInGuest(this.Vm, this.Auth.Create(), this.Spec);
            Logger.Out.Trace1("Started [{0} {1}] pid {2}", this.Spec.programPath, this.Spec.arguments, this.pid);
        }

        /// <summary>Whether the program has ended, as the guest reports it now.</summary>
        internal bool HasEnded
        {
            get
            {
                if (this.ended == null)
                {
                    GuestProcessInfo info = this.ProcessManager.ListProcessesInGuest(this.Vm, this.Auth.Create(), new long[] { this.pid }).FirstOrDefault();
                    if (info != null && info.endTimeSpecified)
                    {
                        this.ended = info;
                    }
                }
                return this.ended != null;
            }
        }

        /// <summary>Waits up to the seconds given for the program to end.</summary>
        internal void WaitForProcess(int timeout)
        {
            DateTime limit = DateTime.Now.AddSeconds(timeout);
            while (!this.HasEnded)
            {
                if (DateTime.Now > limit)
                {
                    throw new TimeoutException(string.Format(Resource.GuestProgramTimeout, this.Spec.programPath, this.Vm.Name));
                }
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>The program's exit code, once it has ended within the seconds given.</summary>
        internal int GetOutput(int timeout)
        {
            this.WaitForProcess(timeout);
            return this.ended.exitCode;
        }
    }

    /// <summary>
    /// The check that a guest's OS services run, as a start or reboot waits for it: a query of the
    /// services' state run in the guest (PowerShell on Windows, systemctl elsewhere) again until
    /// every service runs. As a condition (SuspendUntil) it holds once a query found them all
    /// running.
    /// </summary>
    internal class GuestOsScript : GuestOsCommand, IWatcherHelper, IDisposable
    {
        internal const string WindowsProgram = @"C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe";
        internal const string WindowsArguments = "-NoProfile -NonInteractive -Command \"exit @(Get-Service -Name {0} | Where-Object {{ $_.Status -ne 'Running' }}).Count\"";
        internal const string LinuxProgram = "/usr/bin/systemctl";
        internal const string LinuxArguments = "is-active {0}";

        internal readonly OsServiceSetting[] Services;
        private readonly DeployFile deploy;
        private readonly EsxOsAuth esxOsAuth;
        private readonly int outputLevel;

        internal GuestOsScript(VirtualMachine vm, GuestOsAuth auth, OsServiceSetting[] services)
            : base(vm, auth, CreateSpec(vm, services))
        {
            this.Services = services;
        }

        /// <summary>
        /// A script deployed into the guest (a scenario's), run there by its shell (cmd.exe on
        /// Windows, /bin/sh elsewhere) with its output written to the log file beside it; the
        /// output is collected through the ESX host with its account (OutputScriptLog) at the
        /// level of detail given (the setting "ScriptOutputLogLevel": 0 none, 1 to the job's
        /// events, 2 also to the debug log).
        /// </summary>
        internal GuestOsScript(DeployFile deploy, EsxOsAuth esxOsAuth, int outputLevel)
            : base(deploy.Vm, deploy.Auth, deploy.FileManager, deploy.ProcessManager)
        {
            this.deploy = deploy;
            this.esxOsAuth = esxOsAuth;
            this.outputLevel = outputLevel;
            string script = deploy.TransferFile.DestinationFileFullPath;
            this.Spec = deploy.TransferFile is WindowsTransferFile
                ? new GuestProgramSpec { programPath = RegistryUtility.WinCmdExePath, arguments = string.Format(RegistryUtility.WinCmdArgFormat, "\"" + script + "\"", " > \"" + this.LogPath + "\"", " 2>&1") }
                : new GuestProgramSpec { programPath = "/bin/sh", arguments = "\"" + script + "\" > \"" + this.LogPath + "\" 2>&1" };
        }

        /// <summary>The guest's file the script's output goes to.</summary>
        internal string LogPath
        {
            get { return this.deploy.TransferFile.DestinationFileFullPath + ".log"; }
        }

        /// <summary>
        /// Collects the script's output from the guest and notifies it to the job's events (and
        /// the debug log) as the output level asks.
        /// </summary>
        internal void OutputScriptLog(string jobId, CustomPropertyUtils customProperties, Action<EventHistoryLevel, string, object[]> notify, EventHistoryLevel level)
        {
            if (this.outputLevel <= 0)
            {
                return;
            }
            string local = System.IO.Path.GetTempFileName();
            try
            {
                // The file's destination is this machine's, so its path follows this machine's separator.
                TransferFile file = TransferFile.Create(System.IO.Path.DirectorySeparatorChar == '\\' ? OperatingSystemType.WindowsServer : OperatingSystemType.Linux,
                    this.LogPath, System.IO.Path.GetDirectoryName(local), System.IO.Path.GetFileName(local), 0);
                new CollectFile(file, this.Vm, this.Auth).Collect(this.esxOsAuth, RegistryUtility.TryGetDword("ScriptOutputTimeout", 60));
                System.Text.Encoding encoding = FileUtils.GetEncoding(RegistryUtility.TryGetSz("ScriptOutputEncoding", ""), customProperties, this.deploy.TransferFile is WindowsTransferFile);
                string[] lines = FileUtils.GetScriptOutputLog(local, encoding, RegistryUtility.TryGetDword("ScriptOutputMaxBytes", 1024 * 1024));
                notify(level, "{0}", new object[] { FileUtils.FormatManagementLog(lines, RegistryUtility.TryGetDword("ScriptOutputLength", 1024)) });
                if (this.outputLevel > 1)
                {
                    Logger.Out.Trace1("[{0}] {1}", jobId, FileUtils.FormatDebugLog(lines));
                }
            }
            finally
            {
                System.IO.File.Delete(local);
            }
        }

        private static GuestProgramSpec CreateSpec(VirtualMachine vm, OsServiceSetting[] services)
        {
            if (vm.IsWindowsGuest)
            {
                return new GuestProgramSpec { programPath = WindowsProgram, arguments = string.Format(WindowsArguments, string.Join(",", services.Select(s => "'" + s.Name.Replace("'", "''") + "'"))) };
            }
            return new GuestProgramSpec { programPath = LinuxProgram, arguments = string.Format(LinuxArguments, string.Join(" ", services.Select(s => s.Name))) };
        }

        /// <summary>
        /// Whether the last query found every service running; one that found some stopped is run
        /// again.
        /// </summary>
        public bool Check(VMwareOperation op)
        {
            if (!this.HasEnded)
            {
                return false;
            }
            if (this.GetOutput(0) == 0)
            {
                return true;
            }
            this.Execute();
            return false;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The condition that a VM's guest accepts guest operations (VMware Tools run in it).
    /// </summary>
    internal class GuestOsOperationReady : IWatcherHelper
    {
        private readonly VirtualMachine vm;

        internal GuestOsOperationReady(VirtualMachine vm)
        {
            this.vm = vm;
        }

        public bool Check(VMwareOperation op)
        {
            return this.vm.RefreshOperationsReady();
        }
    }

    /// <summary>
    /// A message of a guest script for the operation's events, at its level.
    /// </summary>
    internal class VMwareMessagingException : Exception
    {
        internal readonly EventHistoryLevel Level;

        internal VMwareMessagingException(EventHistoryLevel level, string message)
            : base(message)
        {
            this.Level = level;
        }
    }

    /// <summary>
    /// The custom properties of a machine (TBL_CustomProperty: name and value), as its guest
    /// operations use them.
    /// </summary>
    internal class CustomPropertyUtils
    {
        internal const string WindowsOsEncodingName = "WindowsOsEncoding";
        internal const string LinuxOsEncodingName = "LinuxOsEncoding";

        private readonly Dictionary<string, string> properties;

        internal CustomPropertyUtils(IEnumerable<CustomProperty> properties)
        {
            this.properties = new Dictionary<string, string>();
            foreach (CustomProperty property in properties)
            {
                this.properties[property.Name] = property.Value;
            }
        }

        internal Dictionary<string, string> ToDictionary()
        {
            return new Dictionary<string, string>(this.properties);
        }

        internal string WindowsOsEncoding()
        {
            string value;
            return this.properties.TryGetValue(WindowsOsEncodingName, out value) ? value : "shift_jis";
        }

        internal string LinuxOsEncoding()
        {
            string value;
            return this.properties.TryGetValue(LinuxOsEncodingName, out value) ? value : "utf-8";
        }
    }
}
