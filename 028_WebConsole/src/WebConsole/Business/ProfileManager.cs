/*
 * Covers machine, host, service and monitoring profiles. Nearly every method is one WcfClient call
 * with the arguments in order and the result returned as is. CopyMonitorProfile is the only method
 * that combines calls: it reads each monitoring profile and creates it again.
 * GetMonitoringProfileById shares QueryMonitoringProfile with that copy, and the two
 * GetVirtualMachineForamt overloads pick between a by-machine and a by-group service call. No
 * fields are kept, so the calls need no order.
 */
using System;
using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using ZenvoNor.UniversalConnector.Model;
using System.ServiceModel;
using WebConsole.Web.Util;

namespace WebConsole.Business
{
    /// <summary>
    /// Forwards the profile operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public class ProfileManager : AbstractManager, IProfileManager
    {
        /// <summary>
        /// Named machine profiles are listed here and read, created, updated and deleted through
        /// the Named calls further down.
        /// </summary>
        public MachineProfile[] EnumerateNamedMachineProfile()
        {
            try
            {
                return WcfClient.EnumerateNamedMachineProfile();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Reference profiles come back as MachineProfileSetting, not MachineProfile; the
        /// ByTargetId variant below narrows the list by element type and target identifier.
        /// </summary>
        public MachineProfileSetting[] EnumerateReferenceMachineProfile()
        {
            try
            {
                return WcfClient.EnumerateReferenceMachineProfile();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public MachineProfileSetting[] EnumerateReferenceMachineProfileByTargetId(ElementType type, Guid targetId)
        {
            try
            {
                return WcfClient.EnumerateReferenceMachineProfileByTargetId(type, targetId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public CustomProfile GetHostProfile(ElementType type, Guid targetId)
        {
            try
            {
                return WcfClient.GetHostProfile(type, targetId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Reads by a target identifier and a model identifier instead of by element type.
        /// </summary>
        public CustomProfile GetHostProfileByModel(Guid targetId, Guid modelId)
        {
            try
            {
                return WcfClient.GetHostProfileByModel(targetId, modelId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// updatePasswords is forwarded unchanged alongside the profile, and the service's
        /// CustomProfile is returned. CreateHostProfile and UpdateHostProfile take the same
        /// dictionary.
        /// </summary>
        public CustomProfile SetHostProfile(ElementType type, Guid targetId, CustomProfile hostProfile, System.Collections.Generic.Dictionary<string, bool> updatePasswords)
        {
            try
            {
                return WcfClient.SetHostProfile(type, targetId, hostProfile, updatePasswords);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Lists host profiles without a target, unlike GetHostProfile, which reads one for a given
        /// element type and target.
        /// </summary>
        public CustomProfile[] EnumerateHostProfile()
        {
            try
            {
                return WcfClient.EnumerateHostProfile();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Deletes all identifiers in one call. DeleteHostProfile and DeleteMonitoringProfile
        /// follow the same pattern, each with its own service call.
        /// </summary>
        public void DeleteNamedMachineProfile(Guid[] profileIdentifiers)
        {
            try
            {
                WcfClient.DeleteNamedMachineProfile(profileIdentifiers);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ServerGroup[] EnumerateResourceAvailableGroup()
        {
            try
            {
                return WcfClient.EnumerateResourceAvailableGroup();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public MachineProfile GetNamedMachineProfileById(Guid profileId)
        {
            try
            {
                return WcfClient.GetNamedMachineProfileById(profileId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns nothing, unlike CreateHostProfile and CreateMonitoringProfile, which return the
        /// service's profile.
        /// </summary>
        public void CreateNamedMachineProfile(MachineProfile machineProfile)
        {
            try
            {
                WcfClient.CreateNamedMachineProfile(machineProfile);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void UpdateNamedMachineProfile(MachineProfile machineProfile)
        {
            try
            {
                WcfClient.UpdateNamedMachineProfile(machineProfile);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void DeleteHostProfile(Guid[] profileIdentifiers)
        {
            try
            {
                WcfClient.DeleteHostProfile(profileIdentifiers);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void DeleteMonitoringProfile(Guid[] profileIdentifiers)
        {
            try
            {
                WcfClient.DeleteMonitoringProfile(profileIdentifiers);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the CustomProfile the service sends back, not the argument.
        /// </summary>
        public CustomProfile CreateHostProfile(CustomProfile profile, System.Collections.Generic.Dictionary<string, bool> updatePasswords)
        {
            try
            {
                return WcfClient.CreateHostProfile(profile, updatePasswords);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public CustomProfile UpdateHostProfile(CustomProfile profile, System.Collections.Generic.Dictionary<string, bool> updatePasswords)
        {
            try
            {
                return WcfClient.UpdateHostProfile(profile, updatePasswords);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Profiles tied to a server definition are read and written by its identifier;
        /// UpdateLogicalMachineProfile sends the identifier and the profile together.
        /// </summary>
        public MachineProfile GetLogicalMachineProfile(Guid serverDefinitionId)
        {
            try
            {
                return WcfClient.GetLogicalMachineProfile(serverDefinitionId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void UpdateLogicalMachineProfile(Guid serverDefinitionId, MachineProfile machineProfile)
        {
            try
            {
                WcfClient.UpdateLogicalMachineProfile(serverDefinitionId, machineProfile);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The paths come back as plain strings from the service; nothing here opens or checks
        /// them.
        /// </summary>
        public string[] EnumerateSysPrepFilePath(ElementType type, Guid targetId)
        {
            try
            {
                return WcfClient.EnumerateSysPrepFilePath(type, targetId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes the target identifier before the element type, while GetHostProfile,
        /// EnumerateSysPrepFilePath and EnumerateReferenceMachineProfileByTargetId take the type
        /// first. Argument order must be checked per method.
        /// </summary>
        public CustomProfile[] EnumerateReferenceHostProfile(Guid targetId, ElementType type)
        {
            try
            {
                return WcfClient.EnumerateReferenceHostProfile(targetId, type);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes the whole ServerDefinition rather than an identifier; UpdateServiceProfile and
        /// CreateServiceProfile take only the profile.
        /// </summary>
        public ServiceProfile GetServiceProfile(ServerDefinition host)
        {
            try
            {
                return WcfClient.GetServiceProfile(host);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void UpdateServiceProfile(ServiceProfile serviceProfile)
        {
            try
            {
                WcfClient.UpdateServiceProfile(serviceProfile);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void CreateServiceProfile(ServiceProfile profile)
        {
            try
            {
                WcfClient.CreateServiceProfile(profile);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// groupId is the only filter; EnumerateAvailableMonitoringProfile below filters by target
        /// identifier and type instead.
        /// </summary>
        public MachineProfile[] EnumerateAvailableMachineProfile(Guid groupId)
        {
            try
            {
                return WcfClient.EnumerateAvailableMachineProfile(groupId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The service has no copy operation: each profile is read and created again under a new
        /// identifier, its name followed by "_Copy".
        /// </summary>
        public void CopyMonitorProfile(Guid[] profileIds)
        {
            // One try covers the whole loop, so a fault on any profile stops the remaining ones.
            // Copies already created stay created, and the fault becomes an SSCException as
            // elsewhere.
            try
            {
                // An empty array makes no call. A null array throws NullReferenceException from
                // foreach, which is not wrapped.
                foreach (Guid profileId in profileIds)
                {
                    MonitoringProfile profile = WcfClient.QueryMonitoringProfile(profileId);
                    // A fresh identifier means the create call never receives the source's
                    // identifier.
                    profile.Identifier = Guid.NewGuid();
                    // Example: a profile named Cpu is copied as Cpu_Copy, and copying Cpu_Copy
                    // later gives Cpu_Copy_Copy; names are not checked for clashes here.
                    profile.Name = profile.Name + "_Copy";
                    // The result of CreateMonitoringProfile is discarded, so the caller learns
                    // nothing about the copies beyond the absence of an exception.
                    WcfClient.CreateMonitoringProfile(profile);
                }
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Uses the same QueryMonitoringProfile call that CopyMonitorProfile reads its sources
        /// with.
        /// </summary>
        public MonitoringProfile GetMonitoringProfileById(Guid monitorProfileId)
        {
            try
            {
                return WcfClient.QueryMonitoringProfile(monitorProfileId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Like EnumerateMonitoringSettingNames below, this returns a string-to-integer dictionary
        /// as the service built it; nothing here interprets the values.
        /// </summary>
        public Dictionary<string, int> EnumerateMonitoringInterval()
        {
            try
            {
                return WcfClient.EnumerateMonitoringInterval();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public Dictionary<string, int> EnumerateMonitoringSettingNames()
        {
            try
            {
                return WcfClient.EnumerateMonitoringSettingNames();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the service's profile rather than the one passed in, so the returned object
        /// reflects the service's result, not the argument.
        /// </summary>
        public MonitoringProfile UpdateMonitoringProfile(MonitoringProfile profile)
        {
            try
            {
                return WcfClient.UpdateMonitoringProfile(profile);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Unlike the create inside CopyMonitorProfile, this returns the service's result to the
        /// caller.
        /// </summary>
        public MonitoringProfile CreateMonitoringProfile(MonitoringProfile profile)
        {
            try
            {
                return WcfClient.CreateMonitoringProfile(profile);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public MonitoringProfile[] EnumerateReferenceMonitoringProfile()
        {
            try
            {
                return WcfClient.EnumerateReferenceMonitoringProfile();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public MonitoringProfile[] EnumerateAvailableMonitoringProfile(Guid targetId, ElementType targetType)
        {
            try
            {
                return WcfClient.EnumerateAvailableMonitoringProfile(targetId, targetType);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// fileContents and format are forwarded together, and the MachineProfile comes back from
        /// the service call without further work here.
        /// </summary>
        public MachineProfile ConvertToMachineProfileFromFile(FileContents[] fileContents, FileExtensionType format)
        {
            try
            {
                return WcfClient.ConvertToMachineProfileFromFile(fileContents, format);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Both GetVirtualMachineForamt overloads share this name but call differently named
        /// service operations; this one calls GetVirtualMachineFormatByMachineId.
        /// </summary>
        public VirtualMachineFormat[] GetVirtualMachineForamt(Guid machineIdentifier)
        {
            try
            {
                return WcfClient.GetVirtualMachineFormatByMachineId(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// This overload calls GetVirtualMachineFormatByGroup with the ServerGroup object and a
        /// resource pool identifier.
        /// </summary>
        public VirtualMachineFormat[] GetVirtualMachineForamt(ServerGroup vmModel, Guid resourcePoolId)
        {
            try
            {
                return WcfClient.GetVirtualMachineFormatByGroup(vmModel, resourcePoolId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes no arguments, as does GetResourcePoolMonitoringProfile below; each returns a
        /// single MonitoringProfile from the service.
        /// </summary>
        public MonitoringProfile GetiStorageMonitoringProfile()
        {
            try
            {
                return WcfClient.GetiStorageMonitoringProfile();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public MonitoringProfile GetResourcePoolMonitoringProfile()
        {
            try
            {
                return WcfClient.GetResourcePoolMonitoringProfile();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
