using ZenvoNor.WebConnector.Base;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    internal partial class Collect
    {
        // The collects by group, virtual manager, datacenter, VM server and deployment manager
        // are called by ExecuteJob and written nowhere in the first commit: answered 501.
        internal string CollectGroup() { throw NotRebuilt.Job(this); }

        internal string CollectVirtualManager() { throw NotRebuilt.Job(this); }

        internal string CollectDatacenter() { throw NotRebuilt.Job(this); }

        internal string CollectVMServer() { throw NotRebuilt.Job(this); }

        internal string CollectDeploymentManager() { throw NotRebuilt.Job(this); }
    }
}
