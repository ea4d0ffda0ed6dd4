/*
 * Callback object that management servers call through .NET Remoting. Deriving from
 * MarshalByRefObject makes the calls run in this client process. Most methods pass the sending
 * server's name and arguments to the client in ClientRegistry.Client, which must be set before the
 * first notification arrives. NotifyServiceConfigChange instead finds the server's manager itself
 * and pulls the new service configuration from it.
 */
using System;

namespace MireZa.Performance
{
    /// --------------------------------------------------
    /// <summary>
    /// 送信通知受信時の処理を行うクラスです。
    /// </summary>
    /// --------------------------------------------------
    public class ReceiveNotice : MarshalByRefObject
    {
        public void NotifyServiceStatusChange(string fromserver)
        {
			ClientRegistry.Client.ReceiveServiceStatusChange(fromserver);
        }

		public void NotifyPerformanceInformationSettingChange(string fromserver)
        {
			ClientRegistry.Client.ReceivePerformanceSettingChange(fromserver);
        }

        public void NotifyPerformanceCollectSettingChange(string fromserver)
        {
			ClientRegistry.Client.ReceivePerformanceCollectSettingChange(fromserver);
        }

		public void NotifyPvmInformationGet(string fromserver,PvmInformation pvminf)
		{
			ClientRegistry.Client.ReceivePvmInformationGet(fromserver,pvminf);
		}

        public void NotifyServiceConfigChange(string fromserver)
        {
            ManagementServerManager manager;

            // A notification from a server the client does not know is ignored.
            if ((manager = ClientRegistry.Client.Find(fromserver)) == null)
            {
                return;
            }

            try
            {
				// Reads the configuration back through the same server's remote service before
				// applying it.
				manager.RSServiceConfigurationChange(manager.RemoteService.ServiceConfiguration);
            }
            catch (Exception e)
            {
                // The error is reported locally and rethrown, so the exception also returns to the
                // server that sent the notification.
                manager.ErrorConnect(e, true);
                throw;
            }
        }

		public void NotifyThresholdSettingChange(string fromserver)
		{
			ClientRegistry.Client.ReceiveThresholdSettingChange(fromserver);
		}

		public void NotifyResourcesChange(string fromserver)
		{
			ClientRegistry.Client.ReceiveResourcesChange(fromserver);
		}

		public void NotifyRootChange(string fromserver)
        {
			ClientRegistry.Client.ReceiveRootChange(fromserver);
        }

		public void NotifyServerGroupRemove(string fromserver,int id)
		{
			ClientRegistry.Client.ReceiveServerGroupRemove(fromserver,id);
		}

		public void NotifyRemovedServersChange(string fromserver, int id)
		{
			ClientRegistry.Client.ReceiveRemovedServersChange(fromserver, id);
		}

		public void NotifyServerGroupChange(string fromserver, int id)
        {
			ClientRegistry.Client.ReceiveServerGroupChange(fromserver, id);
        }

		public void NotifyServerMove(string fromserver,int id1,int id2)
        {
			ClientRegistry.Client.ReceiveServerMove(fromserver, id1, id2);
        }

		public void NotifyServerThresholdStatusChange(string fromserver,int targetNodeID,RmTargetNodeLevel targetNodeLevel)
		{
			ClientRegistry.Client.ReceiveThresholdStatusChange(fromserver, targetNodeID, targetNodeLevel);
		}

		public void NotifyEventOccur(string fromserver,EventMessage eArgs)
		{
			ClientRegistry.Client.ReceiveEventOccur(fromserver, eArgs);
		}

		public void NotifyLogonChecked(string fromserver,string uri)
		{
			ClientRegistry.Client.ReceiveLogonChecked(fromserver,uri);
		}

		public void NotifyReadyGettingData(string fromserver)
		{}
    }
}
