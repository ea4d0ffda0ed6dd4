/*
 * Sends a software deployment order to machines chosen either by a group path, optionally narrowed
 * to host names, or by one of -name, -path, -uuid or -mac. ParseParams must run first: it stores
 * the positional group and host names, the machine selector, the -s software names and the
 * package, backup and restore flags in fields. Invoke turns these into machine ids and a
 * ScenarioCollection, fills per-software backup, restore and package command options, may ask the
 * user to confirm, and then chooses one of several server distribution calls depending on which
 * inputs are present. The string it returns is whatever that server call returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using ZenvoNor.UniversalConnector;

namespace ZenvoNor.Tools.Image
{
  /// <summary>
  /// ソフトウェアの配備命令を送信するコマンド。
  /// </summary>
  [Command("deploy software", Help = "COMMANDDeploySoftware", Description = "TargetDeploySoftware")]
  [Command("deploysoftware", Alias = "deploy software")]
  [CommandConstants(Options = new string[] { "-name", "-path", "-uuid", "-mac", "-s", "-force", "-seq", "-package", "-packageresult", "-imagename", "-description", "-forcerestore" }, MinParamNumber = 1, PollingInterval = 10000)]
  internal class DeploySoftware : CommandBase
  {
    // The first positional parameter is a group path using / as separator; when it is set, the
    // -name, -path, -uuid and -mac selectors are refused.
    private string groupName;
    // Positional parameters after the group are matched ignoring case against host names in that
    // group; for example ssc deploy software grp/sub web01 web02 gives two entries.
    private string[] hostNames;
    private string[] softNames;
    // Values of whichever single selector option was given; machineOption holds that option's name
    // so GetMachineIdList knows how to resolve them.
    private List<string> machines;
    private string machineOption;
    // Extra settings sent with the option-based distribution calls: RunningInterval is always 0,
    // and -seq adds Multiplicity 1.
    private Dictionary<string, int> information = new Dictionary<string, int>();
    private bool isForce;
    private bool isSeq;
    // A -package value may arrive wrapped in double quotes; one leading and one trailing quote are
    // stripped before it is parsed.
    private const string borderChar = "\"";

    // for -package
    private string[] packageAndOption;
    // Raw -package values, each shaped like software/package=options, where the software and
    // package parts may be left out only as far as ParsePackageOptions allows.
    private bool reflectPackageResult;
    // Per-software command option details, keyed by software id and fetched from the server by
    // ProcessPackageOption; this stays null unless -s was given.
    private Dictionary<Guid, SoftwareCommandOptionDetail> packageOptions;
    // Maps a software id to the -description value for the single backup software that receives
    // it; see ProcessBackupRestore.
    private Dictionary<Guid, string> backupOption = new Dictionary<Guid,string>();
    // Maps a software id to the -imagename value for the single restore software that receives it.
    private Dictionary<Guid, string> restoreOption = new Dictionary<Guid, string>();

    private const string softwareDelimiter = "/";
    // Separates a package name from its command option inside a -package value.
    private const string packageDelimiter = "=";

    // for -forcerestore
    private bool confirm;

    /// <summary>
    /// ssc deploy software 固有のコマンドライン引数パーサ
    /// </summary>
    /// <param name="args">args default</param>
    /// <returns>パーサの実行結果(成功/失敗)</returns>
    protected override bool ParseParams(string[] args)
    {
      // The first positional parameter is the group and the rest are host names, so host names can
      // only be given together with a group.
      if (0 < CommandParams.Length)
      {
        groupName = CommandParams[0];
      }

      if (1 < CommandParams.Length)
      {
        hostNames = new string[CommandParams.Length - 1];
        Array.Copy(CommandParams, 1, hostNames, 0, hostNames.Length);
      }

      information["RunningInterval"] = 0;

      // Each selector case refuses itself when a group name was given or another selector was
      // already seen, so at most one of -name, -path, -uuid and -mac survives, whatever order the
      // keys come in.
      foreach (string str in OptionParamTable.Keys)
      {
        switch (str)
        {
          case "-name":
            if (!string.IsNullOrEmpty(groupName))
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, str, "GroupName");
              return false;
            }
            if (!string.IsNullOrEmpty(machineOption))
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, str, machineOption);
              return false;
            }
            machineOption = str;
            machines = new List<string>(OptionParamTable[str]);
            break;
          case "-path":
            if (!string.IsNullOrEmpty(groupName))
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, str, "GroupName");
              return false;
            }
            if (!string.IsNullOrEmpty(machineOption))
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, str, machineOption);
              return false;
            }

            machineOption = str;
            machines = new List<string>(OptionParamTable[str]);
            break;
          case "-uuid":
            if (!string.IsNullOrEmpty(groupName))
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, str, "GroupName");
              return false;
            }
            if (!string.IsNullOrEmpty(machineOption))
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, str, machineOption);
              return false;
            }

            machineOption = str;
            machines = new List<string>(OptionParamTable[str]);
            break;
          case "-mac":
            if (!string.IsNullOrEmpty(groupName))
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, str, "GroupName");
              return false;
            }
            if (!string.IsNullOrEmpty(machineOption))
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, str, machineOption);
              return false;
            }

            machineOption = str;
            machines = new List<string>(OptionParamTable[str]);
            break;
          case "-s":
            if (OptionParamTable[str].Length < 1)
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, "-s");
              return false;
            }

            softNames = OptionParamTable[str];
            break;
          // -force is accepted only when a group name was given as the first positional parameter.
          case "-force":
            if (string.IsNullOrEmpty(groupName))
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Option", "-force");
              return false;
            }
            isForce = true;
            break;
          case "-seq":
            isSeq = true;
            // -seq sets the flag passed to the group calls and also forces Multiplicity 1 in the
            // information sent with the option-based calls.
            information["Multiplicity"] = 1;
            break;
          case "-package":
            if (OptionParamTable[str].Length < 1)
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, "-package");
              return false;
            }
            packageAndOption = OptionParamTable[str];
            break;
          case "-packageresult":
            reflectPackageResult = true;
            break;
          // -description takes at most one value of at most 255 characters; the value itself is
          // read later in ProcessBackupRestore.
          case "-description":
            if (1 < OptionParamTable[str].Length)
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.TooManyOptions, "-description");
              return false;
            }
            if (OptionParamTable[str][0].Length > 255)
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.TooManyCharacters, "-description");
              return false;
            }
            break;
          // -imagename causes a confirmation prompt unless -forcerestore is also present; the
          // check looks at the table, so option order does not matter.
          case "-imagename":
            if (1 < OptionParamTable[str].Length)
            {
              ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.TooManyOptions, "-imagename");
              return false;
            }
            if (!OptionParamTable.ContainsKey("-forcerestore"))
            {
              confirm = true;
            }
            break;
          // -forcerestore does nothing by itself; its only effect is to suppress the prompt set up
          // by -imagename.
          case "-forcerestore":
            break;
          default:
            break;
        }
      }

      return true;
    }

    /// <summary>
    /// DeploySoftwareのメイン処理
    /// </summary>
    protected override string Invoke()
    {
      ServerGroup group = null;
      ScenarioCollection softwareList = new ScenarioCollection();
      List<Guid> machineIdList = null;

      if (!string.IsNullOrEmpty(groupName))
      {
        // The group path is converted before lookup, so grp/sub is looked up as grp\sub.
        group = Utility.GetGroupFromPath(groupName.Replace(softwareDelimiter, "\\"));
        if (null == group)
        {
          throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, groupName, "GroupName"));
        }
      }

      // for -name
      if (null != hostNames)
      {
        // hostNames is only filled when a group name was also given, so group is non-null here;
        // host names are accepted only for General groups.
        if (group.Type != ServerGroupType.General)
        {
          throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, groupName, "GroupName"));
        }

        ServerDefinitionCollection sdCollection = Context.Instance.Proxy.EnumerateServerDefinitionOfGroup(group.Identifier);
        machineIdList = new List<Guid>();

        // Unknown hosts, and hosts whose definition is unused or has no machine, are reported and
        // skipped; the command fails only when none remain.
        foreach (string name in hostNames)
        {
          ServerDefinition sd = sdCollection.Find(delegate(ServerDefinition s) { return name.Equals(s.HostName, StringComparison.InvariantCultureIgnoreCase); });
          if (null == sd)
          {
            string errMessage = string.Format(CultureInfo.CurrentCulture, Resource.NotFound2, "HostName", name, groupName);
            Logger.DebugLogging(errMessage);
            Logger.ConsoleWriteLine(errMessage);
            continue;
          }
          else if (!sd.UsedFlag || (sd.MachineId == Guid.Empty))
          {
            string errMessage = string.Format(CultureInfo.CurrentCulture, Resource.NotRunning, name);
            Logger.DebugLogging(errMessage);
            Logger.ConsoleWriteLine(errMessage);
            continue;
          }

          machineIdList.Add(sd.MachineId);
        }

        if (0 == machineIdList.Count)
        {
          throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.MachineNotFound, "HostName"));
        }
      }

      // for option(-name|-path|-uuid|-mac)
      if (null != machines)
      {
        List<string> formatErrList;
        List<string> errFoundList;

        // Format errors (only possible for -uuid and -mac) and values that were not found are
        // printed, and the command goes on with whatever machines were resolved.
        machineIdList = GetMachineIdList(machineOption, machines, out formatErrList, out errFoundList);
        if (null != formatErrList && 0 < formatErrList.Count)
        {
          foreach (string errMachine in formatErrList)
          {
            Logger.ConsoleWriteLine(string.Format(Resource.FormatError, errMachine, machineOption));
          }
        }

        if (null != errFoundList && 0 < errFoundList.Count)
        {
          foreach (string errMachine in errFoundList)
          {
            Logger.ConsoleWriteLine(string.Format(Resource.NotFound, errMachine, machineOption));
          }
        }

        if ((null == machineIdList) || (0 == machineIdList.Count))
        {
          throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.MachineNotFound, machineOption));
        }
      }

      // for -s
      if (null != softNames)
      {
        List<string> errFoundList;
        // Unknown software names are printed and dropped; the command fails only when none of them
        // matched.
        softwareList = GetScenarioCollection(softNames, out errFoundList);
        Logger.DebugLogging(string.Format("softwareList Count = {0}", softwareList.Count));

        if (0 < errFoundList.Count)
        {
          foreach (string softwareName in errFoundList)
          {
            Logger.ConsoleWriteLine(string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, softwareName, "SoftwareName"));
          }
        }

        if (0 == softwareList.Count)
        {
          throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.SoftwareNotFound));
        }

        // for -description, -imagename
        ProcessBackupRestore(ref softwareList);

        // -Package
        ProcessPackageOption(softwareList);
      }

      // serverGroup & host & software
      if (confirm)
      {
        // ask
        Console.WriteLine(Resource.Confirmation);
        // Only the answer y, in any case, continues; end of input (null) or any other answer
        // cancels, and the command returns null without distributing anything.
        string answer = Console.ReadLine();
        if (null == answer || !answer.Equals("y", StringComparison.CurrentCultureIgnoreCase))
        {
          Console.WriteLine(Resource.Break);
          return null;
        }
        else
        {
          Console.WriteLine(Resource.Continue);
        }
      }
      // A group without host names distributes to the group's machines; every other case goes to
      // the machine-id branch below.
      if (!string.IsNullOrEmpty(groupName) && (null == hostNames))
      {
        // su -group
       if (0 == softwareList.Count)
        {
          // software not designated -> deploy all
          return Context.Instance.Proxy.DistributeSoftwareToMachinesInGroup(group.Identifier, isForce, isSeq);
        }
        else if (null == packageAndOption)
        {
          // Software is listed but there is no -package, so the selected software is sent for the
          // group with isSeq but without isForce.
          return Context.Instance.Proxy.DistributeSoftwareToMachinesInGroupWithSoftware(group.Identifier, softwareList, isSeq);
        }
        else
        {
          // machineIdList is always null here because the selectors are refused when a group name
          // is given, so the group's machines are resolved from its path in the group view.
          if (null == machineIdList)
          {
            List<string> pathList = new List<string>();
            pathList.Add(groupName.Replace(softwareDelimiter, "\\"));
            List<string> errFoundList;
            machineIdList = Utility.GetMachineListFromPath(ViewType.GroupView, pathList, out errFoundList);
            if (null != errFoundList && 0 < errFoundList.Count)
            {
              foreach (string errMachine in errFoundList)
              {
                Logger.ConsoleWriteLine(string.Format(Resource.NotFound, errMachine, machineOption));
              }
            }

            if ((null == machineIdList) || (0 == machineIdList.Count))
            {
              throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.MachineNotFound, machineOption));
            }
          }

          // A backup description and a restore image name are tied to a single machine, so they
          // are refused when more than one machine is targeted.
          if (1 < machineIdList.Count)
          {
            if (OptionParamTable.ContainsKey("-description") || OptionParamTable.ContainsKey("-imagename"))
              throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TooManyMachinesOnBackupOrRestore, "-description", "-imagename"));
          }

          // The backup/restore call is used only when ProcessBackupRestore matched a backup or
          // restore software; otherwise the plain option call carries packageOptions and
          // information.
          if (backupOption.Count > 0 || restoreOption.Count > 0)
          {
            return Context.Instance.Proxy.DistributeSoftwareWithBackupRestoreOption(machineIdList.ToArray(), packageOptions, information, backupOption, restoreOption);
          }
          else
          {
            return Context.Instance.Proxy.DistributeSoftwareWithOption(machineIdList.ToArray(), packageOptions, information);
          }
        }
      }
      else
      {
        // host
        if ((null == hostNames) && (0 == softwareList.Count))
        {
          throw new SscCliArgumentException(
            string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-s"));
        }
        else if (0 == softwareList.Count)
        {
          // software not designated -> deploy all
          if (1 < machineIdList.Count)
          {
            if (OptionParamTable.ContainsKey("-description") || OptionParamTable.ContainsKey("-imagename"))
              throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TooManyMachinesOnBackupOrRestore, "-description", "-imagename"));
          }
          // With host names and no -s, ProcessPackageOption never ran, so packageOptions is null
          // and DistributeSoftwareToMachines receives an empty software list.
          if (null == packageOptions)
          {

            return Context.Instance.Proxy.DistributeSoftwareToMachines(machineIdList.ToArray(), softwareList, isForce, information);
          }
          else
          {
            if (backupOption.Count > 0 || restoreOption.Count > 0)
            {
              return Context.Instance.Proxy.DistributeSoftwareWithBackupRestoreOption(machineIdList.ToArray(), packageOptions, information, backupOption, restoreOption);
            }
            else
            {
              return Context.Instance.Proxy.DistributeSoftwareWithOption(machineIdList.ToArray(), packageOptions, information);
            }
          }
        }
        else
        {
          if (1 < machineIdList.Count)
          {
            if (OptionParamTable.ContainsKey("-description") || OptionParamTable.ContainsKey("-imagename"))
              throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TooManyMachinesOnBackupOrRestore, "-description", "-imagename"));
          }

          if (null == packageOptions)
          {
            return Context.Instance.Proxy.DistributeSoftwareToMachines(machineIdList.ToArray(), softwareList, isForce, information);
          }
          else
          {
            if (backupOption.Count > 0 || restoreOption.Count > 0)
            {
              return Context.Instance.Proxy.DistributeSoftwareWithBackupRestoreOption(machineIdList.ToArray(), packageOptions, information, backupOption, restoreOption);
            }
            else
            {
              return Context.Instance.Proxy.DistributeSoftwareWithOption(machineIdList.ToArray(), packageOptions, information);
            }
          }
        }
      }
    }

    // Resolves selector values to machine ids: -name and -path (in the resource view) fill only
    // errFoundList, while -uuid and -mac can also report badly formatted values in formatErrList;
    // an unknown option leaves all three results null.
    private List<Guid> GetMachineIdList(string machineOption, List<string> machines, out List<string> formatErrList, out List<string> errFoundList)
    {
      List<Guid> machineIdList = null;
      errFoundList = null;
      formatErrList = null;

      switch (machineOption)
      {
        case "-name":
          machineIdList = Utility.GetMachineListFromName(machines, out errFoundList);
          break;
        case "-path":
          machineIdList = Utility.GetMachineListFromPath(ViewType.ResourceView, machines, out errFoundList);
          break;
        case "-uuid":
          machineIdList = Utility.GetMachineListFromUuid(machines, out formatErrList, out errFoundList);
          break;
        case "-mac":
          machineIdList = Utility.GetMachineListFromMac(machines, out formatErrList, out errFoundList);
          break;
        default:
          break;
      }

      return machineIdList;
    }

    // Removes duplicate names with an exact, case-sensitive comparison, then looks up each
    // remaining name, ignoring case, in the full software list from the server, keeping the input
    // order; names with no match go to errFoundList, which is never null.
    private ScenarioCollection GetScenarioCollection(string[] scenarioNames, out List<string> errFoundList)
    {
      errFoundList = new List<string>();

      ScenarioCollection selectedSoftwareList = new ScenarioCollection();
      ScenarioCollection softwareList = Context.Instance.Proxy.EnumerateSoftware();
      Logger.DebugLogging(string.Format("scenarioCollection Count = {0}", softwareList.Count));

      List<string> noDupNames = new List<string>();
      foreach (string name in scenarioNames)
      {
        if (!noDupNames.Contains(name))
          noDupNames.Add(name);
      }

      foreach (string name in noDupNames)
      {
        Scenario s = softwareList.Find(delegate(Scenario scenario) { return name.Equals(scenario.Name, StringComparison.InvariantCultureIgnoreCase); });
        if (null == s)
        {
          errFoundList.Add(name);
        }
        else
        {
          selectedSoftwareList.Add(s);
        }
      }

      Logger.DebugLogging(string.Format("scenarioList Count = {0}", selectedSoftwareList.Count));

      return selectedSoftwareList;
    }

    // -Package
    private void ProcessPackageOption(ScenarioCollection softwareList)
    {
      // Fetches the option details for all selected software in one server call before
      // ParsePackageOptions edits them in place.
      List<Guid> softwareIdList = CreateSoftwareList(softwareList);
      packageOptions = Context.Instance.Proxy.EnumerateOptionBySoftwareIds(softwareIdList.ToArray());

      ParsePackageOptions(softwareList);
    }

    private List<Guid> CreateSoftwareList(ScenarioCollection scenarioList)
    {
      List<Guid> softwareIdList = new List<Guid>();
      foreach (Scenario scenario in scenarioList)
      {
        softwareIdList.Add(scenario.Identifier);
      }

      return softwareIdList;
    }

    private void ParsePackageOptions(ScenarioCollection scenarioList)
    {
      // softwarename and imagename hold the parts found in a -package value and decide below how
      // many leading characters are cut off to get the command option.
      string softwarename = null;
      string imagename = null;
      string commandOption = null;
      Scenario targetScenario = null;

      // Without -package, only the -packageresult flag is applied, and only to application or
      // update software.
      if (null == packageAndOption)
      {
        foreach (Scenario scenario in scenarioList)
        {
          if (IsApplicationOrUpdate(scenario))
          {
            packageOptions[scenario.Identifier].IsReflectResult = reflectPackageResult;
          }
        }

        return;
      }

      foreach (string packageOption in packageAndOption)
      {
        string target = packageOption;
        // software/ patch =X 
        if (target.StartsWith(borderChar))
        {
          target = target.Remove(0, 1);
        }
        if (target.EndsWith(borderChar))
        {
          target = target.Remove(target.Length - 1, 1);
        }

        // A value is tied to a software only when it starts with that software's name followed by
        // /, for example App/pkg=-q with software App selected.
        targetScenario = CheckScenario(target, scenarioList);
        if (null != targetScenario)
        {
          // appli update
          if (IsApplicationOrUpdate(targetScenario))
          {
            softwarename = targetScenario.Name;
          }
          else
          {
            throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.PackageNotFound, softwarename));
          }
        }
        else
        {
          // onlypkg
          if ((scenarioList.Count > 1) || (target.IndexOf(softwareDelimiter) > 0))
          {
            throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.OmissionSoftware, target));
          }
        }

        // The package name is found by a case-insensitive substring search, so the first package
        // name in the list that appears anywhere wins.
        imagename = CheckPackage(target, (null != targetScenario) ? targetScenario : scenarioList[0]);
        // When no package name is found, the value is allowed only when the software has at most
        // one package and there is no = after its first character; the option then goes to the
        // first package.
        if (null == imagename)
        {
          SoftwareCommandOptionDetail scod = packageOptions[(null != targetScenario) ? targetScenario.Identifier : scenarioList[0].Identifier];
          if (scod.SoftwareImageDetailList.Length > 1 || target.IndexOf(packageDelimiter) > 0)
          {
            throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.OmissionPackage, target));
          }
        }

        // get CommandOption
        if ((null != softwarename) && (null != imagename))
        {
          // For App/pkg=-q the cut is 3 + 3 + 2 = 8, skipping App, /, pkg and =, so the command
          // option is -q.
          commandOption = target.Substring(softwarename.Length + imagename.Length + 2);
        }
        else if ((null == softwarename) && (null != imagename))
        {
          // For pkg=-q the cut is 3 + 1 = 4, which leaves -q.
          commandOption = target.Substring(imagename.Length + 1);
        }
        else if ((null != softwarename) && (null == imagename))
        {
          // Here the 1 skips "/", so "App/-x" gives "-x".
          commandOption = target.Substring(softwarename.Length + 1);
        }
        else
        {
          // No names matched, so the whole value, such as -q, becomes the command option of the
          // only package of the only software.
          commandOption = target;
        }

        // set CommandOption
        SoftwareCommandOptionDetail softwareCommandOption = packageOptions[(null != targetScenario) ? targetScenario.Identifier : scenarioList[0].Identifier];
        if (null != imagename)
        {
          foreach (SoftwareImageDetail imageDetail in softwareCommandOption.SoftwareImageDetailList)
          {
            // imagename was taken from this same list, so the exact comparison finds it, and the
            // first entry with that name gets the option.
            if (imageDetail.Name == imagename)
            {
              imageDetail.CommandOption = commandOption;
              softwareCommandOption.IsReflectResult = reflectPackageResult;
              break;
            }
          }
        }
        else
        {
          // Only a single package is possible on this path, so the option goes to entry 0.
          softwareCommandOption.SoftwareImageDetailList[0].CommandOption = commandOption;
          softwareCommandOption.IsReflectResult = reflectPackageResult;
        }
      }
    }

    // Returns the first application or update software, in list order, whose name followed by /
    // starts target, ignoring case; other software types are never matched.
    private Scenario CheckScenario(string target, ScenarioCollection scenarioList)
    {
      Scenario s = null;
      foreach (Scenario scenario in scenarioList)
      {
        if (IsApplicationOrUpdate(scenario) && target.StartsWith(string.Format("{0}/", scenario.Name), StringComparison.InvariantCultureIgnoreCase))
        {
          s = scenario;
          break;
        }
      }

      return s;
    }

    // Searches only the packages of the given software and returns null when none of their names
    // occurs in target.
    private string CheckPackage(string target, Scenario scenario)
    {
      string result = null;
      SoftwareCommandOptionDetail sod = packageOptions[scenario.Identifier];
      foreach (SoftwareImageDetail sid in sod.SoftwareImageDetailList)
      {
        if (target.IndexOf(sid.Name, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
          result = sid.Name;
          break;
        }
      }

      return result;
    }

    // ScenarioType is tested as bit flags, so software with either the Application or the Update
    // bit counts.
    private bool IsApplicationOrUpdate(Scenario scenario)
    {
      bool result = false;
      if (0 != (scenario.Type & ScenarioType.Application) || (0 != (scenario.Type & ScenarioType.Update)))
      {
        result = true;
      }

      return result;
    }

    // Tests the Backup bit of the flags; IsRestore below does the same for the Restore bit.
    private bool IsBackup(Scenario scenario)
    {
      bool result = false;

      if ((0 != (scenario.Type & ScenarioType.Backup)))
      {
        result = true;
      }

      return result;
    }

    private bool IsRestore(Scenario scenario)
    {
      bool result = false;

      if ((0 != (scenario.Type & ScenarioType.Restore)))
      {
        result = true;
      }

      return result;
    }

    // Only the first backup software in the list receives the -description value, and only the
    // first restore software receives -imagename; software with both bits gets only the
    // description, because the restore test sits in the else branch. The value is written into the
    // software's ExtendedParameters and also recorded by id for the backup/restore distribution
    // call.
    private void ProcessBackupRestore(ref ScenarioCollection scenarioList)
    {
      bool backupDone = false;
      bool restoreDone = false;

      for (int i = 0; i < scenarioList.Count; i++)
      {
        Scenario s = scenarioList[i];
        if (IsBackup(s) && OptionParamTable.ContainsKey("-description") && !backupDone)
        {
          s.ExtendedParameters["BackupDescription"] = OptionParamTable["-description"][0];
          scenarioList[i] = s;
          backupOption[s.Identifier] = OptionParamTable["-description"][0];
          backupDone = true;
        }
        else if (IsRestore(s) && OptionParamTable.ContainsKey("-imagename") && !restoreDone)
        {
          s.ExtendedParameters["BackupImageName"] = OptionParamTable["-imagename"][0];
          scenarioList[i] = s;
          restoreOption[s.Identifier] = OptionParamTable["-imagename"][0];
          restoreDone = true;
        }
      }
    }
  }
}
