/*
 * Keeps a list of tree nodes to hide and reports whether a node is hidden, comparing through
 * ArrayList.Contains, which uses Equals. Any object that is not an SSCTreeNode is treated as null,
 * so once such an object is hidden, every other non-node object is reported as filtered too.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using WebConsole.Plugins;
using WebConsole.Serialize;

namespace WebConsole.Perspective.Common
{
    public class SSCTreeNodeFilter : ITreeNodeFilter
    {
        #region Fields
        private IList invisableList = new ArrayList();
        #endregion

        #region ITreeNodeFilter Members

        public virtual void SetTreeNodeInvisable(object obj)
        {
            SSCTreeNode node = (obj is SSCTreeNode)?(SSCTreeNode)obj:null;
            if (!invisableList.Contains(node))
            {
                invisableList.Add(node);
            }
        }

        public virtual bool IsFiltered(object obj)
        {
            SSCTreeNode node = (obj is SSCTreeNode) ? (SSCTreeNode)obj : null;
            if (invisableList.Contains(node))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
