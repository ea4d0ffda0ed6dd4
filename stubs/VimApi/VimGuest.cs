// Stand-in for the vSphere Web Services SDK client (VimApi): the power-on and power-off of a VM,
// a VM's reconfiguration with extra settings, and the guest operations the VMware provider (024)
// starts inside a VM's guest OS. No guest OS runs here: a VM's guest is a VimGuest (the VM's
// property "*guest": its accounts, its OS services and whether each runs, the processes started
// in it). A program started in the guest must be one the guest knows, and answers from the
// guest's services: "systemctl is-active NAME..." (exit 0 when every service runs, else 3) and
// PowerShell's "Get-Service -Name 'A','B' ..." (exit: how many of them do not run), and a shell
// script of the guest's files ("/bin/sh \"script\" > \"log\" 2>&1"), run by this machine's /bin/sh
// in a folder of its own with the environment given, its output kept as the guest's log file.
namespace VimApi
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text.RegularExpressions;

	public class GuestAuthentication
	{
		public bool interactiveSession;
	}

	public class NamePasswordAuthentication : GuestAuthentication
	{
		public string username;
		public string password;
	}

	public class GuestProgramSpec
	{
		public string programPath;
		public string arguments;
		public string workingDirectory;
		public string[] envVariables;
	}

	public class GuestProcessInfo
	{
		public string name;
		public long pid;
		public string owner;
		public string cmdLine;
		public DateTime startTime;
		public DateTime endTime;
		public bool endTimeSpecified;
		public int exitCode;
		public bool exitCodeSpecified;
	}

	public class InvalidGuestLogin : MethodFault
	{
	}

	public class GuestOperationsUnavailable : MethodFault
	{
	}


	public class OptionValue
	{
		public string key;
		public object value;
	}

	/// <summary>
	/// A VM's guest OS as the stand-in holds it.
	/// </summary>
	public partial class VimGuest
	{
		/// <summary>The guest's accounts: user name and password.</summary>
		public Dictionary<string, string> Accounts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		/// <summary>The guest's OS services by name, and whether each runs.</summary>
		public Dictionary<string, bool> Services = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
		/// <summary>The guest's environment variables.</summary>
		public Dictionary<string, string> Environment = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		/// <summary>The processes started in the guest.</summary>
		public List<GuestProcessInfo> Processes = new List<GuestProcessInfo>();
	}

	public partial class VimService
	{
		public ManagedObjectReference PowerOnVM_Task(ManagedObjectReference vm, ManagedObjectReference host)
		{
			return RunTask("VirtualMachine.powerOn", vm, o =>
			{
				object state;
				if (o.Properties.TryGetValue("runtime.powerState", out state) && (VirtualMachinePowerState)state == VirtualMachinePowerState.suspended)
					o.Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
				ChangePowerState(o, VirtualMachinePowerState.poweredOff, VirtualMachinePowerState.poweredOn);
				o.Properties["guest.guestState"] = "running";
				object tools;
				o.Properties["guestHeartbeatStatus"] = o.Properties.TryGetValue("guest.toolsStatus", out tools) && tools is VirtualMachineToolsStatus && (VirtualMachineToolsStatus)tools == VirtualMachineToolsStatus.toolsOk
					? ManagedEntityStatus.green : ManagedEntityStatus.gray;
				if (o.Properties.ContainsKey("*guest"))
					o.Properties["guest.guestOperationsReady"] = true;
			});
		}

		public ManagedObjectReference PowerOffVM_Task(ManagedObjectReference vm)
		{
			return RunTask("VirtualMachine.powerOff", vm, o =>
			{
				ChangePowerState(o, VirtualMachinePowerState.poweredOn, VirtualMachinePowerState.poweredOff);
				GuestDown(o);
			});
		}

		/// <summary>
		/// The guest shuts down through VMware Tools, which must run: the VM is then powered off.
		/// </summary>
		public void ShutdownGuest(ManagedObjectReference vm)
		{
			VimHost host = Host;
			lock (host.Objects)
			{
				VimObject o = host.Find(vm);
				object tools;
				if (!o.Properties.TryGetValue("guest.toolsStatus", out tools) || (VirtualMachineToolsStatus)tools != VirtualMachineToolsStatus.toolsOk)
					throw new VimFault("ToolsUnavailable");
				ChangePowerState(o, VirtualMachinePowerState.poweredOn, VirtualMachinePowerState.poweredOff);
				GuestDown(o);
			}
		}

		private static void GuestDown(VimObject o)
		{
			o.Properties["guest.guestState"] = "notRunning";
			o.Properties["guest.guestOperationsReady"] = false;
			o.Properties["guestHeartbeatStatus"] = ManagedEntityStatus.gray;
		}

		/// <summary>
		/// Changes the VM's configuration: its extra settings ("config.extraConfig").
		/// </summary>
		public ManagedObjectReference ReconfigVM_Task(ManagedObjectReference vm, VirtualMachineConfigSpec spec)
		{
			return RunTask("VirtualMachine.reconfigure", vm, o => Reconfigure(o, spec));
		}

		partial void ReconfigureHardware(VimObject vm, VirtualMachineConfigSpec spec);

		partial void ReconfigureOptions(VimObject vm, VirtualMachineConfigSpec spec);

		private void Reconfigure(VimObject vm, VirtualMachineConfigSpec spec)
		{
			if (spec.extraConfig != null)
			{
				object current;
				var settings = (vm.Properties.TryGetValue("config.extraConfig", out current) ? (OptionValue[])current : new OptionValue[0]).ToDictionary(v => v.key, v => v.value);
				foreach (OptionValue value in spec.extraConfig)
					settings[value.key] = value.value;
				vm.Properties["config.extraConfig"] = settings.Select(s => new OptionValue { key = s.Key, value = s.Value }).ToArray();
			}
			ReconfigureHardware(vm, spec);
			ReconfigureOptions(vm, spec);
		}

		private VimGuest Guest(ManagedObjectReference vm, GuestAuthentication auth, out VimObject obj)
		{
			obj = Host.Find(vm);
			object guest, ready;
			if (!obj.Properties.TryGetValue("*guest", out guest) || !obj.Properties.TryGetValue("guest.guestOperationsReady", out ready) || !(bool)ready)
				throw new VimMethodFaultException(new GuestOperationsUnavailable(), "The guest operations agent could not be contacted.");
			VimGuest g = (VimGuest)guest;
			NamePasswordAuthentication account = auth as NamePasswordAuthentication;
			string password;
			if (account == null || account.username == null || !g.Accounts.TryGetValue(account.username, out password) || password != account.password)
				throw new VimMethodFaultException(new InvalidGuestLogin(), "Failed to authenticate with the guest operating system using the supplied credentials.");
			return g;
		}

		/// <summary>
		/// Runs a program the guest knows and answers its process id; it ends at once with the
		/// exit code the guest's state gives.
		/// </summary>
		public long StartProgramInGuest(ManagedObjectReference processManager, ManagedObjectReference vm, GuestAuthentication auth, GuestProgramSpec spec)
		{
			VimObject obj;
			VimGuest guest = Guest(vm, auth, out obj);
			lock (guest)
			{
				int exitCode = Run(guest, spec);
				GuestProcessInfo process = new GuestProcessInfo
				{
					name = System.IO.Path.GetFileName(spec.programPath.Replace('\\', '/')),
					pid = guest.Processes.Count + 1000,
					owner = ((NamePasswordAuthentication)auth).username,
					cmdLine = spec.programPath + " " + spec.arguments,
					startTime = DateTime.Now,
					endTime = DateTime.Now,
					endTimeSpecified = true,
					exitCode = exitCode,
					exitCodeSpecified = true,
				};
				guest.Processes.Add(process);
				return process.pid;
			}
		}

		public GuestProcessInfo[] ListProcessesInGuest(ManagedObjectReference processManager, ManagedObjectReference vm, GuestAuthentication auth, long[] pids)
		{
			VimObject obj;
			VimGuest guest = Guest(vm, auth, out obj);
			lock (guest)
				return guest.Processes.Where(p => pids == null || pids.Length == 0 || pids.Contains(p.pid)).ToArray();
		}

		public string[] ReadEnvironmentVariableInGuest(ManagedObjectReference processManager, ManagedObjectReference vm, GuestAuthentication auth, string[] names)
		{
			VimObject obj;
			VimGuest guest = Guest(vm, auth, out obj);
			lock (guest)
				return guest.Environment.Where(v => names == null || names.Contains(v.Key, StringComparer.OrdinalIgnoreCase)).Select(v => v.Key + "=" + v.Value).ToArray();
		}

		private static int Run(VimGuest guest, GuestProgramSpec spec)
		{
			string program = System.IO.Path.GetFileName((spec.programPath ?? "").Replace('\\', '/')).ToLowerInvariant();
			string arguments = spec.arguments ?? "";
			if (program == "systemctl" && arguments.StartsWith("is-active "))
			{
				string[] names = arguments.Substring("is-active ".Length).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				return names.All(n => IsRunning(guest, n.Trim('"', '\''))) ? 0 : 3;
			}
			Match match = Regex.Match(arguments, @"Get-Service\s+-Name\s+((?:'[^']*'\s*,?\s*)+)");
			if (program == "powershell.exe" && match.Success)
			{
				string[] names = Regex.Matches(match.Groups[1].Value, "'([^']*)'").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
				return names.Count(n => !IsRunning(guest, n));
			}
			Match shell = Regex.Match(arguments, "^\"([^\"]+)\" > \"([^\"]+)\" 2>&1$");
			if (program == "sh" && shell.Success)
				return RunScript(guest, shell.Groups[1].Value, shell.Groups[2].Value, spec.envVariables);
			throw new VimMethodFaultException(new NotFound(), "The program " + spec.programPath + " was not found in the guest.");
		}

		/// <summary>
		/// Runs a shell script of the guest's files (by this machine's /bin/sh, in a folder of its
		/// own, with the environment given) and keeps its output as the guest's file log.
		/// </summary>
		private static int RunScript(VimGuest guest, string script, string log, string[] environment)
		{
			byte[] text;
			if (!guest.Files.TryGetValue(script, out text))
				throw new VimMethodFaultException(new NotFound(), "File " + script + " was not found");
			string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "vimguest-" + Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(folder);
			try
			{
				string local = System.IO.Path.Combine(folder, "script.sh");
				System.IO.File.WriteAllBytes(local, text);
				var start = new System.Diagnostics.ProcessStartInfo("/bin/sh", "\"" + local + "\"")
				{
					WorkingDirectory = folder,
					UseShellExecute = false,
					RedirectStandardOutput = true,
					RedirectStandardError = true,
				};
				foreach (string variable in environment ?? new string[0])
				{
					int i = variable.IndexOf('=');
					if (i > 0)
						start.EnvironmentVariables[variable.Substring(0, i)] = variable.Substring(i + 1);
				}
				using (var process = System.Diagnostics.Process.Start(start))
				{
					var error = process.StandardError.ReadToEndAsync();
					string output = process.StandardOutput.ReadToEnd();
					process.WaitForExit();
					guest.Files[log] = System.Text.Encoding.UTF8.GetBytes(output + error.Result);
					return process.ExitCode;
				}
			}
			finally
			{
				System.IO.Directory.Delete(folder, true);
			}
		}

		private static bool IsRunning(VimGuest guest, string name)
		{
			bool running;
			return guest.Services.TryGetValue(name, out running) && running;
		}
	}

	/// <summary>
	/// A fault a method (not a task) raises: the caller receives it as a SOAP fault.
	/// </summary>
	public class VimMethodFaultException : VimFault
	{
		public readonly MethodFault Fault;

		public VimMethodFaultException(MethodFault fault, string message) : base(message)
		{
			Fault = fault;
		}
	}
}
