namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>TBL_DiskPartitionRelation: the relations of the datastores (disk partitions) to their machines.</summary>
    public class DiskPartitionRelation : TableDaoBase<Model.DiskPartitionRelation>
    {
    }
}
