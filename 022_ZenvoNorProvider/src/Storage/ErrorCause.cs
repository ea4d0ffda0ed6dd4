using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Provider.Storage
{
    /// <summary>
    /// Error cause
    /// </summary>
    public enum ErrorCause
    {
        /// <summary>
        /// Network error
        /// </summary>
        Network,
        /// <summary>
        /// Authority error
        /// </summary>
        Authority,
        /// <summary>
        /// Session error
        /// </summary>
        Session,
        /// <summary>
        /// Other
        /// </summary>
        Other,
    }
}
