/*
 * Enumerations naming how a host or a path is designated.
 */
namespace ZenvoNor.WebConnector.Models
{
    public enum HostDesignatorType
    {
        FullPath,
        VirtualViewPath,
        MachineUuid
    }

    public enum PathDesignatorType
    {
        /// <summary>
        /// Values are explicit; declaration order does not set them.
        /// </summary>
        Operations = 2,
        Virtual = 3,
        Resource = 1,
    }
}
