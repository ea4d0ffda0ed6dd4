/*
 * Registers a VM server management endpoint under a datacenter. The single positional names the
 * datacenter. The options supply the host name or URL, port, account and password. ParseParams
 * validates and stores these. Invoke checks that the named node is a datacenter, builds an
 * unidentified Manager from the stored values and passes it to the proxy's AddVMServer, returning
 * the proxy's string.
 */
using System.Globalization;
using System;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using ZenvoNor.DataAccess;

namespace ZenvoNor.Tools.VM
{
	[Command(
		"add vmserver",
		Help = "COMMANDAddVMServer",
		Description = "TargetAddVMServer")]
	[CommandConstants(
		Options = new[] {"-name", "-port", "-account", "-p", "-url" },
		MinParamNumber = 3, MaxParamNumber = 9)]
	[ConcealLog(Options = new[] { "-p" })]
	class AddVMServer : CommandBase
	{
		private string dcName;
		private string hostName;
		private int port;
		private string password;
		private string account;
		private string url;

		protected override bool ParseParams(string[] args)
		{
			// Every field is reset on each parse, so any option that is not given stays empty or
			// zero.
			hostName = string.Empty;
			password = string.Empty;
			account = string.Empty;
			url = string.Empty;
			port = 0;

			// Exactly one positional value, the datacenter name.
			if (CommandParams.Length != 1)
			{
				ParameterCheckErrorString = Resource.ParameterNumberError;
				return false;
			}

			dcName = CommandParams[0];
			foreach (var option in OptionParamTable.Keys)
			{
				// Each option must have exactly one non-empty value; for example, "-port" with no
				// value fails here before range checking.
				if ((OptionParamTable[option].Length != 1) || string.IsNullOrEmpty(OptionParamTable[option][0]))
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, option);
					return false;
				}
				switch (option)
				{
					// The password is stored without the debug logging used for the other options.
					case "-p":
						password = OptionParamTable[option][0];
						break;
					case "-account":
						account = OptionParamTable[option][0];
						Logger.DebugLogging("Account : " + account);
						break;
					case "-name":
						hostName = OptionParamTable[option][0];
						Logger.DebugLogging("Name : " + hostName);
						break;
					case "-url":
						url = OptionParamTable[option][0];
						Logger.DebugLogging("url : " + url);
						break;
					case "-port":
						// The port must parse as an integer from 1 to 65535, so "0" and "70000"
						// are both rejected.
						if (!int.TryParse(OptionParamTable[option][0], out port) || (port < 1) || (port > 65535))
						{
							ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-port", OptionParamTable[option][0]);
							return false;
						}
						Logger.DebugLogging("PortNumber : " + port);
						break;
					default :
						break;
				}
			}
			// At least one of -name and -url is required; both may be given.
			if (string.IsNullOrEmpty(hostName) && string.IsNullOrEmpty(url))
			{
				ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-name or -url");
				return false;
			}
			return true;
		}

		protected override string Invoke()
		{
			int count = 0;

			// Get datacenter Id.
            TreeNodeItem dc = Utility.GetTargetTreeNodeItem(ViewType.VirtualView, dcName, out count);
			// The datacenter is looked up by name in the virtual view and must exist.
			if (dc == null)
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "GroupName", dcName));
			}
			// A node found by name that is not a datacenter gives TypeError.
			if (dc.PhysicalGroupType != PhysicalGroupType.Datacenter)
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, dcName, dc.PhysicalGroupType));
			}

			// The Guid is empty and the type Unknown, leaving both unidentified when the manager
			// is sent.
			Manager target = new Manager();
			target.Identifier = System.Guid.Empty;
			target.Type = ManagerType.Unknown;
			target.HostName = hostName;
			// new Uri throws UriFormatException when the given URL is not an absolute well-formed
			// URI.
			if (!string.IsNullOrEmpty(url))
			{
				Uri uri = new Uri(url);
				target.Url = uri;
			}
			else
			{
				target.Url = null;
			}
			// The port is 0 when -port was not given.
			target.PortNo = port;
			target.Password = password;
			target.UserId = account;

			string ret = Context.Instance.Proxy.AddVMServer(target, dc.Guid);

			return ret;
		}
	}
}
