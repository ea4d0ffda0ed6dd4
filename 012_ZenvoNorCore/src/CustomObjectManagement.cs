using System;
using System.Linq;
using System.Reflection;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Core;
using ZenvoNor.Model;

namespace ZenvoNor.Launcher
{
    /// <summary>
    /// The custom objects (devices known by their address) as the policy analysis sees them: whether
    /// the device (or its node, such as a disk volume) is managed, its hardware status after an
    /// event, and the machine that stands behind it.
    /// </summary>
    public static class CustomObjectManagement
    {
        /// <summary>The node's managed status where it has one, else the custom object's.</summary>
        public static ManagedStatus GetCustomObjectManagedStatus(CustomObject customObject, ModelBase targetModel)
        {
            PropertyInfo status = targetModel == null ? null : targetModel.GetType().GetProperty("ManagedStatus");
            if (status != null && status.PropertyType == typeof(ManagedStatus))
            {
                return (ManagedStatus)status.GetValue(targetModel, null);
            }
            return customObject.ManagedStatus;
        }

        /// <summary>Sets the custom object's hardware status from the event's severity and stores it.</summary>
        public static void UpdateCustomObectHardwareStatus(Severity severity, CustomObject customObject, ModelBase targetModel)
        {
            switch (severity)
            {
                case Severity.normal:
                    customObject.HardwareStatus = HardwareStatus.Ready;
                    break;
                case Severity.minor:
                case Severity.major:
                    customObject.HardwareStatus = HardwareStatus.Degraded;
                    break;
                case Severity.critical:
                    customObject.HardwareStatus = HardwareStatus.Faulted;
                    break;
                default:
                    return;
            }
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.CustomObject>().Update(customObject);
                transaction.Commit();
            }
        }

        /// <summary>The (first) machine that uses the node (a disk volume or disk array), or null.</summary>
        public static Machine SearchRelatedMachine(ModelBase targetModel)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                var machines = transaction.GetDao<ConfigurationManagement.Dao.Machine>();
                if (targetModel is DiskVolume)
                {
                    return machines.Enumerate((DiskVolume)targetModel).FirstOrDefault();
                }
                if (targetModel is DiskArray)
                {
                    return machines.Enumerate((DiskArray)targetModel).FirstOrDefault();
                }
                return null;
            }
        }

        /// <summary>The machine whose server definition has the custom object's address, or null.</summary>
        public static Machine SearchRelatedMachine(CustomObject customObject)
        {
            if (customObject.IPAddress == null)
            {
                return null;
            }
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<ConfigurationManagement.Dao.Machine>().ReadRelatedToServerDefinitionByIpAddress(customObject.IPAddress.ToString());
            }
        }
    }
}
