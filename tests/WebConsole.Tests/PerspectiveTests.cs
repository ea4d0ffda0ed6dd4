/*
 * Unit tests, with no site, of the status changes of a tree perspective and its views, and of the
 * monitor tree and its node filter. A perspective passes Init, Show and Destroy on to the views in
 * its Views dictionary, and Show does nothing before Init. A view changes status only from the
 * allowed states. The monitor tree test builds the tree through a view's Init and again directly
 * from a filtered provider.
 */
using System;
using WebConsole.Perspective.Common;
using WebConsole.Plugins;
using WebConsole.Serialize;
using Xunit;

namespace WebConsole.Tests
{
    /// <summary>The life cycle of perspectives and their views, which perspective changes rest on.</summary>
    public class PerspectiveTests
    {
        [Fact]
        public void Perspective_ShowsItsViewsOnlyAfterInit_AndCanBeRebuiltAfterDestroy()
        {
            DefaultTreePerspective perspective = new DefaultTreePerspective { Name = "Virtual" };
            DefaultView center = new DefaultView();
            // The view is registered under the key CENTER, so the perspective's calls reach it.
            perspective.Views.Add("CENTER", center);

            // Before Init, Show leaves the perspective New and its view NotInit.
            perspective.Show();
            Assert.Equal(PerspectiveStatus.New, perspective.Status);
            Assert.Equal(PerspectiveStatus.NotInit, center.Status);

            // After Init, Show reaches the view and puts it in the Show status.
            perspective.Init();
            perspective.Show();
            Assert.Equal(PerspectiveStatus.Show, center.Status);

            // A value stored in the view under TreeModel must be cleared by Destroy.
            center["TreeModel"] = "tree";
            perspective.Destroy();
            Assert.Equal(PerspectiveStatus.Destroy, center.Status);
            Assert.Null(center["TreeModel"]);

            // Init after Destroy brings both the perspective and its view back to Init, so a
            // perspective can be rebuilt.
            perspective.Init();
            Assert.Equal(PerspectiveStatus.Init, perspective.Status);
            Assert.Equal(PerspectiveStatus.Init, center.Status);
        }

        [Fact]
        public void View_HidesOnlyWhenShown()
        {
            DefaultView view = new DefaultView();
            // Hide on a view that was never initialised leaves it UnInitialize; after Init it
            // stays Init; only after Show does Hide take effect.
            view.Hide();
            Assert.Equal(PerspectiveStatus.UnInitialize, view.Status);
            view.Init();
            view.Hide();
            Assert.Equal(PerspectiveStatus.Init, view.Status);
            view.Show();
            view.Hide();
            Assert.Equal(PerspectiveStatus.Hide, view.Status);
        }
    
        [Fact]
        public void MonitorTree_ListsItsNodesInOrder_AndItsFilterHidesNodes()
        {
            DefaultTreeView view = new DefaultTreeView { TreeNodeProvider = new MonitorTreeNodeProvider() };
            // Init has the view ask its provider for the tree and store it under TreeModel.
            view.Init();
            SSCTree tree = (SSCTree)view[DefaultTreeView.TreeModel];
            Assert.Equal(MonitorTreeNodeProvider.RootNode_Id.ToString("N"), tree.rootnode.id);
            // The root has six children, with the job node in third place, index 2.
            Assert.Equal(6, tree.rootnode.children.Count);
            Assert.Equal(MonitorTreeNodeProvider.JobNode_Id.ToString("N"), ((SSCTreeNode)tree.rootnode.children[2]).id);

            // The filter hides a node equal to the one it was given (same id and text).
            SSCTreeNodeFilter filter = new SSCTreeNodeFilter();
            filter.SetTreeNodeInvisable(new SSCTreeNode { id = MonitorTreeNodeProvider.JobNode_Id.ToString("N"), text = Resources.Messages.TreeNode_Monitor_JobHistory });
            SSCTree filtered = new MonitorTreeNodeProvider { TreeNodeFilter = filter }.CreateTree();
            // With the job node hidden the root has five children and the job node cannot be found
            // by id, while the SSC manager node is still there.
            Assert.Equal(5, filtered.rootnode.children.Count);
            Assert.Null(filtered.GetTreeNodeById(MonitorTreeNodeProvider.JobNode_Id.ToString("N")));
            Assert.NotNull(filtered.GetTreeNodeById(MonitorTreeNodeProvider.SSCManagerNode_Id.ToString("N")));
        }
    }
}
