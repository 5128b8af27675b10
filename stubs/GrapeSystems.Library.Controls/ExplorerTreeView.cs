// Stand-in for the outside controls library GrapeSystems.Library.Controls: a folder tree like the one
// in Windows Explorer (the computer, its drives, their folders), each folder loaded when it is opened.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace GrapeSystems.Library.Controls
{
    public class ExplorerTreeView : TreeView
    {
        public delegate void CallRenameSelectedNodeHandler(object sender, TreeNode node);

        /// <summary>
        /// Raised after a folder was renamed by label edit and the new name is on the node.
        /// </summary>
        public event CallRenameSelectedNodeHandler CallRenameSelectedNode;

        // Tag of the one child a folder gets before it is loaded, so that it shows its +.
        private static readonly object NotLoaded = new object();
        private static readonly StringComparison NameComparison =
            Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

        public bool HiddenFolderDisplay { get; set; }

        /// <summary>
        /// Builds the tree anew: the computer and its drives.
        /// </summary>
        public void SetInitNodes()
        {
            BeginUpdate();
            Nodes.Clear();
            TreeNode root = new TreeNode("Computer");
            root.Tag = new Win32shell.FolderInfo();
            foreach (string drive in Environment.GetLogicalDrives())
            {
                string text = drive.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                TreeNode node = new TreeNode(text.Length > 0 ? text : drive);
                Win32shell.FolderInfo info = new Win32shell.FolderInfo();
                info.CSIDLValue = Win32shell.CSIDL.Drive;
                info.FullPath = drive;
                info.IsPaste = true;
                node.Tag = info;
                AddNotLoaded(node, drive);
                root.Nodes.Add(node);
            }
            Nodes.Add(root);
            root.Expand();
            EndUpdate();
        }

        public bool SelectNodeFromFolderPath(string path)
        {
            string full;
            try
            {
                full = Path.GetFullPath(path);
            }
            catch (Exception)
            {
                return false;
            }
            return Directory.Exists(full) && SelectNodeFromNodePath(ChangeNodePath(full));
        }

        /// <summary>
        /// The node path (as TreeNode.FullPath gives it) of a real folder path, or an empty string.
        /// </summary>
        public string ChangeNodePath(string realPath)
        {
            try
            {
                if (Nodes.Count == 0 || string.IsNullOrEmpty(realPath))
                {
                    return string.Empty;
                }
                string full = Path.GetFullPath(realPath);
                TreeNode drive = null;
                string drivePath = string.Empty;
                foreach (TreeNode node in Nodes[0].Nodes)
                {
                    string path = GetNodeTagInfo(node).FullPath;
                    if (path.Length > drivePath.Length && full.StartsWith(path, NameComparison))
                    {
                        drive = node;
                        drivePath = path;
                    }
                }
                if (drive == null)
                {
                    return string.Empty;
                }
                string nodePath = Nodes[0].Text + PathSeparator + drive.Text;
                char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
                foreach (string name in full.Substring(drivePath.Length).Split(separators, StringSplitOptions.RemoveEmptyEntries))
                {
                    nodePath += PathSeparator + name;
                }
                return nodePath;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Selects the node of a node path, loading folders on the way; false when it is not there.
        /// </summary>
        public bool SelectNodeFromNodePath(string nodePath)
        {
            TreeNode node = FindNode(nodePath, true);
            if (node == null)
            {
                return false;
            }
            List<TreeNode> parents = new List<TreeNode>();
            for (TreeNode parent = node.Parent; parent != null; parent = parent.Parent)
            {
                parents.Insert(0, parent);
            }
            foreach (TreeNode parent in parents)
            {
                parent.Expand();
            }
            if (node.TreeView != this)
            {
                return false;
            }
            SelectedNode = node;
            return true;
        }

        public string ChangeRealPath()
        {
            return ChangeRealPath(SelectedNode);
        }

        /// <summary>
        /// The real path of a node. A folder's path is made again from its parent's path and its label,
        /// so that it follows a rename, and kept in its Tag.
        /// </summary>
        public string ChangeRealPath(TreeNode node)
        {
            Win32shell.FolderInfo info = GetNodeTagInfo(node);
            if (info.CSIDLValue == Win32shell.CSIDL.NormalFolder && node.Parent != null)
            {
                info.FullPath = JoinPath(ChangeRealPath(node.Parent), node.Text);
            }
            return info.FullPath;
        }

        public Win32shell.FolderInfo GetNodeTagInfo(TreeNode node)
        {
            Win32shell.FolderInfo info = (node != null) ? node.Tag as Win32shell.FolderInfo : null;
            return info ?? new Win32shell.FolderInfo();
        }

        /// <summary>
        /// The child folder node of parent with that name, after loading parent; null when there is none.
        /// </summary>
        public TreeNode NodeFromName(TreeNode parent, string name)
        {
            if (parent == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            LoadChildren(parent);
            return FindChild(parent, name);
        }

        /// <summary>
        /// Brings the children of a loaded folder node up to date after a change of one of them on disk.
        /// </summary>
        public void UpdateNode(string parentPath, string name, WatcherChangeTypes changeType)
        {
            try
            {
                TreeNode parent = FindNode(ChangeNodePath(parentPath), false);
                if (parent == null || !IsLoaded(parent))
                {
                    return;
                }
                string path = JoinPath(ChangeRealPath(parent), name);
                bool shown = Directory.Exists(path) && IsShown(new DirectoryInfo(path));
                // A rename gives only the new name, so all children are checked then.
                if (changeType == WatcherChangeTypes.Renamed || shown != (FindChild(parent, name) != null))
                {
                    LoadChildren(parent);
                }
            }
            catch (Exception)
            {
                // the tree stays as it is
            }
        }

        /// <summary>
        /// Builds the tree anew and selects the selected folder again (or the nearest one above it).
        /// </summary>
        public void ReloadExplorer()
        {
            string path = ChangeRealPath();
            SetInitNodes();
            while (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
            {
                path = Path.GetDirectoryName(path);
            }
            if (string.IsNullOrEmpty(path) || !SelectNodeFromFolderPath(path))
            {
                SelectedNode = Nodes[0];
            }
        }

        public void BeginLabelEdit(TreeNode node)
        {
            if (node != null && node.TreeView == this && LabelEdit && GetNodeTagInfo(node).IsNameEdit)
            {
                node.BeginEdit();
            }
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            if (!e.Cancel && e.Node != null)
            {
                LoadChildren(e.Node);
            }
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            // The new label goes on the node after this returns, so the event is raised later.
            if (!e.CancelEdit && e.Label != null && e.Node != null && IsHandleCreated)
            {
                TreeNode node = e.Node;
                BeginInvoke(new MethodInvoker(delegate { OnRenamed(node); }));
            }
        }

        private void OnRenamed(TreeNode node)
        {
            if (node.TreeView != this)
            {
                return;
            }
            RefreshPaths(node);
            if (CallRenameSelectedNode != null)
            {
                CallRenameSelectedNode(this, node);
            }
        }

        private void RefreshPaths(TreeNode node)
        {
            ChangeRealPath(node);
            foreach (TreeNode child in node.Nodes)
            {
                RefreshPaths(child);
            }
        }

        /// <summary>
        /// The node of a node path, or null. With load, folders on the way are loaded; without it,
        /// only nodes already loaded are looked at.
        /// </summary>
        private TreeNode FindNode(string nodePath, bool load)
        {
            if (string.IsNullOrEmpty(nodePath) || Nodes.Count == 0 || !nodePath.StartsWith(Nodes[0].Text, StringComparison.Ordinal))
            {
                return null;
            }
            TreeNode node = Nodes[0];
            string rest = nodePath.Substring(node.Text.Length);
            while (rest.Length > 0)
            {
                if (!rest.StartsWith(PathSeparator, StringComparison.Ordinal))
                {
                    return null;
                }
                rest = rest.Substring(PathSeparator.Length);
                if (load)
                {
                    LoadChildren(node);
                }
                else if (!IsLoaded(node))
                {
                    return null;
                }
                // The longest label that fits, as a label may hold the separator.
                TreeNode next = null;
                foreach (TreeNode child in node.Nodes)
                {
                    if (child.Tag != NotLoaded &&
                        (string.Equals(rest, child.Text, NameComparison) || rest.StartsWith(child.Text + PathSeparator, NameComparison)) &&
                        (next == null || child.Text.Length > next.Text.Length))
                    {
                        next = child;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                node = next;
                rest = rest.Substring(next.Text.Length);
            }
            return node;
        }

        private TreeNode FindChild(TreeNode parent, string name)
        {
            foreach (TreeNode child in parent.Nodes)
            {
                if (child.Tag != NotLoaded && string.Equals(child.Text, name, NameComparison))
                {
                    return child;
                }
            }
            return null;
        }

        private static bool IsLoaded(TreeNode node)
        {
            return !(node.Nodes.Count == 1 && node.Nodes[0].Tag == NotLoaded);
        }

        private bool IsShown(DirectoryInfo di)
        {
            return HiddenFolderDisplay || (di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden;
        }

        /// <summary>
        /// Makes the children of a drive or folder node match the folders on disk: gone ones are
        /// removed, new ones added in name order, the others kept as they are.
        /// </summary>
        private void LoadChildren(TreeNode node)
        {
            Win32shell.CSIDL kind = GetNodeTagInfo(node).CSIDLValue;
            if (kind != Win32shell.CSIDL.Drive && kind != Win32shell.CSIDL.NormalFolder)
            {
                return;
            }
            string path = ChangeRealPath(node);
            List<string> names = new List<string>();
            try
            {
                foreach (DirectoryInfo di in new DirectoryInfo(path).GetDirectories())
                {
                    if (IsShown(di))
                    {
                        names.Add(di.Name);
                    }
                }
            }
            catch (Exception)
            {
                // a folder that is gone or cannot be read has no children
            }

            for (int i = node.Nodes.Count - 1; i >= 0; i--)
            {
                TreeNode child = node.Nodes[i];
                int at = (child.Tag == NotLoaded) ? -1 : names.FindIndex(n => string.Equals(n, child.Text, NameComparison));
                if (at < 0)
                {
                    node.Nodes.RemoveAt(i);
                }
                else
                {
                    names.RemoveAt(at);
                }
            }

            names.Sort(CompareNames);
            int index = 0;
            foreach (string name in names)
            {
                while (index < node.Nodes.Count && CompareNames(node.Nodes[index].Text, name) <= 0)
                {
                    index++;
                }
                node.Nodes.Insert(index, CreateFolderNode(path, name));
                index++;
            }
        }

        private TreeNode CreateFolderNode(string parentPath, string name)
        {
            string path = JoinPath(parentPath, name);
            TreeNode node = new TreeNode(name);
            Win32shell.FolderInfo info = new Win32shell.FolderInfo();
            info.CSIDLValue = Win32shell.CSIDL.NormalFolder;
            info.FullPath = path;
            info.IsCut = true;
            info.IsCopy = true;
            info.IsPaste = true;
            info.IsNameEdit = true;
            node.Tag = info;
            AddNotLoaded(node, path);
            return node;
        }

        // Only a folder that has folders in it gets the child that shows the +.
        private static void AddNotLoaded(TreeNode node, string path)
        {
            try
            {
                using (IEnumerator<string> folders = Directory.EnumerateDirectories(path).GetEnumerator())
                {
                    if (folders.MoveNext())
                    {
                        TreeNode child = new TreeNode();
                        child.Tag = NotLoaded;
                        node.Nodes.Add(child);
                    }
                }
            }
            catch (Exception)
            {
                // no + for a folder that cannot be read
            }
        }

        private static int CompareNames(string a, string b)
        {
            int result = string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
            return (result != 0) ? result : string.CompareOrdinal(a, b);
        }

        private static string JoinPath(string parentPath, string name)
        {
            return parentPath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? parentPath + name : parentPath + Path.DirectorySeparatorChar + name;
        }
    }
}
