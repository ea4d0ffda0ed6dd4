// Part of the management-server stand-in: templates (TBL_Scenario of a template type, related to
// their manager in TBL_ManagerRelation) and their images (TBL_ScenarioImage by ScenarioId; the
// template's default image is its ScenarioImageId, its custom profile the one whose TargetId it is; a VM
// made from an image is related to it in TBL_ScenarioImageRelation). The jobs are recorded as finished. Also the action templates'
// export to and import from a file of this machine, and the standard policies made again from
// their templates (the core's PolicyUtility, as the core registers them at its start).
extern alias core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private const ScenarioType TemplateTypes = ScenarioType.Template | ScenarioType.FullClone | ScenarioType.LinkedClone | ScenarioType.HardwareProfileClone;

        private static Scenario ReadSoftware(Transaction t, Guid id)
        {
            Scenario scenario = t.GetDao<Dao.Scenario>().Read(id);
            if (scenario == null)
            {
                throw NotFound("Software", id);
            }
            return scenario;
        }

        private static List<ScenarioImage> ImagesOf(Transaction t, Guid softwareId)
        {
            return t.GetDao<Dao.ScenarioImage>().Enumerate(Ids(t, "SELECT Identifier FROM TBL_ScenarioImage WHERE ScenarioId = @Id", softwareId)).OrderBy(i => i.GenerationNumber).ToList();
        }

        /// <summary>The number of machines made from the image.</summary>
        private static int ImageUsers(Transaction t, Guid imageId)
        {
            return Ids(t, "SELECT MachineId FROM TBL_ScenarioImageRelation WHERE ScenarioImageId = @Id", imageId).Count;
        }

        /// <summary>The template as a software detail: its manager, source machine and default image.</summary>
        private static SoftwareDetail SoftwareDetailOf(Transaction t, Scenario scenario)
        {
            SoftwareDetail detail = new SoftwareDetail();
            detail.Copy(scenario);
            Manager manager = RelatedManagers(t, scenario.Identifier).FirstOrDefault();
            if (manager != null)
            {
                detail.ManagerIdentifier = manager.Identifier;
                detail.ManagerName = manager.HostName;
            }
            Machine machine = scenario.MachineId == Guid.Empty ? null : t.GetDao<Dao.Machine>().Read(scenario.MachineId);
            detail.MachineName = machine == null ? null : machine.Name;
            detail.ScenarioImage = scenario.ScenarioImageId == Guid.Empty ? null : t.GetDao<Dao.ScenarioImage>().Read(scenario.ScenarioImageId);
            detail.CustomProfile = WithOsSetting(t.GetDao<Dao.CustomProfile>().ReadByTargetId(scenario.Identifier));
            string permission;
            if (scenario.ExtendedParameters.TryGetValue(FilePermissionKey(Guid.Empty, ScenarioPoint.None), out permission))
            {
                detail.DeployFilePermission = FromXml<DeployFilePermission>(permission);
            }
            return detail;
        }

        /// <summary>The templates whose manager is the VM server's own or its virtual manager, or that were made from a VM on it.</summary>
        private static List<Scenario> TemplatesOfVMServer(Transaction t, Guid vmsMachineId)
        {
            ReadMachine(t, vmsMachineId);
            Manager vms = VMServerManager(t, vmsMachineId);
            Manager virtualManager = VirtualManagerOf(t, vmsMachineId) ?? (vms == null ? null : VirtualManagerOf(t, vms.Identifier));
            HashSet<Guid> managers = new HashSet<Guid>(new[] { vms, virtualManager }.Where(m => m != null).Select(m => m.Identifier));
            HashSet<Guid> vms_vms = new HashSet<Guid>(VMsOf(t, vmsMachineId).Select(m => m.Identifier));
            return t.GetDao<Dao.Scenario>().Enumerate().Where(s => (s.Type & TemplateTypes) != 0
                && (RelatedIds(t, "Manager", s.Identifier).Any(managers.Contains) || vms_vms.Contains(s.MachineId))).ToList();
        }

        public SoftwareDetail[] EnumerateAvailableTemplateByVMServerId(Guid vmserverId)
        {
            return Read(t => TemplatesOfVMServer(t, vmserverId).Select(s => SoftwareDetailOf(t, s)).ToArray());
        }

        public SoftwareDetail[] EnumerateSoftwareDetailByVMServerId(Guid vmsMachineIdentifier)
        {
            return EnumerateAvailableTemplateByVMServerId(vmsMachineIdentifier);
        }

        /// <summary>Each image of the template with the number of machines made from it.</summary>
        public Dictionary<ScenarioImage, int> EnumerateScenarioImageOfTemplate(Guid softwareId)
        {
            return Read(t => ImagesOf(t, ReadSoftware(t, softwareId).Identifier).ToDictionary(i => i, i => ImageUsers(t, i.Identifier)));
        }

        public ScenarioImage QueryScenarioImage(Guid scenarioImageId)
        {
            return Read(t => t.GetDao<Dao.ScenarioImage>().Read(scenarioImageId));
        }

        private static ScenarioImage ReadImage(Transaction t, Guid id)
        {
            ScenarioImage image = t.GetDao<Dao.ScenarioImage>().Read(id);
            if (image == null)
            {
                throw NotFound("Image", id);
            }
            return image;
        }

        /// <summary>The template the image is of, as a software detail.</summary>
        public SoftwareDetail GetSoftwareDetailByScenarioImageId(Guid scenarioImageId)
        {
            return Read(t => SoftwareDetailOf(t, ReadSoftware(t, ReadImage(t, scenarioImageId).ScenarioId)));
        }

        /// <summary>The VMs made from the image (related to it in TBL_ScenarioImageRelation), each with the host it runs as.</summary>
        public MachineDetail[] EnumerateDifferentialCloneVMByScenarioImageId(Guid scenarioImageId)
        {
            return Read(t => t.GetDao<Dao.Machine>().Enumerate(Ids(t, "SELECT MachineId FROM TBL_ScenarioImageRelation WHERE ScenarioImageId = @Id", ReadImage(t, scenarioImageId).Identifier))
                .OrderBy(m => m.Name, StringComparer.Ordinal).Select(m => Detail(t, m)).ToArray());
        }

        /// <summary>The images kept as backups (those of a backup image type).</summary>
        public ScenarioImageCollection EnumerateBackupImage()
        {
            ScenarioImageCollection images = new ScenarioImageCollection();
            images.AddRange(Read(t => t.GetDao<Dao.ScenarioImage>().Enumerate().Where(i => i.BackupImageType != 0).ToList()));
            return images;
        }

        public void UpdateBackupImage(ScenarioImage scenarioImage)
        {
            UpdateImage(scenarioImage, true);
        }

        public void UpdateImage(ScenarioImage scenarioImage, bool isUpdateRootPassword)
        {
            Change(t =>
            {
                if (t.GetDao<Dao.ScenarioImage>().Read(scenarioImage.Identifier) == null)
                {
                    throw NotFound("Image", scenarioImage.Identifier);
                }
                t.GetDao<Dao.ScenarioImage>().Update(scenarioImage, isUpdateRootPassword);
            });
        }

        public void ChangeDefaultImage(Guid softwareId, Guid scenarioImageId)
        {
            Change(t =>
            {
                Scenario scenario = ReadSoftware(t, softwareId);
                if (!ImagesOf(t, softwareId).Any(i => i.Identifier == scenarioImageId))
                {
                    throw NotFound("Image", scenarioImageId);
                }
                scenario.ScenarioImageId = scenarioImageId;
                t.GetDao<Dao.Scenario>().Update(scenario);
            });
        }

        /// <summary>The name a new image of the template takes: the template's name and the next generation.</summary>
        public string GetDefaultImageName(Guid machineId, Guid softwareId)
        {
            return Read(t =>
            {
                ReadMachine(t, machineId);
                Scenario scenario = ReadSoftware(t, softwareId);
                return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", scenario.Name, ImagesOf(t, softwareId).Select(i => i.GenerationNumber).DefaultIfEmpty(0).Max() + 1);
            });
        }

        private static ScenarioImage CreateImage(Transaction t, Scenario scenario, ScenarioImage image, string hostName, bool isDefault)
        {
            List<ScenarioImage> images = ImagesOf(t, scenario.Identifier);
            if (images.Any(i => string.Equals(i.Name, image.Name, StringComparison.OrdinalIgnoreCase)))
            {
                string message = "An image of that name already exists: " + image.Name;
                throw new FaultException<ArgumentException>(new ArgumentException(message), message);
            }
            image.ScenarioId = scenario.Identifier;
            image.GenerationNumber = images.Select(i => i.GenerationNumber).DefaultIfEmpty(0).Max() + 1;
            image.HostName = image.HostName ?? hostName;
            if (image.CreateTime == DateTime.MinValue)
            {
                image.CreateTime = DateTime.Now;
            }
            t.GetDao<Dao.ScenarioImage>().Create(image);
            if (isDefault || scenario.ScenarioImageId == Guid.Empty)
            {
                scenario.ScenarioImageId = image.Identifier;
                t.GetDao<Dao.Scenario>().Update(scenario);
            }
            return image;
        }

        public string AddImage(Guid softwareId, ScenarioImage scenarioImage, Guid diskPartitionId, Guid vmsMachineId, Guid masterVmId, bool isDefault)
        {
            string job = null;
            Change(t =>
            {
                Scenario scenario = ReadSoftware(t, softwareId);
                Machine master = ReadMachine(t, masterVmId == Guid.Empty ? scenario.MachineId : masterVmId);
                // The image's host is its VM server's (as the image's setting shows it), the master VM's else.
                Machine vmServer = vmsMachineId == Guid.Empty ? VMServerOfVM(t, master.Identifier) : ReadMachine(t, vmsMachineId);
                CreateImage(t, scenario, scenarioImage, (vmServer ?? master).Name, isDefault);
                job = RecordJob(t, "AddImage", scenario.Identifier, scenarioImage.Name);
            });
            return job;
        }

        /// <summary>Deletes the images that no machine was made from; the default moves to the newest one left.</summary>
        public string DeleteImage(Guid softwareId, Guid[] scenarioImageIds)
        {
            string job = null;
            Change(t =>
            {
                Scenario scenario = ReadSoftware(t, softwareId);
                foreach (Guid id in scenarioImageIds ?? new Guid[0])
                {
                    ScenarioImage image = ImagesOf(t, softwareId).FirstOrDefault(i => i.Identifier == id);
                    if (image == null)
                    {
                        throw NotFound("Image", id);
                    }
                    if (ImageUsers(t, id) > 0)
                    {
                        string message = "The image is in use: " + image.Name;
                        throw new FaultException<ArgumentException>(new ArgumentException(message), message);
                    }
                    t.GetDao<Dao.ScenarioImage>().Delete(id);
                }
                if (scenarioImageIds != null && scenarioImageIds.Contains(scenario.ScenarioImageId))
                {
                    ScenarioImage newest = ImagesOf(t, softwareId).LastOrDefault();
                    scenario.ScenarioImageId = newest == null ? Guid.Empty : newest.Identifier;
                    t.GetDao<Dao.Scenario>().Update(scenario);
                }
                job = RecordJob(t, "DeleteImage", scenario.Identifier, scenario.Name);
            });
            return job;
        }

        /// <summary>Makes a template of the VM (its source machine) under the manager, with its first image and custom profile.</summary>
        public string CreateTemplate(Scenario template, CustomProfile customProfile, Machine machineVM, Guid managerIdentifier, Guid diskPartitionIdentifier,
            string snapshotName, string scenarioImageName, bool isFixedReplica, bool isModeVm, string rootPassword)
        {
            string job = null;
            Change(t =>
            {
                Machine vm = ReadVM(t, machineVM.Identifier);
                Manager manager = t.GetDao<Dao.Manager>().Read(managerIdentifier) ?? VirtualManagerOf(t, vm.Identifier) ?? VMServerManagerOfVM(t, vm.Identifier);
                if (manager == null)
                {
                    throw NotFound("Manager", managerIdentifier);
                }
                if (t.GetDao<Dao.Scenario>().Enumerate().Any(s => (s.Type & TemplateTypes) != 0 && string.Equals(s.Name, template.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    string message = "A template of that name already exists: " + template.Name;
                    throw new FaultException<ArgumentException>(new ArgumentException(message), message);
                }
                if ((template.Type & TemplateTypes) == 0)
                {
                    template.Type |= ScenarioType.Template;
                }
                // A template made of a VM holds its OS image (the connector's hosts are made from such templates).
                template.Type |= ScenarioType.IncludeOSImage;
                template.MachineId = vm.Identifier;
                template.ScenarioImageId = Guid.Empty;
                t.GetDao<Dao.Scenario>().Create(template);
                SetRelation(t, "Manager", manager.Identifier, template.Identifier, true);
                if (customProfile != null)
                {
                    t.GetDao<Dao.CustomProfile>().Create(KeepOsSetting(customProfile));
                    Relate(t, "CustomProfile", "TargetId", template.Identifier, customProfile.Identifier);
                }
                if (!string.IsNullOrEmpty(scenarioImageName))
                {
                    CreateImage(t, template, new ScenarioImage
                    {
                        Name = scenarioImageName, SnapshotName = snapshotName, FixedReplicaFlag = isFixedReplica, VmMode = isModeVm,
                        MasterMachinePassword = rootPassword, Location = vm.Path,
                    }, vm.Name, true);
                }
                job = RecordJob(t, "CreateTemplate", template.Identifier, template.Name);
            });
            return job;
        }

        /// <summary>Deletes the templates with their images and relations.</summary>
        public string DeleteTemplate(Guid[] scenarioIdentifierList)
        {
            string job = null;
            Change(t =>
            {
                foreach (Guid id in scenarioIdentifierList ?? new Guid[0])
                {
                    Scenario scenario = ReadSoftware(t, id);
                    foreach (ScenarioImage image in ImagesOf(t, id))
                    {
                        Execute(t, "DELETE FROM TBL_ScenarioImageRelation WHERE ScenarioImageId = @Id", image.Identifier);
                        t.GetDao<Dao.ScenarioImage>().Delete(image.Identifier);
                    }
                    foreach (Guid managerId in RelatedIds(t, "Manager", id))
                    {
                        SetRelation(t, "Manager", managerId, id, false);
                    }
                    CustomProfile profile = t.GetDao<Dao.CustomProfile>().ReadByTargetId(id);
                    if (profile != null)
                    {
                        t.GetDao<Dao.CustomProfile>().Delete(profile.Identifier);
                    }
                    t.GetDao<Dao.Scenario>().Delete(id);
                    job = RecordJob(t, "DeleteTemplate", id, scenario.Name);
                }
            });
            return job;
        }

        /// <summary>
        /// Exports the template's image: the stand-in reaches no VM server, so the job writes into the folder the template's package
        /// (&lt;template&gt;.zip, as import template takes it) holding the template's and the image's records (XML).
        /// </summary>
        public string ExportTemplate(ExportTemplateSpec spec)
        {
            string job = null;
            Change(t =>
            {
                Scenario scenario = ReadSoftware(t, spec.TemplateId);
                ScenarioImage image = t.GetDao<Dao.ScenarioImage>().Read(spec.ImageId == Guid.Empty ? scenario.ScenarioImageId : spec.ImageId);
                if (image == null)
                {
                    throw NotFound("Image", spec.ImageId);
                }
                System.IO.Directory.CreateDirectory(spec.FolderFullPath);
                using (var package = new System.IO.Compression.ZipArchive(System.IO.File.Create(System.IO.Path.Combine(spec.FolderFullPath, scenario.Name + ".zip")), System.IO.Compression.ZipArchiveMode.Create))
                using (var stream = package.CreateEntry(scenario.Name + ".xml").Open())
                {
                    new System.Runtime.Serialization.DataContractSerializer(typeof(ImportTemplateSpec)).WriteObject(stream, new ImportTemplateSpec { Scenario = scenario, ScenarioImage = image });
                }
                job = RecordJob(t, "ExportTemplate", scenario.Identifier, scenario.Name);
            });
            return job;
        }

        /// <summary>The template and image that the package given (the .zip that ExportTemplate writes) describes; null when none is given.</summary>
        private static ImportTemplateSpec ReadPackage(DirectoryContents contents)
        {
            string file = contents == null ? null : (contents.RelativeFilePathList ?? new string[0]).FirstOrDefault(f => f.EndsWith(".zip", StringComparison.OrdinalIgnoreCase));
            if (file == null)
            {
                return null;
            }
            using (var package = new System.IO.Compression.ZipArchive(System.IO.File.OpenRead(System.IO.Path.Combine(contents.BaseFullPath, file))))
            {
                var entry = package.Entries.FirstOrDefault(e => e.Name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase));
                if (entry == null)
                {
                    throw NotFound("Template description in the package", file);
                }
                using (var stream = entry.Open())
                {
                    return (ImportTemplateSpec)new System.Runtime.Serialization.DataContractSerializer(typeof(ImportTemplateSpec)).ReadObject(stream);
                }
            }
        }

        /// <summary>
        /// Imports a template with its image under the VM server's manager (a name in use is refused unless Force): those its package
        /// describes, with the names and master VM the caller gives in their place.
        /// </summary>
        public string ImportTemplate(ImportTemplateSpec spec)
        {
            string job = null;
            ImportTemplateSpec package = ReadPackage(spec.Contents);
            if (package != null)
            {
                package.Scenario.Name = spec.Scenario == null || spec.Scenario.Name == null ? package.Scenario.Name : spec.Scenario.Name;
                package.Scenario.ManagedName = spec.Scenario == null || spec.Scenario.ManagedName == null ? package.Scenario.ManagedName : spec.Scenario.ManagedName;
                package.Scenario.MachineId = spec.Scenario == null || spec.Scenario.MachineId == Guid.Empty ? package.Scenario.MachineId : spec.Scenario.MachineId;
                package.ScenarioImage.Name = spec.ScenarioImage == null || spec.ScenarioImage.Name == null ? package.ScenarioImage.Name : spec.ScenarioImage.Name;
                spec.Scenario = package.Scenario;
                spec.ScenarioImage = package.ScenarioImage;
            }
            Change(t =>
            {
                Manager manager = t.GetDao<Dao.Manager>().Read(spec.VmServerManagerId);
                if (manager == null)
                {
                    throw NotFound("Manager", spec.VmServerManagerId);
                }
                Scenario scenario = spec.Scenario;
                Scenario existing = t.GetDao<Dao.Scenario>().Enumerate().FirstOrDefault(s => (s.Type & TemplateTypes) != 0 && string.Equals(s.Name, scenario.Name, StringComparison.OrdinalIgnoreCase));
                if (existing != null && !spec.Force)
                {
                    string message = "A template of that name already exists: " + scenario.Name;
                    throw new FaultException<ArgumentException>(new ArgumentException(message), message);
                }
                if (existing == null)
                {
                    scenario.Identifier = Guid.Empty;
                    scenario.ScenarioImageId = Guid.Empty;
                    t.GetDao<Dao.Scenario>().Create(scenario);
                    SetRelation(t, "Manager", manager.Identifier, scenario.Identifier, true);
                }
                else
                {
                    scenario = existing;
                }
                if (spec.ScenarioImage != null)
                {
                    spec.ScenarioImage.Identifier = Guid.Empty;
                    CreateImage(t, scenario, spec.ScenarioImage, manager.HostName, spec.IsUseDefaultImage);
                }
                job = RecordJob(t, "ImportTemplate", scenario.Identifier, scenario.Name);
            });
            return job;
        }

        /// <summary>Writes the action templates of the descriptions, each with its parameters, to the file.</summary>
        public void ExportActionTemplateToXml(string[] templateDescription, string exportFileName)
        {
            ZenvoNor.DataAccess.PolicyActionOrder[] templates = ZenvoNor.DataAccess.Policy.EnumerateTemplateOrder();
            List<ZenvoNor.DataAccess.PolicyActionOrder> export = new List<ZenvoNor.DataAccess.PolicyActionOrder>();
            foreach (string description in templateDescription ?? new string[0])
            {
                ZenvoNor.DataAccess.PolicyActionOrder template = templates.FirstOrDefault(o => o.PolicyAction.Description == description);
                if (template == null)
                {
                    throw NotFound("Action template", description);
                }
                export.Add(template);
            }
            System.IO.File.WriteAllText(exportFileName, ToXml(export));
        }

        /// <summary>Creates the action templates of the file; a description another template has refuses the whole file.</summary>
        public void ImportActionTemplateFromXml(string importFileName)
        {
            List<ZenvoNor.DataAccess.PolicyActionOrder> import;
            try
            {
                import = FromXml<List<ZenvoNor.DataAccess.PolicyActionOrder>>(System.IO.File.ReadAllText(importFileName));
            }
            catch (Exception e)
            {
                if (e is System.IO.IOException || e is UnauthorizedAccessException || e is System.Runtime.Serialization.SerializationException || e is System.Xml.XmlException)
                {
                    throw new FaultException<ArgumentException>(new ArgumentException(e.Message), "The action templates cannot be read: " + e.Message);
                }
                throw;
            }
            foreach (ZenvoNor.DataAccess.PolicyActionOrder order in import)
            {
                order.PolicyAction.Identifier = Guid.Empty;
                if (!ZenvoNor.DataAccess.Policy.IsUnique(order.PolicyAction))
                {
                    string message = "An action template of that description exists already: " + order.PolicyAction.Description;
                    throw new FaultException<ArgumentException>(new ArgumentException(message), message);
                }
            }
            foreach (ZenvoNor.DataAccess.PolicyActionOrder order in import)
            {
                order.Parameters.ForEach(p => p.Identifier = Guid.Empty);
                ZenvoNor.DataAccess.Policy.CreateTemplateOrder(order);
            }
        }

        /// <summary>Makes the standard policy of the name from its template in the configuration folder (a name in use is refused).</summary>
        public void CopyDefaultPolicyTemplate(string policyName)
        {
            core::ZenvoNor.Core.PolicyXml template;
            if (string.IsNullOrEmpty(policyName) || !core::ZenvoNor.Core.PolicyUtility.GetPolicyTemplateData().TryGetValue(policyName, out template))
            {
                throw NotFound("Policy template", policyName);
            }
            if (ZenvoNor.DataAccess.Policy.GetPolicy(policyName) != null)
            {
                string message = "A policy of that name exists already: " + policyName;
                throw new FaultException<ArgumentException>(new ArgumentException(message), message);
            }
            ZenvoNor.Model.Policy policy = new ZenvoNor.Model.Policy { Name = policyName };
            core::ZenvoNor.Core.PolicyUtility.SetDefaultSuppressSettings(policy);
            core::ZenvoNor.Core.PolicyUtility.MakeStandardPolicy(template, policy);
        }
    }
}
