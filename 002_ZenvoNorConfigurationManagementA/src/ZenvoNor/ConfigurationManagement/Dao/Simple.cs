using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    // The Dao classes of the tables that no table adapter serves, each over TBL_<its name>
    // (TableDaoBase: read, create, update, delete, enumerate, relations). The members below are
    // those the other parts call beyond that.

    /// <summary>TBL_DevicePort.</summary>
    public partial class DevicePort : TableDaoBase<Model.DevicePort> { }

    /// <summary>TBL_DiskController.</summary>
    public partial class DiskController : TableDaoBase<Model.DiskController> { }

    /// <summary>TBL_EventAction.</summary>
    public class EventAction : TableDaoBase<Model.EventAction>
    {
        /// <summary>The actions of the event history entry's event and job.</summary>
        public IEnumerable<Model.EventAction> Enumerate(Model.EventHistory eventHistory)
        {
            return Query("EventNumber = @p0 AND JobNumber = @p1", eventHistory.EventNumber, eventHistory.JobNumber);
        }
    }

    /// <summary>TBL_OperationTarget.</summary>
    public class OperationTarget : TableDaoBase<Model.OperationTarget>
    {
        public IEnumerable<Model.OperationTarget> Enumerate(string eventNumber, string jobNumber)
        {
            return Query("EventNumber = @p0 AND JobNumber = @p1", eventNumber, jobNumber);
        }
    }

    /// <summary>TBL_MachineConfiguration.</summary>
    public class MachineConfiguration : TableDaoBase<Model.MachineConfiguration> { }

    /// <summary>TBL_NetworkDevice.</summary>
    public class NetworkDevice : TableDaoBase<Model.NetworkDevice> { }

    /// <summary>TBL_Scenario.</summary>
    public class Scenario : TableDaoBase<Model.Scenario> { }

    /// <summary>TBL_ScenarioImage.</summary>
    public class ScenarioImage : TableDaoBase<Model.ScenarioImage> { }

    /// <summary>TBL_DatastoreSetting: the datastores a group or server definition may use (TargetId).</summary>
    public class DatastoreSetting : TableDaoBase<Model.DatastoreSetting>
    {
        public override IEnumerable<Model.DatastoreSetting> Enumerate(Model.ModelBase target)
        {
            return Query("TargetId = @p0", target.ElementId);
        }
    }

    /// <summary>TBL_VirtualNetworkDefinition.</summary>
    public class VirtualNetworkDefinition : TableDaoBase<Model.VirtualNetworkDefinition> { }

    /// <summary>TBL_ServiceProfile: a service profile belongs to its server definition (ParentId).</summary>
    public class ServiceProfile : TableDaoBase<Model.ServiceProfile>
    {
        public Model.ServiceProfile Read(Model.ServerDefinition serverDefinition)
        {
            return Query("ParentId = @p0", serverDefinition.Identifier).FirstOrDefault();
        }
    }

    /// <summary>TBL_UserAccount.</summary>
    public class UserAccount : TableDaoBase<Model.UserAccount> { }

    /// <summary>TBL_ComputerSystemProfile.</summary>
    public class ComputerSystemProfile : TableDaoBase<Model.ComputerSystemProfile>
    {
        /// <summary>Whether the profile is related to a target (TBL_ComputerSystemProfileRelation).</summary>
        public bool IsRelatedTarget(Guid computerSystemProfileId)
        {
            return Convert.ToInt32(Command("SELECT COUNT(*) FROM TBL_ComputerSystemProfileRelation WHERE ComputerSystemProfileId = @p0", computerSystemProfileId).ExecuteScalar()) > 0;
        }
    }

    /// <summary>TBL_StorageProfile.</summary>
    public class StorageProfile : TableDaoBase<Model.StorageProfile>
    {
        public IEnumerable<Model.StorageProfile> FindByName(string name)
        {
            return Query("DeviceName = @p0", name);
        }
    }

    /// <summary>TBL_NetworkProfile: a machine profile's network profiles (ParentId, which the model does not hold).</summary>
    public class NetworkProfile : TableDaoBase<Model.NetworkProfile> { }

    /// <summary>TBL_IpAddressDefinition: the addresses of a server definition (ServerDefinitionId).</summary>
    public class IpAddressDefinition : TableDaoBase<Model.IpAddressDefinition>
    {
        public IEnumerable<Model.IpAddressDefinition> Enumerate(Model.ServerDefinition serverDefinition)
        {
            return Query("ServerDefinitionId = @p0 ORDER BY NicNumber, NicIndex", serverDefinition.Identifier);
        }

        /// <summary>The address of the server definition that is monitored, or null.</summary>
        public Model.IpAddressDefinition GetMonitoring(Model.ServerDefinition serverDefinition)
        {
            return Query("ServerDefinitionId = @p0 AND Monitoring = 1", serverDefinition.Identifier).FirstOrDefault();
        }
    }

    /// <summary>TBL_LogicalDiskRelation: which disk partition a machine or definition sees at which disk index.
    /// A relation is keyed by its parent and disk partition (its ElementId is the parent).</summary>
    public class LogicalDiskRelation : TableDaoBase<Model.LogicalDiskRelation>
    {
        public Model.LogicalDiskRelation Read(Guid parentId, Guid diskPartitionId)
        {
            return Query("ParentId = @p0 AND DiskPartitionId = @p1", parentId, diskPartitionId).FirstOrDefault();
        }

        /// <summary>The relations of the parent.</summary>
        public override IEnumerable<Model.LogicalDiskRelation> Enumerate(Model.ModelBase parent)
        {
            return Query("ParentId = @p0 ORDER BY DiskIndex", parent.ElementId);
        }

        public override int Update(Model.LogicalDiskRelation model, bool updatePassword)
        {
            return Write(() => Command("UPDATE TBL_LogicalDiskRelation SET DiskIndex = @p0, HbaNumber = @p1, Lun = @p2, BootDevice = @p3, ThreadId = @p4, LastUpdateDate = @p5 WHERE ParentId = @p6 AND DiskPartitionId = @p7",
                model.DiskIndex, model.HbaNumber, model.Lun, model.BootDevice, Adapter.Utility.GetThreadID(), Adapter.Utility.ConvertDate(DateTime.Now), model.ParentId, model.DiskPartitionId).ExecuteNonQuery());
        }

        public override int Delete(Model.LogicalDiskRelation model)
        {
            return Write(() => Command("DELETE FROM TBL_LogicalDiskRelation WHERE ParentId = @p0 AND DiskPartitionId = @p1", model.ParentId, model.DiskPartitionId).ExecuteNonQuery());
        }
    }

    /// <summary>TBL_DiskVolumeRelation: the controllers a disk volume is bound to, with its LUN.</summary>
    public class DiskVolumeRelation : DaoBase
    {
        /// <summary>The volume's binding to the controller with its LUN, or null when it is not bound there.</summary>
        public Model.DiskVolumeRelation Read(Guid diskVolumeId, Guid targetId)
        {
            object lun = Adapter.Utility.CreateCommand(Session, "SELECT Lun FROM TBL_DiskVolumeRelation WHERE DiskVolumeId = @DiskVolumeId AND TargetId = @TargetId").WithValues(diskVolumeId, targetId).ExecuteScalar();
            return lun == null ? null : new Model.DiskVolumeRelation { DiskVolumeId = diskVolumeId, TargetId = targetId, Lun = lun == DBNull.Value ? (int?)null : Convert.ToInt32(lun) };
        }
    }

    /// <summary>TBL_DiskControllerRelation: the parts (ports, HBAs) of the disk controllers; the Parts Dao connects them.</summary>
    public class DiskControllerRelation : DaoBase
    {
    }

    internal static class CommandExtension
    {
        /// <summary>Adds the values as the command's parameters in the order its text names them.</summary>
        internal static System.Data.SqlClient.SqlCommand WithValues(this System.Data.SqlClient.SqlCommand command, params object[] values)
        {
            System.Text.RegularExpressions.MatchCollection names = System.Text.RegularExpressions.Regex.Matches(command.CommandText, @"@\w+");
            for (int index = 0; index < values.Length; index++)
            {
                command.Parameters.AddWithValue(names[index].Value, values[index] ?? DBNull.Value);
            }
            return command;
        }
    }
}
