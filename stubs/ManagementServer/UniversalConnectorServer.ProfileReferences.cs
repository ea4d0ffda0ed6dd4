// Part of the management-server stand-in: the named machine and host profiles a group or host may take,
// a host's host profile under its model, and the service profile of a host (TBL_ServiceProfile, by its
// ParentId).
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The named machine profiles (the models keep no tenant, so every named one is available to the group).</summary>
        public MachineProfile[] EnumerateAvailableMachineProfile(Guid groupId)
        {
            Read(t => ReadGroup(t, groupId));
            return EnumerateNamedMachineProfile();
        }

        /// <summary>The named host profiles the target may take.</summary>
        public CustomProfile[] EnumerateReferenceHostProfile(Guid targetId, ElementType targetType)
        {
            return EnumerateHostProfile();
        }

        /// <summary>The named machine profiles, by their identifiers.</summary>
        public MachineProfileSetting[] EnumerateReferenceMachineProfile()
        {
            return EnumerateNamedMachineProfile().Select(p => new MachineProfileSetting { Identifier = p.Identifier }).ToArray();
        }

        public MachineProfileSetting[] EnumerateReferenceMachineProfileByTargetId(ElementType type, Guid targetId)
        {
            return EnumerateReferenceMachineProfile();
        }

        /// <summary>The host's own host profile, else the model's.</summary>
        public CustomProfile GetHostProfileByModel(Guid hostId, Guid modelId)
        {
            return Read(t =>
            {
                ReadHost(t, hostId);
                return WithOsSetting(t.GetDao<Dao.CustomProfile>().ReadByTargetId(hostId) ?? t.GetDao<Dao.CustomProfile>().ReadByTargetId(modelId));
            });
        }

        /// <summary>The host's service profile, or null.</summary>
        public ServiceProfile GetServiceProfile(ServerDefinition model)
        {
            return Read(t => t.GetDao<Dao.ServiceProfile>().Read(ReadHost(t, model.Identifier)));
        }

        /// <summary>Gives the host (ParentId) its service profile.</summary>
        public void CreateServiceProfile(ServiceProfile model)
        {
            Change(t =>
            {
                ReadHost(t, model.ParentId);
                if (model.Identifier == Guid.Empty)
                {
                    model.Identifier = Guid.NewGuid();
                }
                t.GetDao<Dao.ServiceProfile>().Create(model);
            });
        }

        public void UpdateServiceProfile(ServiceProfile model)
        {
            Change(t =>
            {
                if (t.GetDao<Dao.ServiceProfile>().Read(model.Identifier) == null)
                {
                    throw NotFound("Service profile", model.Identifier);
                }
                t.GetDao<Dao.ServiceProfile>().Update(model);
            });
        }
    }
}
