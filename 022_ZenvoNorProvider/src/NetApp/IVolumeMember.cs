namespace ZenvoNor.Provider.NetApp
{
    /// <summary>
    /// Volume member
    /// </summary>
    internal interface IVolumeMember
    {
        /// <summary>
        /// Name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// UUID
        /// </summary>
        string Uuid { get; set; }

        /// <summary>
        /// Size
        /// </summary>
        int Size { get; set; }

        /// <summary>
        /// Usage
        /// </summary>
        int Usage { get; set; }

        /// <summary>
        /// Whether this is the root member
        /// </summary>
        bool IsRoot { get; set; }

        /// <summary>
        /// Sets the session
        /// </summary>
        /// <param name="session">Session</param>
        void SetSession(ONTAP session);
    }
}
