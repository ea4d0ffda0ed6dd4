using System;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;

namespace ZenvoNor.WebConnector.Logics
{
    public partial class MonitoringLogic
    {
        /// <summary>
        /// The monitoring profile the management server holds for the group.
        /// </summary>
        public MonitoringProfile GetMonitoringProfileByGroupId(Guid groupId)
        {
            return this.Client.GetMonitoringProfile(ElementType.ServerGroup, groupId);
        }

        internal MonitoringProfile GetMonitoringProfile(Transaction session, ServerGroup group)
        {
            return this.GetMonitoringProfileByGroupId(group.Identifier);
        }

        /// <summary>
        /// The management server's reference profiles, which a group's profile is copied from.
        /// </summary>
        internal MonitoringProfile[] EnumerateReferenceMonitoringProfile()
        {
            return this.Client.EnumerateReferenceMonitoringProfile();
        }
    }
}
