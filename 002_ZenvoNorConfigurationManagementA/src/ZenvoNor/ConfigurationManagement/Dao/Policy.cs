using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>
    /// TBL_Policy: the policies; TBL_PolicyRelation (PolicyId, TargetId) names the managers, groups
    /// and custom objects that a policy is set on.
    /// </summary>
    public class Policy : TableDaoBase<Model.Policy>
    {
        /// <summary>The policies set on the target (a manager, group or custom object).</summary>
        public IEnumerable<Model.Policy> EnumerateAssigned(Guid targetId)
        {
            return Query("Identifier IN (SELECT PolicyId FROM TBL_PolicyRelation WHERE TargetId = @p0)", targetId);
        }

        /// <summary>The policy of the name, or null.</summary>
        public Model.Policy Read(string name)
        {
            return Query("Name = @p0", name).FirstOrDefault();
        }

        /// <summary>Sets the policy on the target.</summary>
        public void Assign(Model.Policy policy, Guid targetId)
        {
            Relate("Policy", policy.Identifier, targetId, null);
        }
    }

    /// <summary>TBL_PolicySetting: the events of a policy (its PolicyId), each with the actions it orders.</summary>
    public class PolicySetting : TableDaoBase<Model.PolicySetting> { }

    /// <summary>
    /// TBL_PolicyAction: the actions of the policy settings, related in TBL_PolicySettingRelation;
    /// an action that no setting names is a template.
    /// </summary>
    public class PolicyAction : TableDaoBase<Model.PolicyAction>
    {
        public IEnumerable<Model.PolicyAction> EnumerateTemplate()
        {
            return Query("Identifier NOT IN (SELECT TargetId FROM TBL_PolicySettingRelation)");
        }
    }

    /// <summary>TBL_PolicyParameters: the parameters of a policy action, related in TBL_PolicyActionRelation.</summary>
    public class PolicyParameters : TableDaoBase<Model.PolicyParameters> { }

    /// <summary>
    /// TBL_CustomObject: the devices that are managed as custom objects; TBL_CustomObjectRelation
    /// (ObjectId, TargetId, TargetType) relates an object to a resource, or a resource to an object.
    /// </summary>
    public class CustomObject : TableDaoBase<Model.CustomObject>
    {
        /// <summary>Deletes the object with the relations that name it either way.</summary>
        public override int Delete(Guid id)
        {
            Write(() => Command("DELETE FROM TBL_CustomObjectRelation WHERE ObjectId = @p0 OR TargetId = @p0", id).ExecuteNonQuery());
            return base.Delete(id);
        }
    }
}
