/*
 * Builds v20140410 machine profiles. It adds the custom properties from the profile's custom
 * setting profile, and it fills in a disk's name and datastore when the base conversion leaves
 * them blank. A datastore is looked up only when VMServer is set; VMServer and
 * VMServerVirtualViewPath must be assigned before disks are converted.
 */
namespace ZenvoNor.WebConnector.Logics.Impl.v20140410
{
    using System.Linq;
    using ZenvoNor.WebConnector.Base.Extensions;
    using ZenvoNor.WebConnector.Models.Base.v20140410;
    using Model = ZenvoNor.Model;

    public class MachineProfileLogic : v20131013.MachineProfileLogic
    {
        /// <summary>
        /// Server used to resolve disk datastores. When it is null, blank datastores stay blank.
        /// </summary>
        public Model.Machine VMServer { get; set; }

        protected override void SetMachineProfile(Models.Base.MachineProfileBase r, Model.MachineProfile machineProfile)
        {
            ((Models.Base.v20140410.MachineProfile)(r)).Properties = ConvertCustomProperties(machineProfile.CustomSettingProfile);
        }

        /// <summary>
        /// Returns an empty collection, never null, when there is no custom setting profile or it
        /// has no properties. Otherwise each property's Name and Value are copied in order.
        /// </summary>
        private CustomProperties ConvertCustomProperties(Model.CustomSettingProfile custom)
        {
            if (custom == null || custom.Properties.IsEmpty())
            {
                return new CustomProperties();
            }
            return custom.Properties.Select(e => new CustomProperty { Name = e.Name, Value = e.Value }).ToCollection<CustomProperties, CustomProperty>();
        }

        protected override void SetDiskProfiles(Models.Base.MachineProfileBase r, System.Collections.Generic.IEnumerable<Models.Base.DiskProfile> disks)
        {
            ((Models.Base.v20140410.MachineProfile)(r)).Disks = ConvertDiskProfiles2(disks);
        }

        /// <summary>
        /// Runs the base conversion first and changes only fields it left blank. It stops early if
        /// both fields are filled or if there is no device path. Example: the base sets Datastore
        /// but leaves Name blank, so Name becomes DevicePath and the datastore lookup is skipped.
        /// </summary>
        protected override void SetNormalDiskProfile(Models.Base.v20131013.DiskProfile r, ZenvoNor.Model.StorageProfile diskProfile)
        {
            base.SetNormalDiskProfile(r, diskProfile);
            if (r.Name.IsNotBlank() && r.Datastore.IsNotBlank())
            {
                return;
            }

            if (diskProfile.DevicePath.IsBlank())
            { 
                return;
            }

            var dsLogic = LogicFactory.Get<IDatastoreLogic>();

            if (r.Name.IsBlank())
            {
                r.Name = diskProfile.DevicePath;
            }

            if(r.Datastore.IsBlank() && VMServer != null)
            {
                // Resolves the datastore name from the device path on VMServer, then combines it
                // with VMServerVirtualViewPath to get the full path.
                var name = dsLogic.GetDatastoreName(VMServer, diskProfile.DevicePath);
                r.Datastore = dsLogic.GetDatastoreFullPath(VMServerVirtualViewPath, name);
            }
        }

        protected override Models.Base.MachineProfileBase CreateMachineProfile()
        {
            return new Models.Base.v20140410.MachineProfile();
        }
    }
}
