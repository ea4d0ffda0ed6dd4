/*
 * Maps many spellings of connection state onto ten numeric values, 0 through 9, by declaring the
 * extra names as aliases of a base member.
 */
namespace ZenvoNor
{
    /// <summary>
    /// ConnectionStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>
        /// Unknown is 0, so an unset field or default(ConnectionStatus) reads as Unknown.
        /// </summary>
        Unknown = 0,
        Normal = 1,
        /// <summary>
        /// Aliases share the value, so Connected == Normal is true and Enum.Parse of "OK" yields 1.
        /// ToString on a shared value may return any of its names, so compare values, not strings.
        /// </summary>
        Connected = Normal,
        Connect = Normal,
        CONNECT = Normal,
        Online = Normal,
        OK = Normal,
        ON = Normal,
        Available = Normal,
        Manager_Connect = Normal,
        SUCCEEDED = Normal,
        VALID = Normal,
        Disconnected = 2,
        Disconnect = Disconnected,
        DISCONNECT = Disconnected,
        NotConnect = Disconnected,
        Manager_NoConnect = Disconnected,
        OFF = Disconnected,
        Down = Disconnected,
        InterfaceDisconnected = Disconnected,
        Error = 3,
        Abnormality = Error,
        Failure = Error,
        FAILED = Error,
        CriticalError = Error,
        UnexpectedError = Error,
        ErrorSmisCommunication = Error,
        Invalid = 4,
        INVALID = Invalid,
        NotAuthenticate = 5,
        ErrorAuthentication = NotAuthenticate,
        NotResponding = 6,
        Maintenance = 7,
        MaintenanceMode = Maintenance,
        Connecting = 8,
        Unapproved = 9
    }
}
