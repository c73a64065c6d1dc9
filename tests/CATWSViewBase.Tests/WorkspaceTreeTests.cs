/*
 * Checks the tree a workspace builds from its folders. The workspace node holds a single Source
 * Code node, whose children are the folders that have an IdentityCard, each listing its own
 * sub-folders.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATWSViewBase.Model;
using Xunit;

namespace CATWSViewBase.Tests
{
    public class WorkspaceTreeTests : TempFolder
    {
        [Fact]
        public void WorkspaceTreeShowsFrameworksModulesAndData()
        {
            MakeFramework("FwA", "A.m", "B.mweb", "CNext");
            MakeFramework("FwB");
            // Plain has no IdentityCard, so it is not expected among the frameworks.
            Directory.CreateDirectory(Path.Combine(Root, "Plain"));

            var ws = new CatWorkSpace(Root, "ws");
            Assert.True(ws.GetTreeNode(2, out CatwsViewTreeNode node));

            Assert.Equal("ws", node.Text);
            TreeNode source = Assert.Single(node.Nodes.Cast<TreeNode>());
            Assert.Equal("Source Code", source.Text);
            Assert.Equal(new[] { "FwA", "FwB" }, source.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(n => n));
            TreeNode fwA = source.Nodes.Cast<TreeNode>().Single(n => n.Text == "FwA");
            Assert.Equal(new[] { "A.m", "B.mweb", "CNext" }, fwA.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(n => n));
            // CNext, which has no module suffix, is expected to get image index 3 and a CatData
            // object.
            Assert.Equal(3, fwA.Nodes.Cast<TreeNode>().Single(n => n.Text == "CNext").ImageIndex);
            Assert.IsType<CatData>(((CatwsViewTreeNode)fwA.Nodes.Cast<TreeNode>().Single(n => n.Text == "CNext")).AssocObject);
        }
    }
}
