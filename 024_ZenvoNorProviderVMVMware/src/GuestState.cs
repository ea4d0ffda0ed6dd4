namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The state of a VM's guest OS as VMware Tools report it (the VM's "guest.guestState").
    /// </summary>
    public enum GuestState
    {
        unknown,
        running,
        notRunning,
        shuttingDown,
        resetting,
        standby,
    }
}
