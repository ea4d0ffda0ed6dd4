/*
 * Tree node for one privilege plus a flag for whether it is selected, built either from a
 * privilege and flag pair or from a bare Guid id.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace WebConsole.Serialize
{

    public class SSCPrivilegeTreeNode : SSCTreeNode
    {
        private bool selectedField;

        [SerializeAttribute(true)]
        public bool selected
        {
            get
            {
                return this.selectedField;
            }
            set
            {
                this.selectedField = value;
            }
        }

        public SSCPrivilegeTreeNode(KeyValuePair<Privilege, bool> privilegePair)
        {
            Privilege privilege = privilegePair.Key;

            id = privilege.Identifier.ToString();
            // parentId uses the compact N format of a Guid. When there is no parent, Guid.Empty is
            // formatted the same way, so every node built here has a parentId.
            if (privilege != null && privilege.ParentId != null)
            {
                parentId = privilege.ParentId.ToString("N");
            }
            else
            {
                Guid guid = Guid.Empty;
                parentId = guid.ToString("N");
            }
            selected = privilegePair.Value;
        }

        /// <summary>
        /// Builds a node known only by its id, in N format; parentId and selected keep their
        /// defaults.
        /// </summary>
        public SSCPrivilegeTreeNode(Guid id)
        {
            this.id = id.ToString("N");
        }
    }
}
