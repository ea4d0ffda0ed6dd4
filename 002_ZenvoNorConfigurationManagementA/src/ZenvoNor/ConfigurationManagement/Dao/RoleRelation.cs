using System;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>
    /// TBL_RoleRelation: the roles a user account, or a user group under its identifier, holds at a
    /// resource (TargetResourceId; none for the whole system). A relation's ElementId is its role,
    /// not a row of its own, so it keeps no extended parameters.
    /// </summary>
    public class RoleRelation : TableDaoBase<Model.RoleRelation>
    {
        public RoleRelation()
        {
            ExtendedParameterFlag = false;
        }

        /// <summary>Takes every role of the holder (user account or user group) away.</summary>
        public int Release(Guid holderId)
        {
            return Write(() => Command("DELETE FROM TBL_RoleRelation WHERE UserAccountId = @p0", holderId).ExecuteNonQuery());
        }
    }
}
