namespace ZenvoNor.Provider.Storage
{
    /// <summary>An iSM CLI command on one storage pool of the disk array.</summary>
    public abstract class iSMPoolCommand : iSMCLICommand
    {
        public string PoolName { get; private set; }

        protected iSMPoolCommand(iSMCLISshConnection conn, string poolName)
            : base(conn)
        {
            PoolName = poolName;
        }
    }
}
