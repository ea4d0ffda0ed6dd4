using System.Collections.Generic;
using System.Linq;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    public partial class DiskController
    {
        /// <summary>The controllers connected to the machine's parts of the type (a NAS's export hosts to its NICs).</summary>
        public IEnumerable<Model.DiskController> Enumerate(Model.Machine machine, PartsType type)
        {
            return Session.GetDao<Parts>().Enumerate(machine, type).SelectMany(p => Enumerate(p)).GroupBy(c => c.Identifier).Select(g => g.First()).ToList();
        }
    }

    public partial class DiskVolume
    {
        /// <summary>Binds the volume to the controller without a LUN (a NAS volume exported to a host).</summary>
        public void Connect(Model.ModelBase controller, Model.DiskVolume volume)
        {
            Connect(controller, volume, -1);
        }
    }
}
