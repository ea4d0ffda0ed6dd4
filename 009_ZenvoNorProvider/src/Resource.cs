namespace ZenvoNor.Provider
{
    /// <summary>
    /// The provider base's texts: the default messages of its exceptions, the cost reservation's trace lines and the form in which
    /// the debug log names a model ({0} kind, {1} name, {2} identifier).
    /// </summary>
    internal static class Resource
    {
        internal static string ModelStringFormat { get { return "{0}[{1}({2})]"; } }
        internal static string OperationException_Default { get { return "The operation failed."; } }
        internal static string InvalidStateException_Default { get { return "The target is not in a state that allows the operation."; } }
        internal static string InvalidVMException_Default { get { return "The virtual machine is not in a state that allows the operation."; } }
        internal static string InvalidVMServerException_Default { get { return "The virtual machine server is not in a state that allows the operation."; } }
        internal static string InvalidTemplateException_Default { get { return "The template is not in a state that allows the operation."; } }
        internal static string ConnectionException_Default { get { return "Could not connect to the target."; } }
        internal static string TargetNotRespondingException_Default { get { return "The target does not respond."; } }
        internal static string CertificationException_Default { get { return "The target refused the account or password."; } }
        internal static string CmdbOperationException_Default { get { return "The configuration database operation failed."; } }
        internal static string CmdbOperationException_WithDetail { get { return "The configuration database operation failed: {0}"; } }
        internal static string CmdbReservationException_Default { get { return "The resources could not be reserved in the configuration database."; } }
        internal static string AddressConflictException_Default { get { return "The MAC address or IP address is already used in the datacenter."; } }
        internal static string DuplicateNameException_Default { get { return "The name is already used."; } }
        internal static string OperationRequestException_Default { get { return "The operation request is not valid."; } }
        internal static string OperationInternalException_Default { get { return "An internal error occurred in the operation."; } }
        internal static string ReservationTableCount { get { return "Reservation table: {0} VM servers."; } }
        internal static string CostReservation_ReservedVM { get { return "Reserved VM {0} (cost {1}) on {2}: capacity {3}, reserved {4}, active VMs {5}."; } }
        internal static string CostReservation_FailedToReserveVM { get { return "Could not reserve VM {0} (cost {1}) on {2}: capacity {3}, reserved {4}, active VMs {5}."; } }
        internal static string CostReservation_Reserved { get { return "Reserved cost {0} on {1}: capacity {2}, reserved {3}, active VMs {4}."; } }
        internal static string CostReservation_FailedToReserve { get { return "Could not reserve cost {0} on {1}: capacity {2}, reserved {3}, active VMs {4}."; } }
        internal static string CostReservation_UnreservedVM { get { return "Released VM {0} (cost {1}) on {2}: reserved {3}."; } }
        internal static string CostReservation_Unreserved { get { return "Released cost {0} on {1}: reserved {2}."; } }
        internal static string CostReservation_UnreservedAndReservedVM { get { return "Released cost {0} and reserved VM {1} (cost {2}) on {3}: reserved {4}."; } }
        internal static string ResourcePool_NotEnoughResources { get { return "The resource pool {0} does not have enough resources: {1}."; } }
        internal static string CostReservation_UnreservedButFailedToReserveVM { get { return "Released cost {0} but could not reserve VM {1} (cost {2}) on {3}: capacity {4}, reserved {5}, active VMs {6}."; } }
    }
}
