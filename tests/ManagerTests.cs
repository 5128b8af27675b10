/*
 * Tests that drive the Manager's main form through ManagerWindow. Each test gets a fresh temporary
 * folder and window, acts by clicking menu items or calling protected handlers by reflection, and
 * then checks the list, tree, status label, files on disk and the captions of closed dialogs.
 * Every read of a control goes through ManagerWindow.Ui, because the controls belong to the shared
 * UI thread. The print tests fetch the spooled job from Exporter and reduce each ZPL graphic to
 * its size and data, so that pages can be compared.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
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
            // Passing these settings makes the ManagerWindow constructor save them before the form
            // opens, so the form must restore this bounds rectangle, splitter position and hidden
            // toolbar.
            var saved = new ManagerSettings { WindowBounds = new Rectangle(20, 30, 820, 560), SplitterDistance1 = 150, ToolbarVisible = false };
            using (var w = new ManagerWindow(manager: saved))
            {
                ManagerWindow.Ui(() =>
                {
                    Assert.Equal(saved.WindowBounds, w.Form.Bounds);
                    Assert.Equal(150, w.Get<SplitContainer>("splitContainerVert1").SplitterDistance);
                    Assert.False(w.Get<ToolStrip>("toolStrip1").Visible);
                    Assert.True(w.Get<StatusStrip>("statusStrip1").Visible);
                    // The tree starts on Root because the constructor writes Root as the editor's
                    // InitialDirectory.
                    Assert.Equal(w.Root, w.Get<GrapeSystems.Library.Controls.ExplorerTreeView>("treeViewExplorer").ChangeRealPath());
                    Assert.Equal("Recent Files", w.Get<TreeView>("treeViewRecentFiles").Nodes[0].Text);
                    Assert.Equal("Bookmarks", w.Get<TreeView>("treeViewBookmark").Nodes[0].Text);
                });
                // The list puts the folder first and holds only the two layout files, so notes.txt
                // never appears.
                Assert.Equal(new[] { "sub", "a.clf", "b.cla" }, w.Names());
            }
        }

        private static GrapeSystems.Library.Controls.ExplorerTreeView Tree(ManagerWindow w)
        {
            return w.Get<GrapeSystems.Library.Controls.ExplorerTreeView>("treeViewExplorer");
        }

        /// <summary>
        /// The test uses the status label's text as the path of the folder currently shown.
        /// </summary>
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
                    // Index 1 is a.clf, because index 0 is the folder sub.
                    ListViewItem a = w.List.Items[1];
                    Assert.Equal(File.GetLastWriteTime(Path.Combine(w.Root, "a.clf")).ToString("yyyy/MM/dd HH:mm"), a.SubItems[1].Text);
                    // Sizes round up to whole kilobytes: for example a 1500-byte file gives (1500
                    // + 1023) / 1024 = 2, shown as "2 KB".
                    Assert.Equal((new FileInfo(Path.Combine(w.Root, "a.clf")).Length + 1023) / 1024 + " KB", a.SubItems[2].Text);
                });
                Assert.Equal(w.Root, Status(w));

                w.Select("sub");
                // Double-clicking the selected folder opens it, and the status label then shows
                // its path.
                w.Call(w.List, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(Path.Combine(w.Root, "sub"), Status(w));
                Assert.Empty(w.Names());
                w.ClickTool("toolNavBack");
                Assert.Equal(w.Root, Status(w));
                w.ClickTool("toolNavForward");
                Assert.Equal(Path.Combine(w.Root, "sub"), Status(w));
                w.ClickTool("toolGoToParent");
                // Going to the parent is checked through the tree's path rather than the status
                // label.
                Assert.Equal(w.Root, Tree(w).ChangeRealPath());

                // After two clicks on the name column, the files are in descending order and the
                // folder is still first.
                w.Call(w.List, "OnColumnClick", new ColumnClickEventArgs(0));
                w.Call(w.List, "OnColumnClick", new ColumnClickEventArgs(0));
                Assert.Equal(new[] { "sub", "b.cla", "a.clf" }, w.Names());
                // After Back and Forward, Back from the next folder opened returns to the one Forward reached.
                Directory.CreateDirectory(Path.Combine(w.Root, "sub", "inner"));
                // The first step of this sequence opens sub again, so inner is created there
                // before the list is shown.
                w.Select("sub");
                w.Call(w.List, "OnDoubleClick", EventArgs.Empty);
                w.ClickTool("toolNavBack");
                w.ClickTool("toolNavForward");
                w.Select("inner");
                w.Call(w.List, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(Path.Combine(w.Root, "sub", "inner"), Status(w));
                w.ClickTool("toolNavBack");
                Assert.Equal(Path.Combine(w.Root, "sub"), Status(w));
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
            // The test expects the editor run beside the test executable to write its arguments to
            // this log, one line per start. Deleting the log first keeps an old log from ending
            // the wait too early.
            string log = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Editor.log");
            File.Delete(log);
            using (var w = new ManagerWindow())
            {
                w.Click("menuFileNew");
                w.Select("a.clf");
                // Entering the list before Open runs the list's Enter handler, as a click on it
                // would.
                w.Enter("sortListView1");
                w.Click("menuFileOpen");
                // Waits at most 50 × 200 ms = 10 s for both editor starts to write their lines.
                for (int i = 0; i < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length < 2); i++) w.Pump(200);
                // New passes no file, so the first line is empty; Open passes the selected
                // layout's full path in quotes.
                Assert.Equal(new[] { "", "\"" + Path.Combine(w.Root, "a.clf") + "\"" }, File.ReadAllLines(log));
            }
        }

        [Fact]
        public void NewFolder_IsNumberedAndPutInEdit()
        {
            using (var w = new ManagerWindow())
            {
                w.Enter("treeViewExplorer");
                // CreateFolder selects the new folder only when the watcher's event reaches the list
                // within its DoEvents; a pause posted ahead of each click lets the watcher's thread
                // post that event first, even on a busy machine.
                for (int i = 0; i < 2; i++)
                {
                    ManagerWindow.Ui(() => w.Form.BeginInvoke(new Action(() => System.Threading.Thread.Sleep(300))));
                    w.Click("menuFileNewFolder");
                }
                // A second new folder in the same place gets " (2)" added to the name.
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
                // From here on, dialogs are closed with No, and each caption is recorded in
                // Dialogs.
                w.Answer(DialogResult.No);
                foreach (string refused in new[] { "x/y.clf", "abc" })
                {
                    // Item 1 is a.clf; a name with a path separator and a name without a layout
                    // extension must both be refused.
                    var e = new LabelEditEventArgs(1, refused);
                    w.Call(w.List, "OnAfterLabelEdit", e);
                    Assert.True(e.CancelEdit);
                }
                // Each refused name shows exactly one message box whose caption starts with
                // Rename.
                Assert.Equal(new[] { "MessageBoxForm: Rename", "MessageBoxForm: Rename" }, w.Dialogs.Select(d => d.Split('\n')[0]));
                Assert.True(File.Exists(Path.Combine(w.Root, "a.clf")));
                w.Call(w.List, "OnAfterLabelEdit", new LabelEditEventArgs(1, "c.clf"));
                Assert.True(File.Exists(Path.Combine(w.Root, "c.clf")));
                // A valid rename shows no dialog, so the count stays at two.
                Assert.Equal(2, w.Dialogs.Count);

                TreeNode node = null;
                // NodeFromName looks up the child named sub under the selected root node of the
                // tree.
                ManagerWindow.Ui(() => node = Tree(w).NodeFromName(Tree(w).SelectedNode, "sub"));
                w.Call(Tree(w), "OnAfterLabelEdit", new NodeLabelEditEventArgs(node, "renamed"));
                Assert.True(Directory.Exists(Path.Combine(w.Root, "renamed")));
                Assert.False(Directory.Exists(Path.Combine(w.Root, "sub")));
            }
        }

        private static string[] Files(string folder)
        {
            // Ordinal sorting gives the same order on every platform, so the array comparisons are
            // stable.
            return Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        private static void Open(ManagerWindow w, string name)
        {
            w.Select(name);
            w.Call(w.List, "OnDoubleClick", EventArgs.Empty);
        }

        [Fact]
        public void FileOperations_CutCopyPasteDeleteAndCopyToFolder()
        {
            using (var w = new ManagerWindow())
            {
                string sub = Path.Combine(w.Root, "sub");
                w.Select("b.cla");
                w.Enter("sortListView1");
                // The copy that follows replaces the pending cut. The paste then brings only a.clf
                // into sub and leaves the original a.clf in Root.
                w.Click("menuEditCut");
                w.Select("a.clf");
                w.Click("menuEditCopy");
                Open(w, "sub");
                w.Enter("sortListView1");
                w.Click("menuEditPaste");
                Assert.Equal(new[] { "a.clf" }, Files(sub));
                Assert.Contains("a.clf", Files(w.Root));

                w.ClickTool("toolGoToParent");
                w.Select("b.cla");
                w.Enter("sortListView1");
                w.Click("menuEditCut");
                Open(w, "sub");
                w.Enter("sortListView1");
                // This time the last operation is a cut, so the paste moves b.cla, which leaves
                // sub and is gone from Root.
                w.Click("menuEditPaste");
                Assert.Equal(new[] { "a.clf", "b.cla" }, Files(sub));
                Assert.DoesNotContain("b.cla", Files(w.Root));

                w.Select("b.cla");
                w.Enter("sortListView1");
                // Delete moves the file to the user's trash. The check below looks for a
                // .trashinfo entry in the freedesktop trash folder whose Path line names the
                // deleted file.
                w.Click("menuFileDelete");
                Assert.Equal(new[] { "a.clf" }, Files(sub));
                string trash = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Trash", "info");
                Assert.Contains(Directory.GetFiles(trash, "*.trashinfo"), f => File.ReadAllText(f).Contains("Path=" + Path.Combine(sub, "b.cla")));

                w.Select("a.clf");
                w.Enter("sortListView1");
                // The folder browser is closed with the default OK. Because the name a.clf is
                // taken in sub, the copy is named "a - Copy.clf".
                w.Click("menuEditCopyToFolder");
                Assert.EndsWith("Browse For Folder", w.Dialogs.Single());
                Assert.Equal(new[] { "a - Copy.clf", "a.clf" }, Files(sub));
                // The 1.5 s wait gives the folder watcher time to add the new copy to the list.
                w.Pump(1500);
                Assert.Equal(new[] { "a - Copy.clf", "a.clf" }, w.Names().OrderBy(n => n, StringComparer.Ordinal));
            }
        }

        [Fact]
        public void DragAndDrop_ListItemsOntoATreeFolderMoveThem()
        {
            using (var w = new ManagerWindow())
            {
                var items = new System.Collections.Generic.List<ListViewItem>();
                Point target = Point.Empty;
                ManagerWindow.Ui(() =>
                {
                    items.Add(w.List.Items.Cast<ListViewItem>().Single(i => i.Text == "a.clf"));
                    TreeNode sub = Tree(w).NodeFromName(Tree(w).SelectedNode, "sub");
                    // The root node is expanded so that the sub node has bounds on screen. The
                    // drop point is then 2 pixels inside it, in screen coordinates.
                    Tree(w).SelectedNode.Expand();
                    target = Tree(w).PointToScreen(new Point(sub.Bounds.X + 2, sub.Bounds.Y + 2));
                });
                // The dragged data is a list of ListViewItem, with all effects allowed and Move
                // chosen.
                w.Call(Tree(w), "OnDragDrop", new DragEventArgs(new DataObject(items), 0, target.X, target.Y, DragDropEffects.All, DragDropEffects.Move));
                Assert.Equal(new[] { "a.clf" }, Files(Path.Combine(w.Root, "sub")));
                // After the move, only sub and b.cla remain in the list of Root.
                Assert.Equal(new[] { "sub", "b.cla" }, w.Names());
            }
        }

        [Fact]
        public void DragAndDrop_TheListTakesClicksAfterItsOwnDragIsDroppedOnTheTree()
        {
            using (var w = new ManagerWindow())
            {
                Control rows = null;
                ListViewItem dragged = null;
                Point down = Point.Empty, target = Point.Empty;
                ManagerWindow.Ui(() =>
                {
                    // Row mouse events in this test go to the list's private inner control named
                    // item_control, read by reflection.
                    rows = (Control)typeof(ListView).GetField("item_control", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w.List);
                    dragged = w.List.Items.Cast<ListViewItem>().Single(i => i.Text == "b.cla");
                    Rectangle name = dragged.GetBounds(ItemBoundsPortion.Label);
                    // The press lands 4 pixels inside the label of b.cla, which is where a drag
                    // starts.
                    down = new Point(name.X + 4, name.Y + 4);
                    TreeNode sub = Tree(w).NodeFromName(Tree(w).SelectedNode, "sub");
                    Tree(w).SelectedNode.Expand();
                    target = Tree(w).PointToScreen(new Point(sub.Bounds.X + 2, sub.Bounds.Y + 2));
                });
                w.Call(rows, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, down.X, down.Y, 0));
                // The list's move starts its drag; inside it the items are dropped on the tree folder
                // and the drag ends, as a mouse-up there would end it.
                bool started = false;
                // The started flag makes the handler post the drop only once. BeginInvoke returns
                // a non-null result, so after the first move the || skips any further posts.
                w.List.MouseMove += (s, e) => started = started || w.Form.BeginInvoke((Action)(() =>
                {
                    var data = new DataObject(new System.Collections.Generic.List<ListViewItem> { dragged });
                    typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Tree(w), new object[] { new DragEventArgs(data, 0, target.X, target.Y, DragDropEffects.All, DragDropEffects.Move) });
                    // Clearing the tracking flag of the X11 backend's drag state ends its drag
                    // loop.
                    object dnd = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Dnd", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    dnd.GetType().GetField("tracking", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dnd, false);
                })) != null;
                w.Call(rows, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, down.X + 40, down.Y + 40, 0));
                Assert.Equal(new[] { "b.cla" }, Files(Path.Combine(w.Root, "sub")));
                Assert.Equal(new[] { "sub", "a.clf" }, w.Names());

                // the next press on a row, beside its name, goes to that row
                ListViewItem a = null;
                Point beside = Point.Empty;
                ManagerWindow.Ui(() =>
                {
                    a = w.List.Items[1];
                    // The point lies 10 pixels past the first column, on the row but beside the
                    // name, so the row has to take the press without a drag starting.
                    beside = new Point(a.Bounds.X + w.List.Columns[0].Width + 10, a.Bounds.Y + 4);
                });
                w.Call(rows, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, beside.X, beside.Y, 0));
                w.Call(rows, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, beside.X, beside.Y, 0));
                ManagerWindow.Ui(() => Assert.True(a.Focused));
            }
        }

        [Fact]
        public void Bookmarks_AddSelectRenameRemoveAndKeep()
        {
            using (var w = new ManagerWindow())
            {
                TreeView marks = w.Get<TreeView>("treeViewBookmark");
                // Both helpers read or set the children of the single Bookmarks root node on the
                // UI thread.
                Func<string[]> names = () => { string[] n = null; ManagerWindow.Ui(() => n = marks.Nodes[0].Nodes.Cast<TreeNode>().Select(t => t.Text).ToArray()); return n; };
                Action<string> select = name => ManagerWindow.Ui(() => marks.SelectedNode = marks.Nodes[0].Nodes.Cast<TreeNode>().Single(t => t.Text == name));
                string other = Path.Combine(w.Root, "other", "sub");
                Directory.CreateDirectory(other);
                foreach (string folder in new[] { Path.Combine(w.Root, "sub"), other })
                {
                    ManagerWindow.Ui(() => Tree(w).SelectNodeFromFolderPath(folder));
                    w.Enter("treeViewExplorer");
                    w.Click("menuBookmarkAdd");
                }
                // A second bookmark for a folder with the same name gets " (1)" added to its name.
                Assert.Equal(new[] { "sub", "sub (1)" }, names());

                ManagerWindow.Ui(() => Tree(w).SelectNodeFromFolderPath(w.Root));
                select("sub");
                w.Pump();
                // Selecting a bookmark moves the explorer tree to that folder.
                Assert.Equal(Path.Combine(w.Root, "sub"), Tree(w).ChangeRealPath());

                // Once the bookmarked folder is deleted, selecting it shows one message box and
                // changes its icon to image index 1.
                Directory.Delete(other);
                select("sub (1)");
                w.Pump();
                Assert.StartsWith("MessageBoxForm", w.Dialogs.Single());
                ManagerWindow.Ui(() => Assert.Equal(1, marks.Nodes[0].Nodes[1].ImageIndex));

                TreeNode first = null;
                ManagerWindow.Ui(() => first = marks.Nodes[0].Nodes[0]);
                // Renaming a bookmark through the label edit handler changes only its name; the
                // removal below then leaves just this renamed bookmark.
                w.Call(marks, "OnAfterLabelEdit", new NodeLabelEditEventArgs(first, "Mine"));
                select("sub (1)");
                w.Pump();
                w.Click("menuBookmarkRemove");
                Assert.Equal(new[] { "Mine" }, names());

                // Close and Open reuse the same settings files without running the constructor
                // again, so the bookmarks read back are the ones the form saved.
                w.Close();
                w.Open();
                marks = w.Get<TreeView>("treeViewBookmark");
                Assert.Equal(new[] { "Mine" }, names());
            }
        }

        [Fact]
        public void Bookmarks_StopAtTheMaximum()
        {
            var saved = new ManagerSettings();
            // Every slot up to the maximum is filled, all pointing at "/".
            for (int i = 0; i < ManagerSettings.BookmarkPathsMaximum; i++) saved.BookmarkPaths.Add("m" + i, "/");
            using (var w = new ManagerWindow(manager: saved))
            {
                w.Enter("treeViewExplorer");
                // A null target calls the form's own handler; at the maximum it adds nothing and
                // disables the Add menu item.
                w.Call(null, "OnBookmarkAdd");
                ManagerWindow.Ui(() => Assert.Equal(ManagerSettings.BookmarkPathsMaximum, w.Get<TreeView>("treeViewBookmark").Nodes[0].Nodes.Count));
                ManagerWindow.Ui(() => Assert.False(w.Get<ToolStripMenuItem>("menuBookmarkAdd").Enabled));
            }
        }

        [Fact]
        public void RecentFiles_ShowTheEditorsRecentFiles()
        {
            using (var w = new ManagerWindow())
            {
                w.Enter("treeViewRecentFiles");
                // Of the editor's two recent files, only a.clf is listed; gone.clf does not exist.
                // The null Tag checks that no folder is attached to the list in this view.
                Assert.Equal(new[] { "a.clf" }, w.Names());
                ManagerWindow.Ui(() => Assert.Null(w.List.Tag));
            }
        }

        [Fact]
        public void ViewAboutAndExit_TogglesAreKeptAcrossRestarts()
        {
            using (var w = new ManagerWindow())
            {
                w.Click("menuViewToolBar");
                w.Click("menuViewStatusBar");
                w.Click("menuHelpAbout");
                Assert.StartsWith("AboutBox", w.Dialogs.Single());
                // Exit disposes the form and writes the manager settings, so the JSON file holds
                // the toggled toolbar state.
                w.Click("menuFileExit");
                Assert.True(w.Form.IsDisposed);
                Assert.Contains("\"ToolbarVisible\": false", File.ReadAllText(UserSettings.ManagerFile));

                // Opening again without the constructor reads the saved file, so both strips stay
                // hidden and the menu check follows the toolbar.
                w.Open();
                ManagerWindow.Ui(() =>
                {
                    Assert.False(w.Get<ToolStrip>("toolStrip1").Visible);
                    Assert.False(w.Get<StatusStrip>("statusStrip1").Visible);
                    Assert.False(w.Get<ToolStripMenuItem>("menuViewToolBar").Checked);
                });
            }
        }

        /// <summary>
        /// The labels of a job that CUPS's label driver made: each is a graphic stored by ~DG and
        /// printed by ^XG; its size in dots, then its data.
        /// </summary>
        private static string[] Labels(byte[] job)
        {
            // The ZPL job is ASCII text, so it can be searched with regular expressions.
            string zpl = System.Text.Encoding.ASCII.GetString(job);
            // Group 1 is the total number of bytes and group 2 the bytes per row. For example,
            // 62118 and 102 give 102 × 8 = 816 dots wide and 62118 / 102 = 609 rows, shown as
            // "816x609 " followed by the data.
            var labels = System.Text.RegularExpressions.Regex.Matches(zpl, @"~DGR:CUPS.GRF,(\d+),(\d+),([^\^]*)")
                .Cast<System.Text.RegularExpressions.Match>()
                .Select(m => int.Parse(m.Groups[2].Value) * 8 + "x" + int.Parse(m.Groups[1].Value) / int.Parse(m.Groups[2].Value) + " " + m.Groups[3].Value).ToArray();
            // Each stored graphic must be printed by exactly one ^XG.
            Assert.Equal(labels.Length, System.Text.RegularExpressions.Regex.Matches(zpl, @"\^XG").Count);
            return labels;
        }

        /// <summary>
        /// Clicking a thumbnail marks that page. The list of jobs before printing lets WaitForJob
        /// return the job that the click adds.
        /// </summary>
        private static string[] PrintExample(bool labelPrinter, string item, int page)
        {
            using (var w = new ManagerWindow(labelPrinter: labelPrinter))
            {
                w.Select("a.clf");
                w.Call(w.Get<System.Collections.Generic.List<PictureBox>>("pictureBox_thumbnales")[page], "OnClick", EventArgs.Empty);
                string[] before = Exporter.Jobs();
                w.Click(item);
                return Labels(Exporter.WaitForJob(before));
            }
        }

        [Fact]
        public void Print_SendsOneLabelPerPageAndInLabelModeTheMarkedPage()
        {
            string[] all = PrintExample(false, "menuFilePrint", 1);
            Assert.Equal(2, all.Length);
            // Without label mode, both pages print at the same 816 × 609 dot size, and their data
            // differs.
            Assert.All(all, label => Assert.StartsWith("816x609 ", label));
            Assert.NotEqual(all[0], all[1]);
            // In label mode, only the marked page (index 1) prints, so its data differs from the
            // first page of the full job.
            string[] marked = PrintExample(true, "menuFilePrint", 1);
            Assert.StartsWith("816x609 ", marked.Single());
            Assert.NotEqual(all[0], marked[0]);
        }

        [Fact]
        public void PrintPreview_ShowsThePagesInADialog()
        {
            using (var w = new ManagerWindow())
            {
                int pages = 0;
                // The callback runs before the dialog is closed. It renders the dialog's document
                // into a PreviewPrintController to count the pages.
                w.OnDialog = dialog =>
                {
                    var document = ((PrintPreviewDialog)dialog).Document;
                    var preview = new System.Drawing.Printing.PreviewPrintController();
                    document.PrintController = preview;
                    document.Print();
                    pages = preview.GetPreviewPageInfo().Length;
                };
                w.Select("a.clf");
                w.Click("menuFilePrintPreview");
                Assert.StartsWith("PrintPreviewDialog", w.Dialogs.Single());
                Assert.Equal(2, pages);
            }
        }
    }
}
