/*
 * Writes provider diagnostic messages through a DebugLog wrapper. The static Logger forwards each
 * level call to one shared DebugLogger; a second instance for CMDB output is reachable only
 * through the Cmdb property. Every DebugLogger level method funnels into Output. Output returns at
 * once if its DebugLog could not be created; otherwise it finds the calling class and method from
 * the stack and writes a line of the form "[level] Class.Method : message". Arguments pass through
 * GetString first, so model objects show as a type label, a name and an identifier.
 */
using System;
using Caltetix.PVM.AppMsg.Exchange;
using PvmLogWrapper;
using SystemProvisioning;
using ZenvoNor.Model;
using System.Diagnostics;

namespace ZenvoNor.Provider
{
    internal static class Logger
    {
        /// <summary>
        /// Both instances are created when Logger is first used; the static helpers below write
        /// only to this default one.
        /// </summary>
        static DebugLogger logger = new DebugLogger("ProviderCommon%d.log");
        static DebugLogger loggerCmdb = new DebugLogger("ProviderCommonCmdb%d.log");

        public static DebugLogger Defaullt
        {
            get { return logger; }
        }

        public static DebugLogger Cmdb
        {
            get { return loggerCmdb; }
        }

        public static void Info(string messageFormat, params object[] args)
        {
            logger.Info(messageFormat, args);
        }

        public static void Warning(string messageFormat, params object[] args)
        {
            logger.Warning(messageFormat, args);
        }

        public static void Error(string messageFormat, params object[] args)
        {
            logger.Error(messageFormat, args);
        }

        public static void Error(Exception e)
        {
            logger.Error(e);
        }

        public static void Trace(string messageFormat, params object[] args)
        {
            logger.Trace(messageFormat, args);
        }

        public static void Verbose(string messageFormat, params object[] args)
        {
            logger.Verbose(messageFormat, args);
        }
    }

    /// <summary>
    /// Each public level method passes Output its level, its own method name and the message;
    /// Output relies on that method name to skip the level method's own stack frame.
    /// </summary>
    internal class DebugLogger
    {
        /// <summary>
        /// Stays null when DebugLog creation fails in the constructor, and Output then drops every
        /// message without writing.
        /// </summary>
        DebugLog debugLog = null;
        /// <summary>
        /// Compared with the class found on stack frame 1 to tell that Output was reached through
        /// one of this class's level methods.
        /// </summary>
        private string loggerClassName = typeof(DebugLogger).Name;

        public DebugLogger(string filenameFormat)
        {
            try
            {
                // Exceptions here are caught below, leaving debugLog null; because the static
                // Logger fields build their instances from this constructor, the catch keeps a
                // failure from breaking Logger's type initialization.
                debugLog = new DebugLog(null, ProcID.PROC_ID_Provider_Common, filenameFormat, null);
            }
            catch
            {
                // do nothing
                // SSC_SP_1ではProviderCommonのコンストラクタでDebugLogを生成できなかった場合にログ出力が行われない(nullチェック後の動作がない)ため。
            }
        }

        public void Info(string messageFormat, params object[] args)
        {
            Output(DLevel.INFO, "Info", messageFormat, args);
        }

        public void Warning(string messageFormat, params object[] args)
        {
            Output(DLevel.WARNING, "Warning", messageFormat, args);
        }

        public void Error(string messageFormat, params object[] args)
        {
            Output(DLevel.ERROR, "Error", messageFormat, args);
        }

        public void Error(Exception e)
        {
            // Only the message and type name are written: an InvalidOperationException with
            // message "x" gives "x (InvalidOperationException)". e is read here, outside Output's
            // try, so a null e throws.
            Output(DLevel.ERROR, "Error", "{0} ({1})", e.Message, e.GetType().Name);
        }

        public void Trace(string messageFormat, params object[] args)
        {
            Output(DLevel.TRACE, "Trace", messageFormat, args);
        }

        public void Verbose(string messageFormat, params object[] args)
        {
            Output(DLevel.VERBOSE, "Verbose", messageFormat, args);
        }

        /// <summary>
        /// The null check comes first, and the caller lookup, formatting and write all share one
        /// try, so a failure, even a format string that does not match its arguments, drops the
        /// line without reaching the caller.
        /// </summary>
        private void Output(DLevel level, string loggerMethodName, string messageFormat, params object[] args)
        {
            if (debugLog == null)
            {
                return;
            }

            try
            {
                // Frame 0 is Output and frame 1 its caller, normally a level method of this class
                // whose name equals loggerMethodName.
                var caller = new StackFrame(1);
                var callerMethod = caller.GetMethod().Name;
                var callerClass = caller.GetMethod().DeclaringType.Name;
                if (callerClass == loggerClassName && callerMethod == loggerMethodName)
                {
                    // In that case frame 2, the code that called the level method, supplies the
                    // logged names, with the class taken from ReflectedType.
                    caller = new StackFrame(2);
                    callerMethod = caller.GetMethod().Name;
                    callerClass = caller.GetMethod().ReflectedType.Name;
                }
                debugLog.PutDebugLog(callerClass, level, true, string.Format("[{0}] {1}.{2} : {3}", level, callerClass, callerMethod, Format(messageFormat, args)));
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Each argument is converted by GetString before string.Format; the string array is passed
        /// as the params array itself, giving one format item per argument.
        /// </summary>
        public string Format(string messageFormat, params object[] args)
        {
            // With no arguments the message is returned untouched, so its braces are never parsed;
            // Format("{0} of {1}", 3, machine) yields "3 of " followed by machine's formatted
            // identity.
            if (args.Length == 0)
            {
                return messageFormat;
            }

            string[] parameters = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                parameters[i] = GetString(args[i]);
            }

            return string.Format(messageFormat, parameters);
        }

        /// <summary>
        /// Types are tested in a fixed order with as, so an object matching several listed types
        /// uses the first. Each match fills Resource.ModelStringFormat with a label, a name and an
        /// Identifier, taking HostName for Manager, ManagedName for Scenario and ProfileName for
        /// both profile types.
        /// </summary>
        private string GetString(object data)
        {
            Manager manager = data as Manager;
            if (manager != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "Manager", manager.HostName, manager.Identifier);
            }

            PhysicalGroup physicalGroup = data as PhysicalGroup;
            if (physicalGroup != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "PhysicalGroup", physicalGroup.Name, physicalGroup.Identifier);
            }

            Machine machine = data as Machine;
            if (machine != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "Machine", machine.Name, machine.Identifier);
            }

            PartsGroup partsGroup = data as PartsGroup;
            if (partsGroup != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "PartsGroup", partsGroup.Name, partsGroup.Identifier);
            }

            Parts parts = data as Parts;
            if (parts != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "Parts", parts.Name, parts.Identifier);
            }

            DiskController diskController = data as DiskController;
            if (diskController != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "DiskController", diskController.Name, diskController.Identifier);
            }

            DiskVolume diskVolume = data as DiskVolume;
            if (diskVolume != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "DiskVolume", diskVolume.Name, diskVolume.Identifier);
            }

            DiskPartition diskPartition = data as DiskPartition;
            if (diskPartition != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "DiskPartition", diskPartition.Name, diskPartition.Identifier);
            }

            NetworkDevice networkDevice = data as NetworkDevice;
            if (networkDevice != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "NetworkDevice", networkDevice.Name, networkDevice.Identifier);
            }

            DevicePort devicePort = data as DevicePort;
            if (devicePort != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "DevicePort", devicePort.Name, devicePort.Identifier);
            }

            DeviceVlan deviceVlan = data as DeviceVlan;
            if (deviceVlan != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "DeviceVlan", deviceVlan.Name, deviceVlan.Identifier);
            }

            PrivateVlan privateVlan = data as PrivateVlan;
            if (privateVlan != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "PrivateVlan", privateVlan.Name, privateVlan.Identifier);
            }

            Scenario scenario = data as Scenario;
            if (scenario != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "Scenario", scenario.ManagedName, scenario.Identifier);
            }

            InstalledSoftware installedSoftware = data as InstalledSoftware;
            if (installedSoftware != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "InstalledSoftware", installedSoftware.Name, installedSoftware.Identifier);
            }

            ScenarioImage scenarioImage = data as ScenarioImage;
            if (scenarioImage != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "ScenarioImage", scenarioImage.Name, scenarioImage.Identifier);
            }

            MachineProfile machineProfile = data as MachineProfile;
            if (machineProfile != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "MachineProfile", machineProfile.ProfileName, machineProfile.Identifier);
            }
            
            DatastoreFile datastoreFile = data as DatastoreFile;
            if (datastoreFile != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "DatastoreFile", datastoreFile.Name, datastoreFile.Identifier);
            }

            CustomProfile customProfile = data as CustomProfile;
            if (customProfile != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, "CustomProfile", customProfile.ProfileName, customProfile.Identifier);
            }

            // Kept after the specific checks so listed types match first; any other ModelBase
            // shows its runtime type name, an empty name and its ElementId.
            ModelBase otherModel = data as ModelBase;
            if (otherModel != null)
            {
                return string.Format(ZenvoNor.Provider.Resource.ModelStringFormat, otherModel.GetType().Name, "", otherModel.ElementId);
            }

            // A null argument throws here, and Output's catch then loses the whole log line.
            return data.ToString();
        }
    }
}
