using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quadetix.LayoutUtilities.Common;
using Xunit;

namespace Tests
{
    public class ManagerTests
    {
        [Fact]
        public void Start_OpensOnTheInitialFolderWithTheSavedLayout()
        {
            var saved = new ManagerSettings { WindowBounds = new Rectangle(20, 30, 820, 560), SplitterDistance1 = 150, ToolbarVisible = false };
            using (var w = new ManagerWindow(manager: saved))
            {
                ManagerWindow.Ui(() =>
                {
                    Assert.Equal(saved.WindowBounds, w.Form.Bounds);
                    Assert.Equal(150, w.Get<SplitContainer>("splitContainerVert1").SplitterDistance);
                    Assert.False(w.Get<ToolStrip>("toolStrip1").Visible);
                    Assert.True(w.Get<StatusStrip>("statusStrip1").Visible);
                    Assert.Equal(w.Root, w.Get<GrapeSystems.Library.Controls.ExplorerTreeView>("treeViewExplorer").ChangeRealPath());
                    Assert.Equal("Recent Files", w.Get<TreeView>("treeViewRecentFiles").Nodes[0].Text);
                    Assert.Equal("Bookmarks", w.Get<TreeView>("treeViewBookmark").Nodes[0].Text);
                });
                Assert.Equal(new[] { "sub", "a.clf", "b.cla" }, w.Names());
            }
        }

        private static GrapeSystems.Library.Controls.ExplorerTreeView Tree(ManagerWindow w)
        {
            return w.Get<GrapeSystems.Library.Controls.ExplorerTreeView>("treeViewExplorer");
        }

        private static string Status(ManagerWindow w)
        {
            string text = null;
            ManagerWindow.Ui(() => text = w.Get<ToolStripStatusLabel>("toolStripStatusLabel1").Text);
            return text;
        }

        [Fact]
        public void Browse_ListsFoldersThenLayoutsAndNavigates()
        {
            using (var w = new ManagerWindow())
            {
                ManagerWindow.Ui(() =>
                {
                    ListViewItem a = w.List.Items[1];
                    Assert.Equal(File.GetLastWriteTime(Path.Combine(w.Root, "a.clf")).ToString("yyyy/MM/dd HH:mm"), a.SubItems[1].Text);
                    Assert.Equal((new FileInfo(Path.Combine(w.Root, "a.clf")).Length + 1023) / 1024 + " KB", a.SubItems[2].Text);
                });
                Assert.Equal(w.Root, Status(w));

                w.Select("sub");
                w.Call(w.List, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(Path.Combine(w.Root, "sub"), Status(w));
                Assert.Empty(w.Names());
                w.ClickTool("toolNavBack");
                Assert.Equal(w.Root, Status(w));
                w.ClickTool("toolNavForward");
                Assert.Equal(Path.Combine(w.Root, "sub"), Status(w));
                w.ClickTool("toolGoToParent");
                Assert.Equal(w.Root, Tree(w).ChangeRealPath());

                w.Call(w.List, "OnColumnClick", new ColumnClickEventArgs(0));
                w.Call(w.List, "OnColumnClick", new ColumnClickEventArgs(0));
                Assert.Equal(new[] { "sub", "b.cla", "a.clf" }, w.Names());
            }
        }

        [Fact]
        public void Details_ShowsPagesAndPropertiesAndMarksTheClickedPage()
        {
            using (var w = new ManagerWindow(labelPrinter: true))
            {
                w.Select("a.clf");
                var pages = w.Get<System.Collections.Generic.List<PictureBox>>("pictureBox_thumbnales");
                ManagerWindow.Ui(() =>
                {
                    Assert.Equal("QUADETIX_Label", w.Get<Label>("label_PrinterName").Text);
                    Assert.Equal("QUADETIX Label", w.Get<Label>("label_DriverName").Text);
                    Assert.Equal("4.00x3.00\"", w.Get<Label>("label_PaperName").Text);
                    Assert.Equal("Example shipping label", w.Get<Label>("label_Description").Text);
                    Assert.Equal(2, pages.Count);
                    Assert.True(pages[0].Image.Width > pages[0].Image.Height);
                    Assert.True(pages[1].Image.Width < pages[1].Image.Height);
                    Assert.Equal(BorderStyle.Fixed3D, pages[0].BorderStyle);
                });
                w.Call(pages[1], "OnClick", EventArgs.Empty);
                ManagerWindow.Ui(() => Assert.Equal(new[] { BorderStyle.None, BorderStyle.Fixed3D }, pages.Select(p => p.BorderStyle).ToArray()));
            }
        }

        [Fact]
        public void NewAndOpen_StartTheEditorBesideTheProgram()
        {
            string log = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Editor.log");
            File.Delete(log);
            using (var w = new ManagerWindow())
            {
                w.Click("menuFileNew");
                w.Select("a.clf");
                w.Enter("sortListView1");
                w.Click("menuFileOpen");
                for (int i = 0; i < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length < 2); i++) w.Pump(200);
                Assert.Equal(new[] { "", "\"" + Path.Combine(w.Root, "a.clf") + "\"" }, File.ReadAllLines(log));
            }
        }

        [Fact]
        public void NewFolder_IsNumberedAndPutInEdit()
        {
            using (var w = new ManagerWindow())
            {
                w.Enter("treeViewExplorer");
                w.Click("menuFileNewFolder");
                w.Click("menuFileNewFolder");
                Assert.True(Directory.Exists(Path.Combine(w.Root, "New Folder")));
                Assert.True(Directory.Exists(Path.Combine(w.Root, "New Folder (2)")));
                ManagerWindow.Ui(() => Assert.Equal("New Folder (2)", w.List.SelectedItems[0].Text));
            }
        }

        [Fact]
        public void Rename_InTheListChecksTheNameAndInTheTreeRenamesTheFolder()
        {
            using (var w = new ManagerWindow())
            {
                w.Answer(DialogResult.No);
                foreach (string refused in new[] { "x/y.clf", "abc" })
                {
                    var e = new LabelEditEventArgs(1, refused);
                    w.Call(w.List, "OnAfterLabelEdit", e);
                    Assert.True(e.CancelEdit);
                }
                Assert.Equal(new[] { "MessageBoxForm: Rename", "MessageBoxForm: Rename" }, w.Dialogs.Select(d => d.Split('\n')[0]));
                Assert.True(File.Exists(Path.Combine(w.Root, "a.clf")));
                w.Call(w.List, "OnAfterLabelEdit", new LabelEditEventArgs(1, "c.clf"));
                Assert.True(File.Exists(Path.Combine(w.Root, "c.clf")));
                Assert.Equal(2, w.Dialogs.Count);

                TreeNode node = null;
                ManagerWindow.Ui(() => node = Tree(w).NodeFromName(Tree(w).SelectedNode, "sub"));
                w.Call(Tree(w), "OnAfterLabelEdit", new NodeLabelEditEventArgs(node, "renamed"));
                Assert.True(Directory.Exists(Path.Combine(w.Root, "renamed")));
                Assert.False(Directory.Exists(Path.Combine(w.Root, "sub")));
            }
        }
    }
}
