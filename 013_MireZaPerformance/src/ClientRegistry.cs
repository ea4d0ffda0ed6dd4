/*
 * Static slot holding the client instance that notifications and graph code reach.
 */
namespace MireZa.Performance
{
    public class ClientRegistry
    {
        public static ResourceMonitorClient Client;
    }
}
