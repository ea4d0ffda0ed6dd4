/*
 * Tracks a console connection's life cycle. ConnectionStateHelper holds the current
 * ConnectionState, raises ConnectionStateChanged with the old and new values on every assignment,
 * and answers which actions the current state allows.
 */
using System;

namespace ZenvoNor.Gui.Models
{
    /// <summary>
    /// None is the start state. Initial, Connecting and Connected allow disconnecting, while None
    /// and Disconnected allow connecting.
    /// </summary>
    public enum ConnectionState
    {
        None,
        Initial,
        Connecting,
        Connected,
        Disconnecting,
        Disconnected,
    }

    public static class ConnectionStateExtensions
    {
        public static string ToLocalizedString(this ConnectionState state)
        {
            // Returns the enum name unchanged, e.g. "Connected".
            return state.ToString();
        }
    }

    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionState Previous { get; private set; }
        public ConnectionState Current { get; private set; }

        public ConnectionStateChangedEventArgs(ConnectionState previous, ConnectionState current)
        {
            Previous = previous;
            Current = current;
        }
    }

    /// <summary>
    /// Holds a connection's state, tells each change, and says what may be done in it.
    /// </summary>
    public class ConnectionStateHelper
    {
        private ConnectionState state = ConnectionState.None;

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        public ConnectionState State
        {
            get { return state; }
            // Raises the event on every set, even when the value is unchanged, e.g. Connected to
            // Connected.
            set
            {
                var previous = state;
                state = value;
                // Copied to a local so that a handler removed between the null test and the call
                // cannot cause a null call.
                var handler = ConnectionStateChanged;
                if (handler != null)
                    handler(this, new ConnectionStateChangedEventArgs(previous, value));
            }
        }

        public bool IsConnecting { get { return state == ConnectionState.Connecting; } }
        public bool IsConnected { get { return state == ConnectionState.Connected; } }
        public bool IsDisconnecting { get { return state == ConnectionState.Disconnecting; } }
        public bool IsDisconnected { get { return state == ConnectionState.Disconnected; } }
        /// <summary>
        /// Disconnecting allows neither connecting nor disconnecting.
        /// </summary>
        public bool CanConnect { get { return state == ConnectionState.None || state == ConnectionState.Disconnected; } }
        public bool CanDisconnect { get { return state == ConnectionState.Initial || state == ConnectionState.Connecting || state == ConnectionState.Connected; } }
    }
}
