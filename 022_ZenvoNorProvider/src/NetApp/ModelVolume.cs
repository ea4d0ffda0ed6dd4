/*
 * Wraps the filer's volumes as DiskVolume-backed members and runs ONTAP API calls on them through
 * a session. VolumeReader builds members with new(), gives each the session with SetSession and
 * fills them from a volume-list-info answer. ModelVolume's Create and Delete then issue volume
 * calls by the member's Name.
 */
using System.Collections.Generic;
using System.Linq;
using NetApp.Manage;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.NetApp
{
    /// <summary>A flexible volume of the filer (volume-list-info), its sizes in MB.</summary>
    internal class ModelVolume : SSCObjectBase<DiskVolume>, IVolumeMember
    {
        /// <summary>What a new volume is created with besides its size: its snapshot reserve (percent).</summary>
        public class VolumeSetting
        {
            public int SnapshotReserved { get; set; }
        }

        /// <summary>
        /// VolumeReader needs this constructor for its new() constraint, and attaches the session
        /// with SetSession afterwards.
        /// </summary>
        public ModelVolume()
        {
        }

        public ModelVolume(ONTAP session)
        {
            this.session = session;
        }

        /// <summary>
        /// Name, Uuid, Size and Usage read and write straight through to sscObj, so setting them
        /// changes that DiskVolume.
        /// </summary>
        public string Name
        {
            get { return sscObj.Name; }
            set { sscObj.Name = value; }
        }

        public string Uuid
        {
            get { return sscObj.UniqueId; }
            set { sscObj.UniqueId = value; }
        }

        public int Size
        {
            get { return sscObj.Size; }
            set { sscObj.Size = value; }
        }

        public int Usage
        {
            get { return sscObj.Usage; }
            set { sscObj.Usage = value; }
        }

        /// <summary>
        /// VolumeReader never sets IsRoot, so it stays false unless a caller sets it.
        /// </summary>
        public bool IsRoot { get; set; }

        public void SetSession(ONTAP session)
        {
            this.session = session;
        }

        /// <summary>Creates the volume (Name, Size MB) in the aggregate, with the setting's snapshot reserve when given.</summary>
        public void Create(string aggregateName, VolumeSetting setting)
        {
            // The size goes as text with an "m" suffix, e.g. Size 2048 sends "2048m".
            session.Invoke("volume-create", "containing-aggr-name", aggregateName, "volume", Name, "size", Size + "m");
            // The reserve is set by a second call, only after volume-create returns; a null
            // setting leaves it as volume-create left it.
            if (setting != null)
            {
                session.Invoke("snapshot-set-reserve", "volume", Name, "percentage", setting.SnapshotReserved.ToString());
            }
        }

        /// <summary>Takes the volume offline and destroys it.</summary>
        public void Delete()
        {
            // ONTAP destroys only an offline volume, so the offline call must come first.
            session.Invoke("volume-offline", "name", Name);
            session.Invoke("volume-destroy", "name", Name);
        }
    }

    /// <summary>Reads the filer's volumes (volume-list-info) into volume members.</summary>
    internal static class VolumeReader
    {
        public static List<T> Enumerate<T>(ONTAP session) where T : IVolumeMember, new()
        {
            return Read<T>(session, session.Invoke("volume-list-info"));
        }

        /// <summary>The volume of that name; null when the filer has none (errno 13040).</summary>
        public static T GetByName<T>(ONTAP session, string name) where T : class, IVolumeMember, new()
        {
            try
            {
                // FirstOrDefault also answers null when the filer lists no volume.
                return Read<T>(session, session.Invoke("volume-list-info", "volume", name)).FirstOrDefault();
            }
            catch (OperationException e)
            {
                // Only errno 13040 under an OperationException maps to null; any other error is
                // rethrown with its stack.
                if (e.InnerException is NaApiFailedException && ((NaApiFailedException)e.InnerException).ErrorNo == 13040)
                {
                    return null;
                }
                throw;
            }
        }

        private static List<T> Read<T>(ONTAP session, NaElement output) where T : IVolumeMember, new()
        {
            var volumes = new List<T>();
            // Each child of the "volumes" element becomes one new T, in the filer's order.
            foreach (NaElement info in output.GetChildByName("volumes").GetChildren())
            {
                var volume = new T();
                volume.SetSession(session);
                volume.Name = info.GetChildContent("name");
                volume.Uuid = info.GetChildContent("uuid");
                volume.Size = NetAppUtility.B2M(info.GetChildContent("size-total"));
                volume.Usage = NetAppUtility.B2M(info.GetChildContent("size-used"));
                volumes.Add(volume);
            }
            return volumes;
        }
    }
}
