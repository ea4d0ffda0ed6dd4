// Part of the management-server stand-in: the dependency settings (TBL_DependencySetting) and the
// dependencies between hosts that each holds (TBL_ServerDependency), which order the power jobs.
using System;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static DependencySetting ReadDependencySetting(Transaction t, Guid id)
        {
            DependencySetting setting = t.GetDao<Dao.DependencySetting>().Read(id);
            if (setting == null)
            {
                throw NotFound("Dependency setting", id);
            }
            return setting;
        }

        private static void CheckDependencyName(Transaction t, DependencySetting setting)
        {
            if (string.IsNullOrEmpty(setting.Name) || t.GetDao<Dao.DependencySetting>().Enumerate().Any(s => s.Identifier != setting.Identifier && s.Name == setting.Name))
            {
                string message = "A dependency setting needs a name no other one has: " + setting.Name;
                throw new FaultException<ArgumentException>(new ArgumentException(message), message);
            }
        }

        /// <summary>The host's path in the group view: its group's path and its host name, "/" between.</summary>
        private static string HostPath(Transaction t, Guid hostId)
        {
            ServerDefinition host = ReadHost(t, hostId);
            string groupPath = t.GetDao<Dao.ServerGroup>().GetFullPath(ReadGroup(t, host.OwnerGroupId)) ?? string.Empty;
            return groupPath.Replace('\\', '/').Trim('/') + "/" + host.HostName;
        }

        public DependencySetting[] EnumerateDependencySetting()
        {
            return Read(t => t.GetDao<Dao.DependencySetting>().Enumerate().ToArray());
        }

        public DependencySetting GetDependencySetting(Guid dependencySettingId)
        {
            return Read(t => ReadDependencySetting(t, dependencySettingId));
        }

        public void CreateDependencySetting(DependencySetting dependencySetting)
        {
            Change(t =>
            {
                if (dependencySetting.Identifier == Guid.Empty)
                {
                    dependencySetting.Identifier = Guid.NewGuid();
                }
                CheckDependencyName(t, dependencySetting);
                t.GetDao<Dao.DependencySetting>().Create(dependencySetting);
            });
        }

        public void UpdateDependencySetting(DependencySetting dependencySetting)
        {
            Change(t =>
            {
                ReadDependencySetting(t, dependencySetting.Identifier);
                CheckDependencyName(t, dependencySetting);
                t.GetDao<Dao.DependencySetting>().Update(dependencySetting);
            });
        }

        /// <summary>Deletes the settings with the dependencies they hold.</summary>
        public void DeleteDependencySetting(Guid[] dependencySettingIds)
        {
            Change(t =>
            {
                foreach (Guid id in dependencySettingIds ?? new Guid[0])
                {
                    ReadDependencySetting(t, id);
                    Dao.ServerDependency dependencies = t.GetDao<Dao.ServerDependency>();
                    dependencies.Delete(dependencies.Enumerate(id).ToList());
                    t.GetDao<Dao.DependencySetting>().Delete(id);
                }
            });
        }

        /// <summary>The setting's dependencies, each with the paths of its hosts as they stand now.</summary>
        public ServerDependency[] EnumerateServerDependency(Guid dependencySettingId)
        {
            return Read(t =>
            {
                ReadDependencySetting(t, dependencySettingId);
                ServerDependency[] dependencies = t.GetDao<Dao.ServerDependency>().Enumerate(dependencySettingId).ToArray();
                foreach (ServerDependency dependency in dependencies)
                {
                    dependency.SourcePath = HostPath(t, dependency.SourceId);
                    dependency.DestinationPath = HostPath(t, dependency.DestinationId);
                }
                return dependencies;
            });
        }

        /// <summary>Adds the dependencies between existing hosts; a dependency the setting holds already is refused.</summary>
        public void CreateServerDependency(ServerDependency[] serverDependencies)
        {
            Change(t =>
            {
                Dao.ServerDependency dao = t.GetDao<Dao.ServerDependency>();
                foreach (ServerDependency dependency in serverDependencies ?? new ServerDependency[0])
                {
                    ReadDependencySetting(t, dependency.DependencySettingId);
                    dependency.SourcePath = HostPath(t, dependency.SourceId);
                    dependency.DestinationPath = HostPath(t, dependency.DestinationId);
                    if (dao.Enumerate(dependency.DependencySettingId).Any(d => d.SourceId == dependency.SourceId && d.DestinationId == dependency.DestinationId))
                    {
                        string message = string.Format("The dependency of {0} on {1} cannot be added.", dependency.SourcePath, dependency.DestinationPath);
                        throw new FaultException<ArgumentException>(new ArgumentException(message), message);
                    }
                    dependency.Identifier = Guid.NewGuid();
                    dao.Create(dependency);
                }
            });
        }

        public void DeleteServerDependency(Guid[] serverDependencyIds)
        {
            Change(t =>
            {
                foreach (Guid id in serverDependencyIds ?? new Guid[0])
                {
                    if (t.GetDao<Dao.ServerDependency>().Delete(id) == 0)
                    {
                        throw NotFound("Dependency", id);
                    }
                }
            });
        }
    }
}
