using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Bundles a Policy with two ServerGroup references, the running group and the group reached
    /// through the policy. They are three serializable data members with no logic, and each is null
    /// until assigned.
    /// </summary>
    [DataContract]
    public class PolicyGroups
    {
        #region プロパティ

        /// 
        /// 実行中グループ情報
        /// 
        [DataMember]
        public ServerGroup RunningGroup
        {
            get;
            set;
        }

        /// 
        /// ポリシー経由グループ情報
        /// 
        [DataMember]
        public ServerGroup PolicyGroup
        {
            get;
            set;
        }

        /// 
        /// ポリシー情報
        /// 
        [DataMember]
        public Policy Policy
        {
            get;
            set;
        }
        #endregion
    }
}
