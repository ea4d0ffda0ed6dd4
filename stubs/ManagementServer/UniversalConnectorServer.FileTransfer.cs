// Part of the management-server stand-in: the tickets of file transfers (a VM's export or import).
using System;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>A new ticket that names one file transfer, which the client hands to the export or import it starts.</summary>
        public string GetTicketForFileTransfer()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
