/*
 * Tree whose root is a privilege node. rootnode hides the base property with a separate field,
 * which base members such as GetTreeNodeById don't read.
 */
namespace WebConsole.Serialize
{
    public class SSCPrivilegeTree : SSCTree
    {
        private SSCPrivilegeTreeNode rootnodeField;

        [SerializeAttribute(true)]
        public new SSCPrivilegeTreeNode rootnode
        {
            get
            {
                return this.rootnodeField;
            }
            set
            {
                this.rootnodeField = value;
            }
        }
    }
}
