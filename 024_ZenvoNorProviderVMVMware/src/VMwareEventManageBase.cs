using System;
using ZenvoNor.Core;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The provider's side of the resource events its event monitors raise.
    /// </summary>
    internal abstract class VMwareEventManageBase
    {
        /// <summary>The name the core knows the provider's events by (the module's name).</summary>
        internal const string ProviderId = "VMwareProvider";

        /// <summary>A resource event of the provider, raised now, with its details still to fill in.</summary>
        internal ResourceEvent CreateResourceEventBase()
        {
            return new ResourceEvent
            {
                ProviderId = ProviderId,
                Detail = new ResourceEventDetail { Time = DateTime.Now },
            };
        }
    }
}
