/*
 * Sets the upper and lower IOPS limits of one disk volume. Apply finds the volume among the
 * array's volumes in the database and sends iSMiocSetLimit for its number. It then returns the
 * volume's pool so the base operation reads the new settings back.
 */
using System;
using System.Linq;
using SystemProvisioning;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.Storage
{
    /// <summary>
    /// Sets a logical disk's IOPS upper and lower limits (the profile's Number, Limit and
    /// Reservation; extended parameter LimitReport when given).
    /// </summary>
    public class SetIOPSToDiskVolume : SetIOPSOperationBase, ISetIOPSToDiskVolume
    {
        public SetIOPSToDiskVolume(Manager manager, StorageProfile storageProfile, object opeLock, Action<string, DLevel, string, Exception> logging)
            : base(manager, storageProfile, opeLock, logging)
        {
        }

        public SetIOPSToDiskVolume(Manager manager, StorageProfile storageProfile, object opeLock, object addDel, object collect, Action<string, DLevel, string, Exception> logging)
            : base(manager, storageProfile, opeLock, addDel, collect, logging)
        {
        }

        protected override string TraceFormat { get { return Resources.TraceSetIOPSToDiskVolume; } }

        protected override Model.StoragePool Apply(Transaction session, DiskArray diskArray, iSMCLISshConnection connection)
        {
            // Matches on Number only and takes the first match. With no match, OperationException
            // is thrown before any limit command is sent.
            Model.DiskVolume volume = session.GetDao<ConfigurationManagement.Dao.DiskVolume>().Enumerate(diskArray).FirstOrDefault(v => v.Number == StorageProfile.Number);
            if (volume == null)
            {
                throw new OperationException(string.Format(Resources.ErrorNotExistDiskVolume, StorageProfile.Number));
            }
            var command = new iSMiocSetLimit(connection, volume.Number) { Limit = StorageProfile.Limit, Reservation = StorageProfile.Reservation };
            if (StorageProfile.ExtendedParameters.ContainsKey("LimitReport"))
            {
                // bool.Parse accepts true or false in any letter case and throws FormatException
                // for anything else. The seize is still released by the base.
                command.LimitReport = bool.Parse(StorageProfile.ExtendedParameters["LimitReport"]);
            }
            command.InvokeCommand();
            // If this returns null, the base skips the read-back.
            return session.GetDao<ConfigurationManagement.Dao.StoragePool>().ReadByDiskVolumeId(volume.Identifier);
        }
    }
}
