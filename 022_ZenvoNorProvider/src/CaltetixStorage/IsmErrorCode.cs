using ZenvoNor.Model;

namespace ZenvoNor.Provider.CaltetixStorage
{
    /// <summary>
    /// iSM error code
    /// </summary>
    public enum IsmErrorCode
    {
        /// <summary>
        /// Negative codes returned by iSM; this one reports that the table is not ready.
        /// </summary>
        iSMSM_TBL_NOTREADY = -4,
        /// <summary>
        /// Code reported when the iSM table is being updated.
        /// </summary>
        iSMSM_TBL_UPDATE = -36,
    }

}
