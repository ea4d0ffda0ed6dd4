using System;
using System.Data.SqlClient;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Core;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The element a vCenter event is about, as the core's resource events name it: the vCenter
    /// itself (its manager), or one of its hosts or VMs, which is the machine of its UUID in the
    /// configuration DB (none when it has no record there).
    /// </summary>
    internal class Target : ITargetIdentifier
    {
        internal Target(Guid managerId, string url)
        {
            this.Guid = managerId;
            this.LogMessage = url;
        }

        internal Target(string url, string datacenterName, string hostName, Guid uuid)
            : this(string.Format("{0} DC[{1}] HOST[{2}]", url, datacenterName, hostName), uuid)
        {
        }

        internal Target(string url, string datacenterName, string hostName, string vmName, Guid uuid)
            : this(string.Format("{0} DC[{1}] HOST[{2}] VM[{3}]", url, datacenterName, hostName, vmName), uuid)
        {
        }

        private Target(string logMessage, Guid uuid)
        {
            this.LogMessage = logMessage;
            this.Uuid = uuid;
            if (uuid != Guid.Empty)
            {
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                using (SqlCommand command = new SqlCommand("SELECT Identifier FROM TBL_Machine WHERE Uuid = @Uuid", transaction.Connection, transaction.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Uuid", uuid);
                    object id = command.ExecuteScalar();
                    this.Guid = id is Guid ? (Guid)id : Guid.Empty;
                }
            }
        }

        public string LogMessage { get; private set; }
        public Guid Guid { get; set; }
        public Guid Uuid { get; private set; }
    }
}
