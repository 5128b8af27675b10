/*
 * Main window of a document browser that pairs an explorer tree, a recent-files tree and a
 * bookmark tree with a file list and a thumbnail and property pane, and runs file operations
 * through the shell's SHFileOperation. Selecting a folder in the tree fills the list through
 * FileList, stores the folder's node in the list's Tag and records it in the back/forward history;
 * a null Tag means no real folder is shown, which turns folder commands off. The pane that last
 * took focus is kept in LastSelectControl, and ChangeControlEnabled reads it with the current
 * selection to set menu and toolbar states after focus, selection, edit and clipboard actions.
 * Cut, copy and paste use a private clipboard format that holds path lists, drag and drop carries
 * tree nodes or lists of list items, and one watcher on the shown folder plus one per drive keep
 * the list and the tree current. Window layout, bar visibility and bookmarks are restored in
 * MainForm_Load and saved in MainForm_FormClosing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using Quadetix.LayoutUtilities.Common;
using Quadetix.LayoutUtilities.Common.Documents;
using Quadetix.LayoutUtilities.Common.Printing;
using GrapeSystems.Core.Drawing.Fx20;
using GrapeSystems.Library.Controls;
using Resources = Quadetix.LayoutUtilities.Manager.Properties.Resources;

namespace Quadetix.LayoutUtilities.Manager
{
	public class MainForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// OpenFile joins this name to the folder of the running executable, so the editor is
        /// started from the same directory as this program.
        /// </summary>
        private const string EditorApplicationName = "Editor.exe";

        /// <summary>
        /// Container for designer components such as the context menus and image lists; Dispose
        /// releases it together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem menuFile;
		private System.Windows.Forms.ToolStripMenuItem menuFileNew;
		private System.Windows.Forms.ToolStripMenuItem menuFileOpen;
		private System.Windows.Forms.ToolStripMenuItem menuFileNewFolder;
		private System.Windows.Forms.ToolStripMenuItem menuFileDelete;
		private System.Windows.Forms.ToolStripMenuItem menuFileRename;
		private System.Windows.Forms.ToolStripMenuItem menuFilePrint;
		private System.Windows.Forms.ToolStripMenuItem menuFilePrintPreview;
		private System.Windows.Forms.ToolStripMenuItem menuFileExit;
		private System.Windows.Forms.ToolStripMenuItem menuEdit;
		private System.Windows.Forms.ToolStripMenuItem menuEditCut;
		private System.Windows.Forms.ToolStripMenuItem menuEditCopy;
		private System.Windows.Forms.ToolStripMenuItem menuEditPaste;
		private System.Windows.Forms.ToolStripMenuItem menuEditCopyToFolder;
		private System.Windows.Forms.ToolStripMenuItem menuEditMoveToFolder;
		private System.Windows.Forms.ToolStripMenuItem menuEditSelectAll;
		private System.Windows.Forms.ToolStripMenuItem menuView;
		private System.Windows.Forms.ToolStripMenuItem menuViewToolBar;
		private System.Windows.Forms.ToolStripMenuItem menuViewStatusBar;
		private System.Windows.Forms.ToolStripMenuItem menuBookmark;
		private System.Windows.Forms.ToolStripMenuItem menuBookmarkAdd;
		private System.Windows.Forms.ToolStripMenuItem menuBookmarkRemove;
		private System.Windows.Forms.ToolStripMenuItem menuHelp;
		private System.Windows.Forms.ToolStripMenuItem menuHelpAbout;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolFileNew;
		private System.Windows.Forms.ToolStripButton toolFileOpen;
		private System.Windows.Forms.ToolStripButton toolFilePrint;
		private System.Windows.Forms.ToolStripButton toolFilePrintPreview;
		private System.Windows.Forms.ToolStripButton toolNavBack;
		private System.Windows.Forms.ToolStripButton toolNavForward;
		private System.Windows.Forms.ToolStripButton toolGoToParent;
		private System.Windows.Forms.ToolStripButton toolNewFolder;
		private System.Windows.Forms.ToolStripButton toolBookmarkAdd;
		private System.Windows.Forms.ToolStripButton toolBookmarkRemove;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.SplitContainer splitContainerVert1;
		private System.Windows.Forms.SplitContainer splitContainerVert2;
		private System.Windows.Forms.SplitContainer splitContainerHorz1;
		private System.Windows.Forms.SplitContainer splitContainerHorz2;
		private System.Windows.Forms.SplitContainer splitContainerHorz3;
		/// <summary>
		/// Folder tree whose selected node decides what the file list shows and where new folders,
		/// pastes and copies go.
		/// </summary>
		private GrapeSystems.Library.Controls.ExplorerTreeView treeViewExplorer;
		private System.Windows.Forms.TreeView treeViewRecentFiles;
		private System.Windows.Forms.TreeView treeViewBookmark;
		/// <summary>
		/// File list whose Tag holds the TreeNode of the folder being shown, or null when it shows
		/// recent files or nothing.
		/// </summary>
		private GrapeSystems.Library.Controls.SortListView sortListView1;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ColumnHeader columnDate;
		private System.Windows.Forms.ColumnHeader columnSize;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label_PrinterName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label_DriverName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label_PaperName;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label_Description;
		private System.Windows.Forms.ContextMenuStrip contextMenuExplorer;
		private System.Windows.Forms.ToolStripMenuItem menuExplorerExpand;
		private System.Windows.Forms.ToolStripMenuItem menuExplorerCut;
		private System.Windows.Forms.ToolStripMenuItem menuExplorerCopy;
		private System.Windows.Forms.ToolStripMenuItem menuExplorerPaste;
		private System.Windows.Forms.ToolStripMenuItem menuExplorerDelete;
		private System.Windows.Forms.ToolStripMenuItem menuExplorerRename;
		private System.Windows.Forms.ContextMenuStrip contextMenuFileList;
		private System.Windows.Forms.ToolStripMenuItem menuFileListOpen;
		private System.Windows.Forms.ToolStripMenuItem menuFileListCut;
		private System.Windows.Forms.ToolStripMenuItem menuFileListCopy;
		private System.Windows.Forms.ToolStripMenuItem menuFileListPaste;
		private System.Windows.Forms.ToolStripMenuItem menuFileListDelete;
		private System.Windows.Forms.ToolStripMenuItem menuFileListRename;
		/// <summary>
		/// Images 0 and 1 come from the designer and serve the root node and bookmarks without an
		/// icon; ResetBookmarks removes and re-adds every image after them.
		/// </summary>
		private System.Windows.Forms.ImageList imageListBookmark;
		/// <summary>
		/// Images 0 and 1 line up with the two entries of fileExtensions, and
		/// CreateFileListImageList adds the folder icon as image 2.
		/// </summary>
		private System.Windows.Forms.ImageList imageListFileList;
		/// <summary>
		/// Watches only the folder shown in the list; FileList switches it off while it rebuilds
		/// and UpdateWatchPath points it at the new folder.
		/// </summary>
		private System.IO.FileSystemWatcher fileSystemWatcher1;

		#region fields

		/// <summary>
		/// Stays 0 until MainForm_Load copies the configured maximum, so before that OnBookmarkAdd
		/// returns at once and the add buttons stay disabled.
		/// </summary>
		private int BookMarkMax = 0;

		//フォルダ移動がユーザーの前へ／次へ操作によるものか
		private bool isFolderMoveByUser = false;

		/// <summary>
		/// Clipboard payload holding full paths and whether the paste should move them. It is
		/// Serializable because CopytoClipBoard puts it on the clipboard with copy set to true,
		/// which needs the object to be serialized.
		/// </summary>
		[Serializable]
		private class ClipboardInfo
		{
			public bool isCut = false;
			public StringCollection pathNames = new StringCollection();
		}
		/// <summary>
		/// Format named after the nested class's full type name, so CanPaste and CopyfromClipBoard
		/// look only for data stored under that name and not for ordinary text or file lists.
		/// </summary>
		private DataFormats.Format ClipboardFormat {
			get {
				return DataFormats.GetFormat(typeof(ClipboardInfo).FullName);
			}
		}
		/// <summary>
		/// True whenever the clipboard holds data in that format; it gates every Paste item whether
		/// or not the stored paths still exist.
		/// </summary>
		private bool CanPaste {
			get {
				return Clipboard.ContainsData(ClipboardFormat.Name);
			}
		}

		/// <summary>
		/// Base name for CreateFolder, which adds a number in brackets when a folder of that name
		/// already exists.
		/// </summary>
		private readonly string NewFolderName = Resources.NewFolderName;
		private readonly string RecentFolderName = Resources.TreeView_RecentFiles;
		/// <summary>
		/// Text of the bookmark tree's root node; the root is not a bookmark and is excluded from
		/// renaming and removal.
		/// </summary>
		private readonly string BookMarkName = Resources.TreeView_Bookmark;

		private string NameChangeMessageTitle = Resources.NameChange_Title;
		private string NameChangeExtensionMessage = Resources.NameChange_ExtensionMessage;
		private string NameChangeStringMessage = Resources.NameChange_CharacterMessage;
		private string BackMessage = Resources.FolderReference_Message;
		private string BackMessageTitle = Resources.FolderReference_Title;
		private string MoveforFolder = Resources.CopyToFolder_Move_Message;
		private string CopyforFolder = Resources.CopyToFolder_Copy_Message;
		private string ForFolderAny = Resources.CopyToFolder_Any;
		private string SelectAnyFilesMessage = Resources.SelectAnyFiles_Message;
		private string ExpandString = Resources.ContextMenu_Expand;
		private string CollapseString = Resources.ContextMenu_Collapse;

		/// <summary>
		/// The order matters: FileListAdd uses the index of the matching extension as the image
		/// index, and FileList lists files grouped in this order.
		/// </summary>
		private string[] fileExtensions ={ Files.Extension, Files.AutoSaveExtension };
		private string _displayFolderName = string.Empty;
		/// <summary>
		/// Full path of the folder the list shows, or empty while recent files are listed;
		/// sortListView1_ItemDrag starts a drag only when it is non-empty.
		/// </summary>
		private string DisplayFolderName {
			get {
				return _displayFolderName;
			}
			set {
				if (value == null)
				{
					throw new ArgumentNullException();
				}
				// The assignment inside the call stores the new value first and then tests it, so
				// the go-to-parent button is on exactly when a folder path is stored.
				toolGoToParent.Enabled = !string.IsNullOrEmpty(_displayFolderName = value);
			}
		}

		/// <summary>
		/// Starts as a fresh Control that equals none of the panes, so every comparison against it
		/// fails, and commands tied to a pane do nothing, until a tree or the list is entered.
		/// </summary>
		private Control LastSelectControl = new Control();
		/// <summary>
		/// One watcher per logical drive, created in SetFileSystemWatcher and stopped and disposed
		/// in ClearFileSystemWatcher; these update the explorer tree, not the list.
		/// </summary>
		private List<FileSystemWatcher> driveWatcher = new List<FileSystemWatcher>();

		//前へ、次へボタン補助リスト
		List<TreeNode> BackList = new List<TreeNode>();
		/// <summary>
		/// With BackList, the navigation history: BackList's last entry is the current folder and
		/// the entry before it the Back target, while FowardList's last entry is the next Forward
		/// target. Example: visiting A, B and C gives BackList [A, B, C]; Back goes to B and leaves
		/// BackList [A, B] and FowardList [C].
		/// </summary>
		List<TreeNode> FowardList = new List<TreeNode>();
		/// <summary>
		/// Thumbnail boxes shown in the preview panel, in page order; for label printers the box
		/// with a 3D border marks the page OnFilePrint prints.
		/// </summary>
		List<PictureBox> pictureBox_thumbnales = new List<PictureBox>();
		/// <summary>
		/// Created in MainForm_Load and disposed in MainForm_FormClosing; it prints or previews a
		/// document given its path.
		/// </summary>
		private PrintManager _printManager = null;

		// ブックマーク一覧（表示名, パス）
		Dictionary<String, String> BMList = new Dictionary<String, String>();
		#endregion  fields


		/// <summary>
		/// Separator used to join folder paths and names for the shell operations and for new
		/// folder names.
		/// </summary>
		private static char sc = Path.DirectorySeparatorChar;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MainForm()
		{
			// Settings are loaded before the controls are built and before Load runs, since
			// MainForm_Load and many handlers read UserSettings.Manager and UserSettings.Editor;
			// the editor's editing unit is then registered with Drawing.
			UserSettings.LoadEditorSettings();
			UserSettings.LoadManagerSettings();
			UserSettings.LoadLabelSettings();

			Drawing.Register(Common.UserSettings.Editor.EditingUnit);

			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		#region form events
		/// <summary>
		/// フォーム表示時の処理
		/// </summary>
		///<param name="sender">	 [ object]			 </param>
		///<param name="e"> [EventArgs]			 </param>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Saved bookmark pairs, keyed by display name with the full path as value, are copied
			// into BMList by ResetBookmarks below.
			Dictionary<string, string> BookmarkPaths = UserSettings.Manager.BookmarkPaths;		// ブックマークパス
			BookMarkMax = ManagerSettings.BookmarkPathsMaximum;
			Rectangle form = UserSettings.Manager.WindowBounds;					// サイズと座標
			int split1 = UserSettings.Manager.SplitterDistance1;        // 左フレームサイズと中央フレームサイズの分割比
			int split2 = UserSettings.Manager.SplitterDistance2;        // 右フレームサイズと中央フレームサイズの分割比
			int split3 = UserSettings.Manager.SplitterDistance3;        // 左上フレームサイズと左下フレームサイズの分割比
			int split4 = UserSettings.Manager.SplitterDistance4;        // 右上フレームサイズと右下フレームサイズの分割比
			int split5 = UserSettings.Manager.SplitterDistance5;        // 下上フレームサイズと下下フレームサイズの分割比
			bool toolVisible = UserSettings.Manager.ToolbarVisible;		// ツールバー表示・非表示
			bool statusVisible = UserSettings.Manager.StatusBarVisible;	// ステータスバー表示・非表示

			//フォームの設定
			if (form != Rectangle.Empty)
			{
				// An empty rectangle means no bounds were saved, so the designer's size and
				// position are kept.
				this.Bounds = form;
			}
			// A stored distance of 0 is read as not saved, so that splitter keeps its designer
			// position.
			if (split1 != 0) { splitContainerVert1.SplitterDistance = split1; }		// 左フレームサイズと中央フレームサイズの分割比
			if (split2 != 0) { splitContainerVert2.SplitterDistance = split2; }		// 右フレームサイズと中央フレームサイズの分割比
			if (split3 != 0) { splitContainerHorz1.SplitterDistance = split3; }		// 左上フレームサイズと左下フレームサイズの分割比
			if (split4 != 0) { splitContainerHorz2.SplitterDistance = split4; }		// 右上フレームサイズと右下フレームサイズの分割比
			if (split5 != 0) { splitContainerHorz3.SplitterDistance = split5; }		// 下上フレームサイズと下下フレームサイズの分割比
			// The check mark and the strip's visibility come from the same saved flag, so they
			// start in agreement; menuView_ItemClick keeps them paired afterwards.
			menuViewToolBar.Checked = toolVisible;									// ツールバー表示・非表示
			toolStrip1.Visible = toolVisible;										// ツールバー表示・非表示
			menuViewStatusBar.Checked = statusVisible;								// ステータスバー表示・非表示
			statusStrip1.Visible = statusVisible;									// ステータスバー表示・非表示
			//フォームの状態情報復元
			this.WindowState = UserSettings.Manager.WindowState;    // 通常・最大化・最小化状態

			//ファイル最近使用したファイルをtreeView2へ入力
			ResetRecentFiles();
			// Copies the saved pairs into BMList and builds the bookmark tree; BMList is the only
			// copy edited afterwards and is written back on closing.
			ResetBookmarks(BookmarkPaths);

			//explorerTree初期化
			this.treeViewExplorer.SetInitNodes();

			//初期フォルダを選択する
			this.SelectInitialDirectory();

			//ファイル一覧の初期化
			((Control)this.sortListView1).Tag = this.treeViewExplorer.SelectedNode;

			//印刷マネージャの生成
			this._printManager = new PrintManager();

			// サムネイル画像表示領域クリック時ハンドラ追加
			this.splitContainerHorz3.Panel1.Click += new EventHandler(this.thumbnails_Click);

			// Starts one watcher per drive so that created, deleted and renamed folders anywhere
			// show up in the explorer tree.
			SetFileSystemWatcher();

			//ImageListFileList初期化
			CreateFileListImageList();

			//TreeViewのテキストボックスが出たときのコンテキストメニュー処理対応
			treeViewExplorer.CallRenameSelectedNode += new GrapeSystems.Library.Controls.ExplorerTreeView.CallRenameSelectedNodeHandler(treeViewExplorer_CallRenameSelectedNode);
		}

		/// <summary>
		/// フォーム終了時の処理
		/// </summary>
		///<param name="sender">			[ object]					</param>
		///<param name="e"> [FormClosingEventArgs]					</param>
		private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Watchers are stopped first so no file event reaches the controls while settings are
			// saved and the form goes away.
			ClearFileSystemWatcher();

			// ウィンドウサイズ・フレームサイズ情報の取得
			UserSettings.Manager.WindowState = (this.WindowState == FormWindowState.Minimized) ? FormWindowState.Normal : this.WindowState; // 通常・最大化・最小化状態
			// A minimized window is stored as normal, so the next start is not minimized.
			// Switching back to Normal before reading Bounds makes the saved rectangle the normal
			// window's rather than the maximized one's; the maximized state itself was already
			// recorded.
			if (this.WindowState != FormWindowState.Normal)
			{
				this.WindowState = FormWindowState.Normal;
			}
			UserSettings.Manager.WindowBounds = this.Bounds;							// サイズと座標
			// Distances are saved in pixels; MainForm_Load skips any that are 0 on the next start.
			UserSettings.Manager.SplitterDistance1 = this.splitContainerVert1.SplitterDistance;		// 左フレームサイズと中央フレームサイズの分割比
			UserSettings.Manager.SplitterDistance2 = this.splitContainerVert2.SplitterDistance;		// 右フレームサイズと中央フレームサイズの分割比
			UserSettings.Manager.SplitterDistance3 = this.splitContainerHorz1.SplitterDistance;		// 左上フレームサイズと左下フレームサイズの分割比
			UserSettings.Manager.SplitterDistance4 = this.splitContainerHorz2.SplitterDistance;		// 右上フレームサイズと右下フレームサイズの分割比
			UserSettings.Manager.SplitterDistance5 = this.splitContainerHorz3.SplitterDistance;		// 右下上フレームサイズと右下下フレームサイズの分割比
			UserSettings.Manager.ToolbarVisible = this.toolStrip1.Visible;        // ツールバー表示・非表示
			UserSettings.Manager.StatusBarVisible = this.statusStrip1.Visible;        // ステータスバー表示・非表示

			//最後に使用したブックマークのペアを保存
			UserSettings.Manager.BookmarkPaths.Clear();
			// The stored pairs are cleared and refilled from BMList, so removed or renamed
			// bookmarks do not come back.
			foreach (String st in BMList.Keys)
			{
				UserSettings.Manager.BookmarkPaths.Add(st, BMList[st]);
			}

			// Settings are written once, after every value above has been collected.
			UserSettings.Manager.Save();

			if (this._printManager != null)
			{
				this._printManager.Dispose();
			}
		}

		/// <summary>
		/// 初期ディレクトリ選択処理
		/// </summary>
		private void SelectInitialDirectory()
		{
			bool selected = false;

			// Tries four folders in order, the editor's initial directory, the user document path,
			// the personal folder and the desktop, and stops at the first one the tree can select;
			// if all four fail nothing is selected and the list stays empty.
			for (int i = 0; !selected && i < 4; i++)
			{
				string directory = string.Empty;
				switch (i)
				{
					case 0:
						//編集ユーザー設定の初期ディレクトリ
						directory = UserSettings.Editor.InitialDirectory;
						break;
					case 1:
						//ドキュメントフォルダ
						directory = Folder.UserDocumentPath;
						break;
					case 2:
						//マイドキュメント直下フォルダ
						directory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
						break;
					default:
						//デスクトップフォルダ
						directory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
						break;
				}

				try
				{
					// A false result and an exception are treated alike: the next candidate is
					// tried.
					if (this.treeViewExplorer.SelectNodeFromFolderPath(directory))
					{
						selected = true;
					}
				}
				catch
				{
					// 初期ディレクトリの選択に失敗した場合
				}
			}
		}
		#endregion

		#region explorer event
		/// <summary>
		/// TreeViewにフォーカスが入った時の処理
		/// </summary>
		///<param name="sender">  [ object]			  </param>
		///<param name="e"> [EventArgs]			  </param>
		private void treeViewExplorer_Enter(object sender, System.EventArgs e)
		{
			// Entering the tree makes it the command target, clears the file-only commands, and
			// reloads the list and status bar for the selected node.
			LastSelectControl = this.treeViewExplorer;

			this.ChangeControlEnabled(false);

			this.treeViewExplorer_NodeSelected(this.treeViewExplorer.SelectedNode);
		}
		/// <summary>
		/// TreeViewのノード移動時の処理(マウスによる選択時のみ)
		/// </summary>
		///<param name="sender">  [ object]		 </param>
		///<param name="e">  [TreeViewEventArgs]	 </param>
		private void treeViewExplorer_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// AfterSelect also fires when code sets SelectedNode, as Back, Forward, Go to parent
			// and bookmark navigation do, so each of them reloads the list here.
			this.treeViewExplorer_NodeSelected(e.Node);
		}
		/// <summary>
		/// TreeにNodeを入力
		/// </summary>
		/// <param name="selectedNode">選択Nodeパス</param>
		private void treeViewExplorer_NodeSelected(TreeNode selectedNode)
		{
			try
			{
				this.ChangeControlEnabled(false);

				// The default FolderInfo is only read when a node exists; the null check below
				// comes first.
				Win32shell.FolderInfo folderInfo = new Win32shell.FolderInfo();
				if (selectedNode != null)
				{
					folderInfo = this.treeViewExplorer.GetNodeTagInfo(selectedNode);
				}
				// A missing node or the Drives entry has no folder of its own, so the list is
				// emptied and its Tag set to null, which turns off paste, new folder and the other
				// folder commands.
				if (selectedNode == null || folderInfo.CSIDLValue == Win32shell.CSIDL.Drives) //マイコンピュータ選択時
				{
					((ListView)sortListView1).Items.Clear();
					((Control)sortListView1).Tag = null;
					StringforStatusbar(string.Empty);
				}
				else
				{
					((Control)sortListView1).Tag = (TreeNode)(selectedNode);
					// For a real folder the node becomes the list's Tag, the status bar shows the
					// folder's path and FileList reloads the contents.
					StringforStatusbar(folderInfo.FullPath);
					this.FileList(new DirectoryInfo(folderInfo.FullPath));
					((Control)sortListView1).Invalidate();

					// Recorded in the history unless a Back or Forward step has set
					// isFolderMoveByUser.
					OnMoveFolder(selectedNode);
				}
			}
			catch (Exception ex)
			{
				// Any exception is only traced as a warning, so a folder change never shows an
				// error dialog.
				Quadetix.LayoutUtilities.Common.Trace.Customize.TraceData(TraceEventType.Warning, 0, ex);
			}
		}
		/// <summary>
		/// TreeNodeでキー操作があった際の処理
		/// </summary>
		///<param name="sender"> [ object]	  </param>
		///<param name="e">	 [KeyEventArgs]			</param>
		private void treeViewExplorer_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			TreeNode node = (TreeNode)this.treeViewExplorer.SelectedNode;
			// F2 starts renaming, Delete sends the folder to the recycle bin, F6 moves focus into
			// the list and selects its first row, and F5 reloads the tree. A null selection passed
			// to DeleteItem does nothing.
			switch (e.KeyCode)
			{
				case Keys.F2:
					this.treeViewExplorer.BeginLabelEdit(node);
					break;
				case Keys.Delete:
					DeleteItem(node);
					break;
				case Keys.F6:		//sortListView1のフォーカスと選択
					((Control)sortListView1).Focus();
					if (((ListView)sortListView1).Items.Count > 0)
					{
						((ListView)sortListView1).Items[0].Selected = true;
					}
					break;
				case Keys.F5:       //リロード
					this.treeViewExplorer.ReloadExplorer();
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// ツリービューのラベル編集開始
		/// </summary>
		///<param name="sender">	 [ object]		 </param>
		///<param name="e">  [NodeLabelEditEventArgs]	　　　</param>
		private void treeViewExplorer_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// While a name is typed Cut, Copy, Paste and Select All are disabled; AfterLabelEdit
			// recomputes them through ChangeControlEnabled and turns Select All back on.
			this.menuEditCut.Enabled = false;
			this.menuEditCopy.Enabled = false;
			this.menuEditPaste.Enabled = false;
			this.menuEditSelectAll.Enabled = false;
		}
		/// <summary>
		/// ツリービューのラベル編集終了
		/// </summary>
		///<param name="sender"> [ object]		　 </param>
		///<param name="e">[NodeLabelEditEventArgs]		　　　</param>
		private void treeViewExplorer_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			this.ChangeControlEnabled(false);
			this.menuEditSelectAll.Enabled = true;


			// A null Label means the edit ended without a change, so nothing is renamed.
			if (e.Label != null)
			{
				//ラベル名が単純なnull文字値以外ならば、
				if (e.Node == null || (this.treeViewExplorer.GetNodeTagInfo(e.Node).CSIDLValue) != Win32shell.CSIDL.NormalFolder)
				{
					//修正対象ノードがnullか、名前変更できないノードならば、
					e.CancelEdit = true;
					return;
				}

				//文字列のチェック
				bool canBegin = true;
				// A name that is empty after trimming is rejected without a message, a name
				// containing a character from Path.GetInvalidFileNameChars shows a message, and
				// any other name goes to RenameFile with the node's real path. Example: "   " is
				// refused silently and "a?b" shows the warning.
				if ((e.Label).Trim() == string.Empty)   //名前が空白のみ
				{
					canBegin = false;
				}
				else if (e.Label.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
				{
					//無効文字を含まない場合は名前変更を実行
					canBegin = RenameFile(this.treeViewExplorer.ChangeRealPath(e.Node), e.Label);
				}
				else
				{
					MessageBox.Show(this.NameChangeStringMessage, this.NameChangeMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					canBegin = false;
				}

				if (!canBegin)
				{
					//ファイル拡張子、文字禁止の確認に失敗
					//　元に戻し強制的に名前編集開始
					e.CancelEdit = true;
					// Cancelling restores the old text, and reopening the editor keeps the user in
					// the edit box until a valid name is given or the edit is cancelled.
					this.treeViewExplorer.BeginLabelEdit(e.Node);
				}
			}
		}
		/// <summary>
		/// ツリービューへドロップされたとき
		/// </summary>
		///<param name="sender">			 [ object]			 </param>
		///<param name="e">  [DragEventArgs]			 </param>
		private void treeViewExplorer_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// マウスポインタ位置のノードを取る
			Point targetPoint = ((TreeView)this.treeViewExplorer).PointToClient(new Point(e.X, e.Y));
			// The event gives screen coordinates, so they are converted to the tree's client
			// coordinates before hit-testing the node under the pointer.
			TreeNode targetNode = this.treeViewExplorer.GetNodeAt(targetPoint.X, targetPoint.Y);
			Win32shell.FolderInfo targetInfo = this.treeViewExplorer.GetNodeTagInfo(targetNode);

			// A drop on empty space or on the Drives entry is ignored.
			if (targetNode == null || targetInfo.CSIDLValue == Win32shell.CSIDL.Drives)
			{
				return;
			}

			// A dragged tree node is a folder whose real path is copied or moved into the target
			// folder. Only the Ctrl key alone means copy, because ModifierKeys is compared for
			// equality; Ctrl with Shift counts as a move. The copy passes true, so a clash in the
			// target gets a new name.
			if (e.Data.GetDataPresent(typeof(TreeNode)))
			{
				// ドラッグされたノードを取る
				TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
				if (draggedNode != null)
				{
					// ドラッグされたノードをマウスポインタ位置のノードに追加
					string selectedPath = this.treeViewExplorer.ChangeRealPath(draggedNode);
					string targetPath = targetInfo.FullPath;

					if (Control.ModifierKeys == Keys.Control)
					{
						CopyItem(selectedPath, targetPath, true);
					}
					else
					{
						MoveItem(selectedPath, targetPath);
					}
				}
			}
			else if (e.Data.GetDataPresent(typeof(List<ListViewItem>)) && ((Control)this.sortListView1).Tag != null)
			{
				// listViewから
				List<ListViewItem> items = (List<ListViewItem>)e.Data.GetData(typeof(List<ListViewItem>));
				// Dragged list items belong to the folder selected in the tree, which is the one
				// the list shows, so that folder's path is the source and each item's text the
				// name.
				TreeNode selectedNode = this.treeViewExplorer.SelectedNode;
				string selectedPath = this.treeViewExplorer.ChangeRealPath(selectedNode);
				string targetPath = targetInfo.FullPath;

				if (Control.ModifierKeys == Keys.Control)
				{
					CopyItem(selectedPath, items, targetPath);
				}
				else
				{
					MoveItem(selectedPath, items, targetPath);
				}
			}
			// After either kind of drop the list is reloaded from the selected tree folder; tree
			// nodes are updated by the drive watchers.
			FileList(new DirectoryInfo(treeViewExplorer.ChangeRealPath(this.treeViewExplorer.SelectedNode)));
		}
		/// <summary>
		/// ドラッグアンドドロップの動作開始
		/// </summary>
		///<param name="sender">	 [ object]		 </param>
		///<param name="e"> [DragEventArgs]		     </param>
		private void treeViewExplorer_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only the two payloads this form creates get an effect here; DragOver changes the
			// effect only when it is not None.
			if (e.Data.GetDataPresent(typeof(TreeNode)))
			{
				e.Effect = DragDropEffects.Move;
			}
			if (e.Data.GetDataPresent(typeof(List<ListViewItem>)))
			{
				e.Effect = DragDropEffects.Move;
			}
		}
		/// <summary>
		/// ツリービューのドラッグ中の処理
		/// </summary>
		///<param name="sender">	 [ object]		 </param>
		///<param name="e"> [DragEventArgs]		     </param>
		private void treeViewExplorer_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Effect != DragDropEffects.None)
			{
				// Only the Ctrl key alone shows the copy effect, matching the test the drop
				// handlers use.
				e.Effect = (Control.ModifierKeys == Keys.Control) ? DragDropEffects.Copy : DragDropEffects.Move;
			}
		}
		/// <summary>
		/// ツリービュー内でノードドラッグ開始
		/// </summary>
		///<param name="sender">	 [ object]		 </param>
		///<param name="e">  [ItemDragEventArgs]	 </param>
		private void treeViewExplorer_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			if (e.Item != null)
			{
				try
				{
					TreeNode draggItem = (TreeNode)e.Item;
					// Only nodes whose folder info allows cutting start a drag, and the node
					// itself is the drag data the drop handlers read back by its type.
					if (treeViewExplorer.GetNodeTagInfo(draggItem).IsCut)
					{
						((Control)treeViewExplorer).DoDragDrop(draggItem, DragDropEffects.All);
					}
				}
				catch (Exception ex)
				{
					Quadetix.LayoutUtilities.Common.Trace.Customize.TraceData(TraceEventType.Warning, 0, ex);
				}
			}
		}
		/// <summary>
		/// ツリービューのマウスボタンクリック
		/// </summary>
		/// <param name="sender"> [ object]		 </param>
		/// <param name="e">  [MouseEventArgs]          </param>
		private void treeViewExplorer_MouseUp(object sender, MouseEventArgs e)
		{
			// A right click first selects the node under the pointer so the context menu acts on
			// it; a click on empty space keeps the old selection. The first item reads Collapse
			// for an expanded node and Expand otherwise.
			if (e.Button == MouseButtons.Right)
			{
				// 右クリックによるコンテキストメニュー表示時は
				// マウスカーソル位置の項目を選択項目に設定する
				TreeNode node = this.treeViewExplorer.GetNodeAt(e.X, e.Y);
				if (node != null)
				{
					((TreeView)this.treeViewExplorer).SelectedNode = node;
				}

				// Expand・Collapseコンテキストメニュー項目の切り替え
				if (((TreeView)this.treeViewExplorer).SelectedNode != null && ((TreeView)this.treeViewExplorer).SelectedNode.IsExpanded)
				{
					menuExplorerExpand.Text = CollapseString;
				}
				else
				{
					menuExplorerExpand.Text = ExpandString;
				}

				// 右クリックによるコンテキストメニュー項目の無効化判定
				if (((TreeView)this.treeViewExplorer).SelectedNode == null)
				{
					//無効項目を設定
					//メニュー制御項目：	    Expand     Cut     Copy   Paste    Delte    Rename   
					MaskContextMenuExplorer(false, false, false, false, false, false);
				}
				else
				{
					// Expand is on only for a node with children; Cut, Copy and Paste follow the
					// node's flags, Paste also needs CanPaste, and Delete and Rename both follow
					// IsNameEdit.
					TreeNode node1 = ((TreeView)this.treeViewExplorer).SelectedNode;
					Win32shell.FolderInfo folderInfo = this.treeViewExplorer.GetNodeTagInfo(node1);
					MaskContextMenuExplorer(
						(((TreeView)this.treeViewExplorer).SelectedNode.Nodes.Count > 0),
						folderInfo.IsCut,
						folderInfo.IsCopy,
						(folderInfo.IsPaste && this.CanPaste),
						folderInfo.IsNameEdit,
						folderInfo.IsNameEdit);
				}
			}
		}
		/// <summary>
		/// TreeNodeのイメージクリック時の処理
		/// </summary>
		///<param name="sender">		 [ object]			 </param>
		///<param name="e">[TreeNodeMouseClickEventArgs]			 </param>
		private void treeViewExplorer_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// A left click on a node's icon or label expands it; this handler never collapses
				// a node.
				if (((TreeView)this.treeViewExplorer).HitTest(e.X, e.Y).Location == TreeViewHitTestLocations.Image ||
					((TreeView)this.treeViewExplorer).HitTest(e.X, e.Y).Location == TreeViewHitTestLocations.Label)
				{
					if (e.Node != null && !e.Node.IsExpanded)
					{
						e.Node.Expand();
					}
				}
			}
		}
		/// <summary>
		/// TreeviewのContextMenu
		/// </summary>
		/// <param name="bOpen"></param>
		/// <param name="bCut"></param>
		/// <param name="bCopy"></param>
		/// <param name="bPaste"></param>
		/// <param name="bDelete"></param>
		/// <param name="bNameChange"></param>
		private void MaskContextMenuExplorer(bool bOpen, bool bCut, bool bCopy, bool bPaste, bool bDelete, bool bNameChange)
		{
			menuExplorerExpand.Enabled = bOpen;
			menuExplorerCut.Enabled = bCut;
			menuExplorerCopy.Enabled = bCopy;
			menuExplorerPaste.Enabled = bPaste;
			menuExplorerDelete.Enabled = bDelete;
			menuExplorerRename.Enabled = bNameChange;
		}

		/// <summary>
		/// TreeViewコントロールのラベル編集時のテキストボックスが出た際の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="node"></param>
		private void treeViewExplorer_CallRenameSelectedNode(object sender, TreeNode node)
		{
			//TreeNodeの表示名変更処理
			string path = this.treeViewExplorer.ChangeRealPath();

			//リストビューのフォルダ名も更新
			FileList(new DirectoryInfo(path));

			// The status bar is updated only while the tree is the active pane, so the list's
			// status text is left alone otherwise.
			if (LastSelectControl == treeViewExplorer)
			{
				StringforStatusbar(path);
			}
		}
		#endregion

		#region fileSystemWatcher
		/// <summary>
		/// FileSystemWatcherイベント（フォルダ／ファイル変更時）
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void fileSystemWatcher1_Changed(object sender, System.IO.FileSystemEventArgs e)
		{
			try
			{
				// Events reach the UI thread through SynchronizingObject. A null Tag means the
				// list shows recent files or nothing, so the event is ignored; otherwise the whole
				// list is rebuilt from the watched path.
				if (((Control)this.sortListView1).Tag != null)
				{
					FileList(new DirectoryInfo(this.fileSystemWatcher1.Path));
				}
			}
			catch (Exception ex)
			{
				Quadetix.LayoutUtilities.Common.Trace.Customize.TraceData(TraceEventType.Warning, 0, ex);
			}
		}
		/// <summary>
		/// FileSystemWatcherイベント（フォルダ／ファイル名変更時）
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void fileSystemWatcher1_Renamed(object sender, System.IO.RenamedEventArgs e)
		{
			try
			{
				// Renames take the same route as changes, so the rebuilt list shows the new name
				// and path.
				if (((Control)this.sortListView1).Tag != null)
				{
					FileList(new DirectoryInfo(this.fileSystemWatcher1.Path));
				}
			}
			catch (Exception ex)
			{
				Quadetix.LayoutUtilities.Common.Trace.Customize.TraceData(TraceEventType.Warning, 0, ex);
			}
		}
		/// <summary>
		/// 全ドライブのフォルダ監視を開始する
		/// </summary>
		private void SetFileSystemWatcher()
		{
			// Drives are enumerated once at load, so a drive added later gets no watcher;
			// Directory.Exists skips drives that are not ready, such as a removable drive without
			// media.
			foreach (string drive in Environment.GetLogicalDrives())
			{
				if (Directory.Exists(drive))
				{
					FileSystemWatcher watcher = new FileSystemWatcher();
					// Between BeginInit and EndInit the watcher does not start even though
					// EnableRaisingEvents is set before IncludeSubdirectories; EndInit starts it
					// with all settings in place, and a failure there is caught below.
					watcher.BeginInit();
					watcher.Path = drive;
					watcher.SynchronizingObject = this;
					watcher.Changed += new FileSystemEventHandler(this.FileSystemWatcher_Changed);
					watcher.Created += new FileSystemEventHandler(this.FileSystemWatcher_Changed);
					watcher.Deleted += new FileSystemEventHandler(this.FileSystemWatcher_Changed);
					watcher.Renamed += new RenamedEventHandler(this.FileSystemWatcher_Renamed);
					watcher.EnableRaisingEvents = true;
					watcher.IncludeSubdirectories = true;
					try
					{
						watcher.EndInit();
						// Only watchers that started are kept, so ClearFileSystemWatcher handles
						// just those.
						this.driveWatcher.Add(watcher);
					}
					catch (Exception ex)
					{
						// A drive whose watcher cannot start is skipped; Mono cannot watch all of "/".
						Quadetix.LayoutUtilities.Common.Trace.Customize.TraceData(TraceEventType.Warning, 0, ex);
						watcher.Dispose();
					}
				}
			}
		}
		/// <summary>
		/// 全ドライブのフォルダ監視を終了する
		/// </summary>
		private void ClearFileSystemWatcher()
		{
			if (this.driveWatcher != null)
			{
				foreach (FileSystemWatcher watcher in this.driveWatcher)
				{
					// Events are switched off before each watcher is disposed, and the list is
					// emptied so a second call finds nothing to release.
					watcher.EnableRaisingEvents = false;
					watcher.Dispose();
				}
				this.driveWatcher.Clear();
			}
		}
		/// <summary>
		/// ドライブ監視イベント（フォルダ作成・削除時にツリーを更新）
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
		{
			// Plain content changes and paths that are existing files are skipped, so folder
			// creations, deletions and renames reach the tree; a deleted file also passes, since
			// it no longer exists. Example: creating C:\Work\New passes parent "C:\Work", name
			// "New" and the Created type to UpdateNode.
			if (!File.Exists(e.FullPath) && e.ChangeType != WatcherChangeTypes.Changed)
			{
				this.treeViewExplorer.UpdateNode(Path.GetDirectoryName(e.FullPath), Path.GetFileName(e.FullPath), e.ChangeType);
			}
		}
		/// <summary>
		/// ドライブ監視イベント（フォルダ名変更時にツリーを更新）
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FileSystemWatcher_Renamed(object sender, RenamedEventArgs e)
		{
			// For a rename only the new full path is split into parent and name, with the Renamed
			// change type.
			if (!File.Exists(e.FullPath) && e.ChangeType != WatcherChangeTypes.Changed)
			{
				this.treeViewExplorer.UpdateNode(Path.GetDirectoryName(e.FullPath), Path.GetFileName(e.FullPath), e.ChangeType);
			}
		}
		#endregion	fileSystemWatcher

		#region menu events
		/// <summary>
		/// ファイル項目押下時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuFile_ItemClick(object sender, System.EventArgs e)
		{
			// All File menu items share this handler and the sender picks the action; Print and
			// Print Preview share OnFilePrint, with the flag choosing preview.
			if (sender == this.menuFileNew) this.OnFileNew();
			else if (sender == this.menuFileOpen) this.OnFileOpen();
			else if (sender == this.menuFileNewFolder) this.OnFileNewFolder();
			else if (sender == this.menuFileDelete) this.OnFileDeleteFileOrFolder();
			else if (sender == this.menuFileRename) this.OnFileNameChange();
			else if (sender == this.menuFilePrint) this.OnFilePrint(false);
			else if (sender == this.menuFilePrintPreview) this.OnFilePrint(true);
			else if (sender == this.menuFileExit) this.OnFileExit();
		}
		/// <summary>
		/// 編集項目押下時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEdit_ItemClick(object sender, System.EventArgs e)
		{
			// Copy to folder and Move to folder share OnEditCopyToFolder, with the flag choosing
			// move.
			if (sender == this.menuEditCut) this.OnEditCut();
			else if (sender == this.menuEditCopy) this.OnEditCopy();
			else if (sender == this.menuEditPaste) this.OnEditPaste();
			else if (sender == this.menuEditCopyToFolder) this.OnEditCopyToFolder(false);
			else if (sender == this.menuEditMoveToFolder) this.OnEditCopyToFolder(true);
			else if (sender == this.menuEditSelectAll) this.OnEditSelectAll();
		}
		/// <summary>
		/// 表示切り替え項目押下時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuView_ItemClick(object sender, System.EventArgs e)
		{
			// Each toggle flips the strip first and then copies its visibility into the check
			// mark, so the two cannot disagree; the state is saved on closing.
			if (sender == this.menuViewToolBar)
			{
				this.toolStrip1.Visible = !this.toolStrip1.Visible;
				this.menuViewToolBar.Checked = this.toolStrip1.Visible;
			}
			else if (sender == this.menuViewStatusBar)
			{
				this.statusStrip1.Visible = !this.statusStrip1.Visible;
				this.menuViewStatusBar.Checked = this.statusStrip1.Visible;
			}
		}
		/// <summary>
		/// ブックマーク項目押下時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuBookmark_ItemClick(object sender, System.EventArgs e)
		{
			if (sender == this.menuBookmarkAdd)
			{
				this.OnBookmarkAdd();
			}
			else if (sender == this.menuBookmarkRemove)
			{
				this.OnBookmarkDelete();
			}
		}
		/// <summary>
		/// ヘルプ項目押下時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuHelp_ItemClick(object sender, System.EventArgs e)
		{
			//ヘルプ
			if (sender == this.menuHelpAbout)
			{
				this.OnHelpVersion();
			}
		}
		/// <summary>
		/// メニュー新規選択時の処理
		/// </summary>
		private void OnFileNew()
		{
			// Starts the editor with no document argument.
			OpenFile();
		}
		/// <summary>
		/// メニュー開く／分類移動選択時の処理
		/// </summary>
		private void OnFileOpen()
		{
			// From either pane, Open works on the list's single selected item through
			// sortListView1_ItemExecute.
			if (this.LastSelectControl == this.sortListView1 ||
				this.LastSelectControl == this.treeViewExplorer)
			{
				this.sortListView1_ItemExecute();
			}
		}
		/// <summary>
		/// メニューフォルダ新規作成押下時のイベント処理
		/// </summary>
		private void OnFileNewFolder()
		{
			// CreateFolder makes the new folder inside the folder selected in the tree.
			if (this.LastSelectControl == this.treeViewExplorer ||
				this.LastSelectControl == this.sortListView1)
			{
				CreateFolder();
			}
		}
		/// <summary>
		/// ドキュメント削除選択時の処理
		/// </summary>
		private void OnFileDeleteFileOrFolder()
		{
			//選択ファイルを削除
			if ((this.LastSelectControl == this.treeViewExplorer))
			{
				// With the tree active the selected folder itself is deleted; with the list active
				// every selected item is.
				this.DeleteItem(this.treeViewExplorer.SelectedNode);
			}
			else if ((this.LastSelectControl == this.sortListView1) && this.sortListView1.SelectedIndices.Count > 0)
			{
				DeleteItem(this.sortListView1.SelectedItems);
			}
		}
		/// <summary>
		/// 名前を変更選択時の処理
		/// </summary>
		private void OnFileNameChange()
		{
			if (this.LastSelectControl == this.treeViewExplorer)
			{
				if (this.treeViewExplorer.SelectedNode != null)
				{
					this.treeViewExplorer.BeginLabelEdit(this.treeViewExplorer.SelectedNode);
				}
			}
			else if (this.LastSelectControl == this.sortListView1)
			{
				//選択項目名の編集開始
				if ((this.sortListView1.SelectedItems != null) &&
					this.sortListView1.SelectedItems.Count == 1 &&
					this.sortListView1.LabelEdit)
				{
					this.sortListView1.SelectedItems[0].BeginEdit();
				}
			}
		}
		/// <summary>
		/// ファイル印刷選択時の処理
		/// </summary>
		/// <param name="isPreview"></param>
		private void OnFilePrint(bool isPreview)
		{
			// Printing needs exactly one selected list item that is a file; its Tag holds the full
			// path handed to the print manager.
			if (this.sortListView1.SelectedItems.Count == 1)
			{
				ListViewItem selectedFileListViewItem = this.sortListView1.SelectedItems[0];
				if (this.CheckSelectItemIsFile(selectedFileListViewItem))
				{
					if (selectedFileListViewItem.Tag != null)
					{
						//ユーザー設定によるラベルプリンタのサムネイルページ指定
						if (UserSettings.Editor.IsLabelPrinter)
						{
							// For label printers the page is the thumbnail with a 3D border, and
							// page 0 if none has one. Example: three thumbnails with the second
							// one bordered give PageIndex 1.
							int pageIndex = 0;
							foreach (PictureBox pictureBox in this.pictureBox_thumbnales)
							{
								//ラベル単位を表現するサムネイル画像枠のスタイル(3D)と比較する
								if (pictureBox.BorderStyle == BorderStyle.Fixed3D)
								{
									pageIndex = this.pictureBox_thumbnales.IndexOf(pictureBox);
									break;
								}
							}
							this._printManager.PageIndex = pageIndex;
						}

						if (isPreview)
						{
							this._printManager.DoPrintPreview(selectedFileListViewItem.Tag.ToString());
						}
						else
						{
							this._printManager.DoPrint(selectedFileListViewItem.Tag.ToString());
						}
					}
				}
			}
		}
		/// <summary>
		/// アプリケーション終了項目押下時の処理
		/// </summary>
		private void OnFileExit()
		{
			//アプリケーション終了
			this.Close();
		}
		/// <summary>
		/// 文書を切り取る選択時の処理
		/// </summary>
		private void OnEditCut()
		{
			// After the clipboard is updated the states are recomputed; the file-only commands
			// stay on only when the list is active with exactly one file selected.
			this.CopytoClipBoard(true);
			bool hasFile = false;
			if ((this.LastSelectControl == this.sortListView1) && (this.sortListView1.SelectedIndices.Count == 1))
			{
				hasFile = this.CheckSelectItemIsFile(this.sortListView1.SelectedItems[0]);
			}
			this.ChangeControlEnabled(hasFile);
		}
		/// <summary>
		/// メニュー選択範囲をコピー選択時の処理
		/// </summary>
		private void OnEditCopy()
		{
			this.CopytoClipBoard(false);
			bool hasFile = false;
			if ((this.LastSelectControl == this.sortListView1) && (this.sortListView1.SelectedIndices.Count == 1))
			{
				hasFile = this.CheckSelectItemIsFile(this.sortListView1.SelectedItems[0]);
			}
			this.ChangeControlEnabled(hasFile);
		}
		/// <summary>
		/// クリップボードから貼り付け選択時の処理
		/// </summary>
		private void OnEditPaste()
		{
			// CopyfromClipBoard pastes into the folder selected in the tree and then reloads the
			// list.
			this.CopyfromClipBoard();
			bool hasFile = false;
			if ((this.LastSelectControl == this.sortListView1) && (this.sortListView1.SelectedIndices.Count == 1))
			{
				hasFile = this.CheckSelectItemIsFile(this.sortListView1.SelectedItems[0]);
			}
			this.ChangeControlEnabled(hasFile);
		}
		/// <summary>
		/// フォルダへコピー／移動選択時の処理
		/// </summary>
		/// <param name="isMove"></param>
		private void OnEditCopyToFolder(bool isMove)
		{
			//フォルダ選択ダイアログを開き場所を選ぶ
			FolderBrowserDialog fileFolderDlg = new FolderBrowserDialog();
			string itemName = string.Empty;
			// The dialog text names the single item, or for several items formats their count into
			// the resource text. Example: three selected items pass 3 to the format string.
			if (this.sortListView1.SelectedItems.Count == 1)
			{
				itemName = this.sortListView1.SelectedItems[0].Text;
			}
			else
			{
				itemName = string.Format(this.ForFolderAny, this.sortListView1.SelectedItems.Count);
			}
			if (isMove)
			{
				fileFolderDlg.Description = string.Format(this.MoveforFolder, itemName);
			}
			else
			{
				fileFolderDlg.Description = string.Format(this.CopyforFolder, itemName);
			}
			// The dialog opens at the folder selected in the tree and offers a new-folder button.
			fileFolderDlg.RootFolder = Environment.SpecialFolder.Desktop;
			fileFolderDlg.SelectedPath = treeViewExplorer.ChangeRealPath();
			fileFolderDlg.ShowNewFolderButton = true;
			if (fileFolderDlg.ShowDialog() == DialogResult.OK)
			{
				// A null Tag means no real folder is shown, so nothing is copied or moved even
				// after OK.
				if (this.sortListView1.Tag != null)
				{
					if (isMove)
					{
						//Moveフォルダ
						this.MoveItem(this.treeViewExplorer.ChangeRealPath(), this.sortListView1.SelectedItems, fileFolderDlg.SelectedPath);
					}
					else
					{
						//Copyフォルダ
						this.CopyItem(this.treeViewExplorer.ChangeRealPath(), this.sortListView1.SelectedItems, fileFolderDlg.SelectedPath);
					}
				}
			}
			fileFolderDlg.Dispose();
		}
		/// <summary>
		/// すべて選択する選択時の処理
		/// </summary>
		private void OnEditSelectAll()
		{
			// Selecting items one by one raises SelectedIndexChanged for each, and each raise
			// recomputes states and status text.
			foreach (ListViewItem item in this.sortListView1.Items)
			{
				item.Selected = true;
			}
		}
		/// <summary>
		/// メニューブックマーク登録項目選択時の処理
		/// </summary>
		private void OnBookmarkAdd()
		{
			//Bookmark最大数拡張により処理タイミングを変更
			if (this.BMList.Count >= BookMarkMax)
			{
				// At the limit nothing is added; ChangeControlEnabled also keeps the add buttons
				// disabled there.
				return;
			}

			TreeNode addNode = null;
			// From the list, the single selected item is looked up by its text among the children
			// of the folder selected in the tree, and nothing is added if the lookup yields null;
			// from the tree, or from the list with nothing selected, the selected tree folder is
			// used.
			if ((this.LastSelectControl == this.sortListView1) && (this.sortListView1.SelectedItems.Count == 1))
			{
				//選択しているListViewItemのNodeをBMマークリストに入力する
				addNode = this.treeViewExplorer.NodeFromName(this.treeViewExplorer.SelectedNode, sortListView1.SelectedItems[0].Text);
			}
			else if (
				(this.LastSelectControl == this.treeViewExplorer) ||
				(this.LastSelectControl == this.sortListView1) && (this.sortListView1.SelectedItems.Count == 0)
				)
			{
				//選択しているNodeをBMマークリストに入力する
				addNode = this.treeViewExplorer.SelectedNode;
			}
			if (addNode != null)
			{
				try
				{
					// Display names are dictionary keys, so a clash gets a number. Example: with
					// "Docs" and "Docs (1)" present, the new key is "Docs (2)". The value stored
					// is the node's real path.
					string key = addNode.Text;
					int j = 1;
					while (this.BMList.ContainsKey(key))
					{
						key = string.Format("{0} ({1})", addNode.Text, j.ToString());
						j++;
					}
					this.BMList.Add(key, this.treeViewExplorer.ChangeRealPath(addNode));
				}
				catch (ArgumentException)
				{
					// BookmarkListに登録済みの場合は追加処理を行わない
				}

				// Rebuilding the tree also recomputes menu states through ChangeControlEnabled.
				this.ResetBookmarks();
			}
		}
		/// <summary>
		/// メニューブックマーク削除項目選択時の処理
		/// </summary>
		private void OnBookmarkDelete()
		{
			//BookMarkListから該当するパスを削除
			TreeNode deleteNode = this.treeViewBookmark.SelectedNode;
			// The node's text is its key in BMList, so the displayed name identifies the entry
			// removed.
			if (deleteNode != null)
			{
				try
				{
					this.BMList.Remove(deleteNode.Text);
				}
				catch (ArgumentException)
				{
					// 指定したキーが見つからない場合は処理を行わない
				}
				this.ResetBookmarks();
			}
		}
		/// <summary>
		/// バージョン情報選択時の処理
		/// </summary>
		private void OnHelpVersion()
		{
			AboutBox frm = new AboutBox();

			// Shown modally and disposed once closed.
			frm.ShowDialog();

			frm.Dispose();
		}
		#endregion

		#region Common
		/// <summary>
		/// ユーザーインターフェース（メニュー・ツールバー）のコントロールの有効／無効を設定
		/// </summary>
		/// <param name="isFile"></param>
		private void ChangeControlEnabled(bool isFile)
		{
			//ファイル開く、印刷、印刷プレビュー
			this.menuFileOpen.Enabled = isFile;
			// The isFile argument drives only Open, Print and Print Preview here and the folder
			// case of bookmark adding; every other state below comes from LastSelectControl, the
			// tree node's FolderInfo flags, and the list's selection and Tag.
			this.toolFileOpen.Enabled = isFile;
			this.menuFilePrint.Enabled = isFile;
			this.toolFilePrint.Enabled = isFile;
			this.menuFilePrintPreview.Enabled = isFile;
			this.toolFilePrintPreview.Enabled = isFile;

			//フォルダ新規作成
			bool foldernew = false;
			// New folder: with the tree active the selected node must accept pastes; with the list
			// active a real folder must be shown.
			if ((this.LastSelectControl == this.treeViewExplorer) &&
				(this.treeViewExplorer.SelectedNode != null) &&
				(this.treeViewExplorer.GetNodeTagInfo(this.treeViewExplorer.SelectedNode).IsPaste))
			{
				foldernew = true;
			}
			else if ((this.LastSelectControl == this.sortListView1) && (this.sortListView1.Tag != null))
			{
				foldernew = true;
			}
			this.menuFileNewFolder.Enabled = foldernew;
			this.toolNewFolder.Enabled = foldernew;

			//ファイル（フォルダ）削除
			bool filedel = false;
			// Delete: the tree node must allow name editing; in the list at least one item must be
			// selected in a real folder.
			if ((this.LastSelectControl == this.treeViewExplorer) &&
				(this.treeViewExplorer.SelectedNode != null) &&
				(this.treeViewExplorer.GetNodeTagInfo(this.treeViewExplorer.SelectedNode).IsNameEdit))
			{
				filedel = true;
			}
			else if ((this.LastSelectControl == this.sortListView1) && (this.sortListView1.SelectedIndices.Count > 0) &&
				(this.sortListView1.Tag != null))
			{
				filedel = true;
			}
			this.menuFileDelete.Enabled = filedel;

			//　ファイル（フォルダ）名の変更
			bool filerename = false;
			// Rename uses the same tree test as Delete; in the list exactly one item must be
			// selected.
			if ((this.LastSelectControl == this.treeViewExplorer) &&
				(this.treeViewExplorer.SelectedNode != null) &&
				(this.treeViewExplorer.GetNodeTagInfo(this.treeViewExplorer.SelectedNode).IsNameEdit))
			{
				filerename = true;
			}
			else if ((this.LastSelectControl == this.sortListView1)
				 && (this.sortListView1.SelectedIndices.Count == 1) && (this.sortListView1.Tag != null))
			{
				filerename = true;
			}
			this.menuFileRename.Enabled = filerename;

			//sortListView1編集
			bool listViewLabelEnable = true;	//sortListView1編集
			if (this.LastSelectControl == this.sortListView1)
			{
				if (this.sortListView1.Tag == null)
				{
					listViewLabelEnable = true;
				}
			}
			this.sortListView1.LabelEdit = listViewLabelEnable; //sortListView1編集

			// 文書のコピー
			bool copycontents = false;
			// Copy, Cut and Paste follow the same pattern with the IsCopy, IsCut and IsPaste
			// flags; in the list Copy and Cut need a selection, Paste needs only a shown folder,
			// and Paste also needs CanPaste in every case.
			if ((this.LastSelectControl == this.treeViewExplorer) &&
				(this.treeViewExplorer.SelectedNode != null) &&
				(this.treeViewExplorer.GetNodeTagInfo(this.treeViewExplorer.SelectedNode).IsCopy))
			{
				copycontents = true;
			}
			else if ((this.LastSelectControl == this.sortListView1)
				 && (this.sortListView1.SelectedIndices.Count >= 1) && (this.sortListView1.Tag != null))
			{
				copycontents = true;
			}
			this.menuEditCopy.Enabled = copycontents;

			// 文書の切り取り
			bool cutcontents = false;
			if ((this.LastSelectControl == this.treeViewExplorer) &&
				(this.treeViewExplorer.SelectedNode != null) &&
				(this.treeViewExplorer.GetNodeTagInfo(this.treeViewExplorer.SelectedNode).IsCut))
			{
				cutcontents = true;
			}
			else if ((this.LastSelectControl == this.sortListView1)
				 && (this.sortListView1.SelectedIndices.Count >= 1) && (this.sortListView1.Tag != null))
			{
				cutcontents = true;
			}
			this.menuEditCut.Enabled = cutcontents;

			// クリブボードからの貼り付け
			bool pastecontents = false;
			if ((this.LastSelectControl == this.treeViewExplorer) &&
				(this.treeViewExplorer.SelectedNode != null) &&
				(this.treeViewExplorer.GetNodeTagInfo(this.treeViewExplorer.SelectedNode).IsPaste))
			{
				pastecontents = true;
			}
			else if ((this.LastSelectControl == this.sortListView1)
				 && (this.sortListView1.Tag != null))
			{
				pastecontents = true;
			}
			this.menuEditPaste.Enabled = pastecontents && this.CanPaste;

			// フォルダへコピー／移動
			bool copyMoveToFolder = false;
			// Copy to folder and Move to folder are offered only from the list, with a selection
			// in a real folder.
			if ((this.LastSelectControl == this.sortListView1) &&
				(this.sortListView1.SelectedIndices.Count > 0) &&
				(this.sortListView1.Tag != null))
			{
				copyMoveToFolder = true;
			}
			this.menuEditMoveToFolder.Enabled = copyMoveToFolder;
			this.menuEditCopyToFolder.Enabled = copyMoveToFolder;

			//BookMarkへの追加　登録ボタン
			bool blMarkAdd = false;
			// A bookmark can be added only for a folder whose full path is not already a value in
			// BMList; from the list the single selected item must not be a file and its Tag path
			// is the one compared. The count limit applies in both cases. Example: with a maximum
			// of 10 and 10 entries, both add buttons stay off.
			if (this.LastSelectControl == this.treeViewExplorer)
			{
				//FolderTreeが選択されている場合
				TreeNode currnt = this.treeViewExplorer.SelectedNode;
				Win32shell.FolderInfo folderInfo = this.treeViewExplorer.GetNodeTagInfo(currnt);
				if (currnt != null)
				{
					//ブックマークの重複を防ぐため現在のフォルダがブックマークに登録されていないかどうか
					blMarkAdd = !this.BMList.ContainsValue(folderInfo.FullPath);
				}
			}
			else if (this.LastSelectControl == this.sortListView1 && ((sortListView1.SelectedItems != null) &&
				sortListView1.SelectedItems.Count == 1) && !isFile)
			{
				//選択項目が１であり、そしてそれがファイルではない（つまりフォルダの場合）
				blMarkAdd = !this.BMList.ContainsValue(sortListView1.SelectedItems[0].Tag.ToString());
			}

			menuBookmarkAdd.Enabled = blMarkAdd && (BMList.Count < BookMarkMax);
			toolBookmarkAdd.Enabled = blMarkAdd && (BMList.Count < BookMarkMax);

			//BookMarkからの削除
			bool blMarkRemove = false;
			// Removing needs the bookmark tree active and a selected node other than the root.
			if ((this.LastSelectControl == this.treeViewBookmark) &&
				(this.treeViewBookmark.SelectedNode != null) &&
				(this.treeViewBookmark.Nodes[0] != this.treeViewBookmark.SelectedNode))
			{
				//メニュー中のBookmarkが選択中で、BookMarkノードのみでない場合
				blMarkRemove = true;
			}

			menuBookmarkRemove.Enabled = blMarkRemove;
			toolBookmarkRemove.Enabled = blMarkRemove;

		}
		/// <summary>
		/// ツールバー押下時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Separators and other non-button items are ignored. Most buttons click their menu
			// item so menu and toolbar run the same handler; the navigation buttons have no menu
			// item and call their handlers directly.
			ToolStripButton clickedToolButton = e.ClickedItem as ToolStripButton;
			if (clickedToolButton == null)
			{
				return;
			}

			if (clickedToolButton == this.toolFileNew)
			{
				this.menuFileNew.PerformClick();
			}
			else if (clickedToolButton == this.toolFileOpen)
			{
				this.menuFileOpen.PerformClick();
			}
			else if (clickedToolButton == this.toolFilePrint)
			{
				this.menuFilePrint.PerformClick();
			}
			else if (clickedToolButton == this.toolFilePrintPreview)
			{
				this.menuFilePrintPreview.PerformClick();
			}
			else if (clickedToolButton == this.toolNavBack)
			{
				this.OnFolderBack();
			}
			else if (clickedToolButton == this.toolNavForward)
			{
				this.OnFolderFoward();
			}
			else if (clickedToolButton == this.toolGoToParent)
			{
				this.OnMoveParent();
			}
			else if (clickedToolButton == this.toolNewFolder)
			{
				this.menuFileNewFolder.PerformClick();
			}
			else if (clickedToolButton == this.toolBookmarkAdd)
			{
				this.menuBookmarkAdd.PerformClick();
			}
			else if (clickedToolButton == this.toolBookmarkRemove)
			{
				this.menuBookmarkRemove.PerformClick();
			}
		}
		#endregion

		#region ツールバー

		/// <summary>
		/// 戻るボタン
		/// </summary>
		///
		private void OnFolderBack()
		{
			//リストが2：現在表示（BackList[num-1]、戻り先1（BackList[num-2]）の場合は処理無し
			if (BackList.Count < 2)
			{
				return;
			}

			// The last entry is the current folder, so the Back target is the one before it.
			TreeNode back = BackList[BackList.Count - 2];		//戻り先パス
			TreeNode current = (TreeNode)((Control)sortListView1).Tag;	//現在のパス

			if (back != null)
			{
				try
				{
					//移動できるかどうかのチェック
					string backPath = back.FullPath;

					// The flag keeps OnMoveFolder, reached through AfterSelect, from pushing the
					// target and clearing FowardList during this step.
					isFolderMoveByUser = true;		//履歴クリアを抑制

					//戻り先へTreeView位置を移動（但し戻り先のツリーと現在のツリーが連動している保障はない）
					((TreeView)treeViewExplorer).SelectedNode = back;

					isFolderMoveByUser = false;

					// The folder being left goes onto FowardList so Forward can return to it.
					FowardList.Add(current);	//現在位置を次へ履歴に追加
					toolNavForward.Enabled = true;	//もし関数冒頭で無効にされていても復活する
				}
				catch
				{
					// On failure the lists stay as they were and the message names the folder that
					// could not be reached.
					MessageBox.Show(string.Format(BackMessage, "'" + back.Text + "' "), BackMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return;
				}
			}
			// Dropping the last entry makes the Back target the new current entry. Example: [A, B,
			// C] becomes [A, B], B being current, and Back stays enabled only while two or more
			// entries remain.
			BackList.RemoveAt(BackList.Count - 1);			//一つで戻る
			toolNavBack.Enabled = (BackList.Count >= 2);	//抹消したために戻るリストがなくなった場合、戻るボタンを押せないように制御
		}

		/// <summary>
		/// 次へボタン
		/// </summary>
		///
		private void OnFolderFoward()
		{
			//リストが空ならば処理なし
			if (FowardList.Count < 1)
			{
				return;
			}

			// The last entry of FowardList is the next Forward target; the current folder comes
			// from the list's Tag.
			TreeNode foward = FowardList[FowardList.Count - 1]; //次へ移動先
			TreeNode current = (TreeNode)((Control)sortListView1).Tag;  //現在のパス

			if (foward != null)
			{
				try
				{
					//移動できるかどうかのチェック
					string fowardPath = foward.FullPath;

					isFolderMoveByUser = true;      //履歴クリアを抑制

					//次へ移動先へTreeView位置を移動（但し移動先のツリーと現在のツリーが連動している保障はない）
					((TreeView)treeViewExplorer).SelectedNode = foward;

					isFolderMoveByUser = false;

					// The folder moved to is pushed onto BackList as its new current entry, so Back
					// returns to the folder that was current before the Forward step.
					BackList.Add(foward);  //現在位置を戻る履歴に追加
					toolNavBack.Enabled = true; //もし関数冒頭で無効にされた時にツールボタンなどを復活させる
				}
				catch
				{
					MessageBox.Show(string.Format(BackMessage, "'" + foward.Text + "' "), BackMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return;
				}
			}
			// Example: BackList [A, B] and FowardList [C]; Forward selects C, BackList becomes [A,
			// B, C], FowardList is empty and Forward is disabled.
			FowardList.RemoveAt(FowardList.Count - 1);          //一つですすめる
			toolNavForward.Enabled = (FowardList.Count >= 1);   //次へリストがなくなった場合、ボタンを押せないように制御
		}

		/// <summary>
		/// ツールバー移動ヒストリ
		/// </summary>
		/// <param name="newPlaceNode"></param>
		private void OnMoveFolder(TreeNode newPlaceNode)
		{
			//選択制御変更を幾つか制御するために作ったフラグが立っていない場合新たに追加する
			if (!isFolderMoveByUser)
			{
				// A fresh navigation appends the node, enables Back once two entries exist and
				// discards the forward branch. Example: BackList [A, B] with FowardList [C], then
				// selecting D gives [A, B, D] and an empty FowardList.
				BackList.Add(newPlaceNode);
				toolNavBack.Enabled = (BackList.Count > 1);
				FowardList.Clear();
				toolNavForward.Enabled = false;
			}
		}

		/// <summary>
		/// 上の階層へボタン
		/// </summary>
		private void OnMoveParent()
		{
			// Selecting the parent runs the normal AfterSelect path, so the list reloads and the
			// history records the step; focusing the tree then makes it the active pane.
			TreeNode currentSelected = ((TreeView)treeViewExplorer).SelectedNode;
			if (currentSelected.Parent != null)
			{
				//親フォルダへ移動
				((TreeView)treeViewExplorer).SelectedNode = currentSelected.Parent;
			}
			((TreeView)treeViewExplorer).Focus();
		}
		#endregion


		#region ファイル・フォルダ操作
		/// <summary>
		/// ファイル・フォルダのクリップボードへの格納処理
		/// </summary>
		/// <param name="cut"></param>
		private void CopytoClipBoard(bool cut)
		{
			// Without a tree selection nothing is stored, even from the list, because list paths
			// are built from the tree folder.
			TreeNode currnt = this.treeViewExplorer.SelectedNode;
			if (currnt == null)
			{
				return;
			}

			ClipboardInfo clipboardInfo = new ClipboardInfo();
			clipboardInfo.isCut = cut;

			// From the tree a single path is stored, and only when the node allows copy or cut.
			if (this.LastSelectControl == this.treeViewExplorer)
			{
				Win32shell.FolderInfo folderInfo = this.treeViewExplorer.GetNodeTagInfo(currnt);
				if (!folderInfo.IsCopy && !folderInfo.IsCut)
				{
					return;
				}

				string fromPath = this.treeViewExplorer.ChangeRealPath(currnt);
				clipboardInfo.pathNames.Add(fromPath);
			}
			else if (this.LastSelectControl == this.sortListView1
				&& this.sortListView1.Tag != null)
			{
				if (this.sortListView1.SelectedItems.Count >= 1)
				{
					// Each selected name is joined to the shown folder. Example: folder "C:\Docs"
					// with items "a" and "b" stores "C:\Docs\a" and "C:\Docs\b".
					string fromPath = this.treeViewExplorer.ChangeRealPath(currnt);
					foreach (ListViewItem item in this.sortListView1.SelectedItems)
					{
						//１つずつを分解してクリップボードに格納しておく
						clipboardInfo.pathNames.Add(fromPath + Path.DirectorySeparatorChar + item.Text);
					}
				}
			}
			else
			{
				// From any other pane, such as bookmarks or recent files, the clipboard is left
				// unchanged.
				return;
			}

			//クリップボードへ文字列を格納
			DataObject data = new DataObject(this.ClipboardFormat.Name, clipboardInfo);
			// Replaces whatever the clipboard held; with copy set to true the data stays available
			// after this program exits.
			Clipboard.SetDataObject(data, true);
		}
		/// <summary>
		/// ファイル・フォルダのクリップボードからの取得
		/// </summary>
		private void CopyfromClipBoard()
		{
			// With the list active but showing no real folder there is no destination, so nothing
			// is pasted.
			if (this.LastSelectControl == this.sortListView1 && this.sortListView1.Tag == null)
			{
				return;
			}

			TreeNode currnt = this.treeViewExplorer.SelectedNode;
			// The destination is the tree selection, which must accept pastes, and the clipboard
			// must hold this form's format.
			if ((currnt != null) && this.treeViewExplorer.GetNodeTagInfo(currnt).IsPaste)
			{
				//クリップボードから文字列の取得
				IDataObject data = Clipboard.GetDataObject();
				if (data.GetDataPresent(this.ClipboardFormat.Name))
				{
					ClipboardInfo clipboardInfo = data.GetData(this.ClipboardFormat.Name) as ClipboardInfo;

					bool result;
					// A cut moves the paths and clears the clipboard so they cannot be moved
					// twice; a copy keeps the clipboard after success so it can be pasted again
					// and clears it only on failure.
					if (clipboardInfo.isCut)
					{
						// The trailing separator is harmless to the copy test, since PathEquals
						// ignores one trailing separator: "C:\Docs\" still matches a source in
						// "C:\Docs".
						string toPath = this.treeViewExplorer.ChangeRealPath() + Path.DirectorySeparatorChar;
						result = this.MoveItem(clipboardInfo.pathNames, toPath);
						//クリップボードをクリア
						Clipboard.Clear();
					}
					else
					{
						string toPath = this.treeViewExplorer.ChangeRealPath() + Path.DirectorySeparatorChar;
						result = this.CopyItem(clipboardInfo.pathNames, toPath);
						if (!result)
						{
							//クリップボードをクリア
							Clipboard.Clear();
						}
					}

					// The list is reloaded from the destination folder to show the result.
					DirectoryInfo dirs = new DirectoryInfo(this.treeViewExplorer.ChangeRealPath());
					this.FileList(dirs);
				}
			}
		}
		/// <summary>
		/// 　ファイル一覧表示
		/// </summary>
		/// <param name="dirs"></param>
		private void FileList(DirectoryInfo dirs)
		{
			// The folder watcher stays off while the list is rebuilt; UpdateWatchPath turns it
			// back on for the list's Tag folder.
			this.fileSystemWatcher1.EnableRaisingEvents = false;
			this.sortListView1.BeginUpdate();
			this.sortListView1.Items.Clear();
			// Set before the folder is read, so the go-to-parent button and the drag rule follow
			// the new folder even if reading fails.
			this.DisplayFolderName = dirs.FullName;
			try
			{
				//フォルダ一覧表示
				DirectoryInfo[] dir = dirs.GetDirectories();
				// Folders come first, then files grouped by extension in fileExtensions order; the
				// search pattern is "*" plus the extension, so other files are never listed.
				foreach (DirectoryInfo di in dir)
				{
					this.FileListAdd(di);
				}

				//ファイル一覧表示
				foreach (string extension in this.fileExtensions)
				{
					FileInfo[] files = dirs.GetFiles("*" + extension);
					foreach (FileInfo fi in files)
					{
						this.FileListAdd(fi);
					}
				}
			}
			catch (Exception ex)
			{
				// An error such as denied access stops the listing at that point; rows already
				// added stay and EndUpdate still runs.
				Quadetix.LayoutUtilities.Common.Trace.Customize.TraceData(TraceEventType.Warning, 0, ex);
			}
			this.sortListView1.EndUpdate();

			//マイドキュメントの対象フォルダが変わるのでウォッチ対象も
			UpdateWatchPath();
		}
		/// <summary>
		/// 　ファイル一覧表示
		/// </summary>
		/// <param name="fileFullPaths"></param>
		private void FileList(List<string> fileFullPaths)
		{
			this.fileSystemWatcher1.EnableRaisingEvents = false;
			this.sortListView1.BeginUpdate();
			this.sortListView1.Items.Clear();
			// An empty folder name disables the go-to-parent button and dragging out of the list.
			this.DisplayFolderName = string.Empty;
			foreach (string fileFullPath in fileFullPaths)
			{
				try
				{
					//ファイル一覧表示
					FileInfo fi = new FileInfo(fileFullPath);
					// FileListAdd skips files that no longer exist; a path FileInfo cannot take
					// falls into the catch and is shown by name only.
					this.FileListAdd(fi);
				}
				catch
				{
					//フォルダだったりネットワークパスなので強制的にパスのみ表示
					this.FileListAdd(fileFullPath);
				}
			}
			this.sortListView1.EndUpdate();

			// The watcher is pointed at the list's Tag folder if it still holds one.
			UpdateWatchPath();
		}
		/// <summary>
		/// ListViewに表示するファイルのアイコンをリスト化
		/// </summary>
		private void CreateFileListImageList()
		{
			// Images after index 1 are removed so only the two designer images remain, then the
			// system directory's icon is added as image 2, the folder image used by FileListAdd.
			for (int i = this.imageListFileList.Images.Count - 1; i > 1; i--)
			{
				//フォルダ・ファイルのみベースアイコンの関係で一端削除
				this.imageListFileList.Images.RemoveAt(i);
			}

			Icon icon = ImageListController.GetFileIcon(Environment.SystemDirectory);
			if (icon != null)
			{
				//フォルダのベースアイコン
				this.imageListFileList.Images.Add(icon);
			}
		}
		/// <summary>
		/// FileSystemWatcherで監視しているフォルダを変更する
		/// </summary>
		private void UpdateWatchPath()
		{
			// The watched path is the real path of the Tag node; if setting it fails, the watcher
			// stays off, as FileList left it.
			if (this.sortListView1.Tag != null)
			{
				try
				{
					this.fileSystemWatcher1.Path = this.treeViewExplorer.ChangeRealPath((TreeNode)this.sortListView1.Tag);
					this.fileSystemWatcher1.EnableRaisingEvents = true;
				}
				catch
				{
					//処理なし
				}
			}
		}
		/// <summary>
		/// 見つかったフォルダの名前をファイルのリストに追加
		/// </summary>
		/// <param name="di"></param>
		private void FileListAdd(DirectoryInfo di)
		{
			// System folders are never listed, and hidden ones only when the tree shows hidden
			// folders; folders leave the size column empty and use image 2.
			if ((di != null) && ((di.Attributes & FileAttributes.System) != FileAttributes.System))
			{
				if ((this.treeViewExplorer.HiddenFolderDisplay) ||
					((di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden))
				{
					ListViewItem li = new ListViewItem(di.Name);
					li.SubItems.Add(di.LastWriteTime.ToString("yyyy/MM/dd HH:mm"));
					li.SubItems.Add(string.Empty);
					li.ImageIndex = 2;

					//フルパスを結果に表示
					li.Tag = di.FullName;
					this.sortListView1.Items.Add(li);
				}
			}
		}
		/// <summary>
		/// 見つかったファイルの名前をファイルのリストに追加
		/// </summary>
		/// <param name="fi"></param>
		private void FileListAdd(FileInfo fi)
		{
			if ((fi != null) && fi.Exists)
			{
				ListViewItem li = new ListViewItem(fi.Name);
				li.SubItems.Add(fi.LastWriteTime.ToString("yyyy/MM/dd HH:mm"));
				// Sizes are rounded up to whole kilobytes. Example: 1 byte gives 1 KB, 1024 bytes
				// 1 KB, 1025 bytes 2 KB, and an empty file 0 KB.
				int kb = (int)System.Math.Ceiling((double)fi.Length / 1024);
				li.SubItems.Add(string.Format("{0} KB", kb));

				li.ImageIndex = -1;
				// The image index is the position of the matching extension, compared in upper
				// case so case is ignored; an unmatched extension leaves -1, meaning no image.
				for (int i = 0; i < this.fileExtensions.Length; i++)
				{
					if (fi.Extension.ToUpper() == (this.fileExtensions[i]).ToUpper())
					{
						li.ImageIndex = i;
						break;
					}
				}

				//フルパスを結果に表示
				li.Tag = fi.FullName;
				this.sortListView1.Items.Add(li);
			}
		}
		/// <summary>
		/// 見つかった最近使用したファイルのパスコンテナ対応
		/// </summary>
		/// <param name="path"></param>
		private void FileListAdd(string path)
		{
			// Entries that FileInfo could not take get their file name and path only, with empty
			// date and size cells.
			if (path != null && path != string.Empty)
			{
				try
				{
					ListViewItem li = new ListViewItem(Path.GetFileName(path));
					li.SubItems.Add(string.Empty);
					li.SubItems.Add(string.Empty);

					li.ImageIndex = -1;

					//フルパスを結果に表示
					li.Tag = path;
					this.sortListView1.Items.Add(li);
				}
				catch
				{
					//追加できないパスは表示しない
				}
			}
		}
		/// <summary>
		/// listViewのダブルクリック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sortListView1_DoubleClick(object sender, System.EventArgs e)
		{
			this.sortListView1_ItemExecute();
		}
		/// <summary>
		/// ListViewに掲載されているアイテムを開く
		/// </summary>
		private void sortListView1_ItemExecute()
		{
			// Acts only when exactly one item is selected.
			if (this.sortListView1.SelectedItems.Count == 1)
			{
				//Openが選択された場合
				string itemname = this.sortListView1.SelectedItems[0].Text;

				// A file opens in the editor with its full path; a folder is opened by expanding
				// the shown folder's node and selecting the child with the same name, which
				// reloads the list through AfterSelect.
				if (this.CheckSelectItemIsFile(this.sortListView1.SelectedItems[0]))
				{
					//編集ソフトを起動
					this.OpenFile(this.sortListView1.SelectedItems[0].Tag.ToString());
				}
				else if (itemname != string.Empty && this.sortListView1.Tag != null)
				{
					//エクスプローラのtreeviewにも反映するように
					TreeNode tn = (TreeNode)this.sortListView1.Tag;
					tn.Expand();
					this.treeViewExplorer.SelectedNode = this.treeViewExplorer.NodeFromName(tn, itemname);
					if (this.treeViewExplorer.SelectedNode != null)
					{
						this.treeViewExplorer.SelectedNode.Expand();
					}
				}
			}
		}
		/// <summary>
		/// ListViewにフォーカスが合った場合
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sortListView1_Enter(object sender, System.EventArgs e)
		{
			// Entering the list makes it the active pane; file commands are on only with exactly
			// one file selected.
			this.LastSelectControl = this.sortListView1;

			bool hasFile = false;
			if (this.sortListView1.SelectedIndices.Count == 1)
			{
				hasFile = this.CheckSelectItemIsFile(this.sortListView1.SelectedItems[0]);
			}
			this.ChangeControlEnabled(hasFile);
		}
		/// <summary>
		/// ListViewのラベル編集開始
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sortListView1_BeforeLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			// Same as for the tree: clipboard and Select All items are off while a name is typed.
			this.menuEditCut.Enabled = false;
			this.menuEditCopy.Enabled = false;
			this.menuEditPaste.Enabled = false;
			this.menuEditSelectAll.Enabled = false;
		}
		/// <summary>
		/// ListViewのラベルが変更された場合
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sortListView1_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			// States are recomputed for the edited item before the new name is checked, even if
			// the edit is then cancelled.
			this.ChangeControlEnabled(this.CheckSelectItemIsFile(this.sortListView1.Items[e.Item]));
			this.menuEditSelectAll.Enabled = true;

			//ラベル編集が単純に空白値で入っていないか
			if (e.Label != null)
			{
				// Renaming needs a selected tree folder; without one the edit is cancelled.
				TreeNode tn = this.treeViewExplorer.SelectedNode;
				if (tn == null)
				{
					//元フォルダが存在しない場合
					//元に戻す
					e.CancelEdit = true;
					return;
				}

				//文字列のチェック
				bool canBegin = true;
				// Only a truly empty name is refused here; the text is not trimmed.
				if ((e.Label) != string.Empty)
				{
					ListViewItem changeitem = this.sortListView1.Items[e.Item];
					// For a file, invalid characters show a message, and a name without a known
					// extension asks for confirmation, where No refuses it; for a folder only
					// invalid characters are checked.
					if (this.CheckSelectItemIsFile(changeitem))
					{
						//無効文字を含んでいないこと
						if (e.Label.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
						{
							MessageBox.Show(this.NameChangeStringMessage, this.NameChangeMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
							canBegin = false;
						}
						else
						{
							//有効拡張子であること
							bool extensionExist = false;
							foreach (string extension in this.fileExtensions)
							{
								// This checks that the new name ends with a known extension,
								// ignoring case. LastIndexOf finds the last occurrence, so a name
								// with the extension both inside and at the end still matches. A
								// label shorter than the extension never matches.
								if (e.Label.Length >= extension.Length && (e.Label.ToUpper()).LastIndexOf((extension).ToUpper()) == e.Label.Length - extension.Length)
								{
									extensionExist = true;
									break;
								}
							}
							if ((!extensionExist) &&
								(MessageBox.Show(this.NameChangeExtensionMessage, this.NameChangeMessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No))
							{
								canBegin = false;
							}
						}
					}
					else
					{
						//無効文字を含んでいないこと
						if (e.Label.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
						{
							MessageBox.Show(this.NameChangeStringMessage, this.NameChangeMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
							canBegin = false;
						}
					}

					if (canBegin)
					{
						// Renames through the item's Tag path; the row keeps its old Tag, and the
						// folder watcher's rename event rebuilds the list with the new name.
						canBegin = RenameFile(changeitem.Tag.ToString(), e.Label);
					}
				}
				else
				{
					canBegin = false;
				}

				if (!canBegin)
				{
					//ファイル拡張子、文字禁止の確認に失敗
					//　元に戻し強制的に名前編集開始
					e.CancelEdit = true;
					// Cancelling restores the old text and reopening the editor keeps the user in
					// it until a valid name is given or the edit is cancelled.
					this.sortListView1.Items[e.Item].BeginEdit();
				}
			}


		}
		/// <summary>
		/// listViewへドロップされた時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sortListView1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// 表示中のフォルダがない場合は処理しない
			if (((Control)this.sortListView1).Tag == null)
			{
				// Without a shown folder there is no destination for the drop.
				return;
			}

			if (e.Data.GetDataPresent(typeof(TreeNode)) || e.Data.GetDataPresent(typeof(List<ListViewItem>)))
			{
				// マウスポインタ位置の場所を取る
				Point targetPoint = ((Control)this.sortListView1).PointToClient(new Point(e.X, e.Y));
				// The item under the pointer picks the destination: a folder item is the
				// destination, while a file item or empty space means the shown folder. Example:
				// dropping on folder "Sub" in "C:\Docs" targets "C:\Docs\Sub"; dropping on a file
				// targets "C:\Docs".
				ListViewItem targetItem = this.sortListView1.GetItemAt(targetPoint.X, targetPoint.Y);

				if (e.Data.GetDataPresent(typeof(TreeNode)))
				{
					TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
					if (draggedNode != null)
					{
						// ドラッグされたノードをマウスポインタ位置のノードに追加
						string selectedPath = this.treeViewExplorer.ChangeRealPath(draggedNode);
						string targetPath = string.Empty;
						if (targetItem == null || this.CheckSelectItemIsFile(targetItem))
						{
							targetPath = this.treeViewExplorer.ChangeRealPath();
						}
						else
						{
							targetPath = targetItem.Tag.ToString();
						}

						if (Control.ModifierKeys == Keys.Control)
						{
							// Copies of a dragged tree folder always allow renaming on collision.
							CopyItem(selectedPath, targetPath, true);
						}
						else
						{
							MoveItem(selectedPath, targetPath);
						}
					}
				}
				else if (e.Data.GetDataPresent(typeof(List<ListViewItem>)))
				{
					List<ListViewItem> items = (List<ListViewItem>)e.Data.GetData(typeof(List<ListViewItem>));
					string selectedPath = this.treeViewExplorer.ChangeRealPath();
					string targetPath = string.Empty;
					if (targetItem == null || this.CheckSelectItemIsFile(targetItem))
					{
						targetPath = selectedPath;
					}
					else
					{
						targetPath = targetItem.Tag.ToString();
					}

					if (Control.ModifierKeys == Keys.Control)
					{
						// These copies go through PathEquals in CopyItem, so copying into the
						// shown folder itself produces renamed copies.
						CopyItem(selectedPath, items, targetPath);
					}
					else
					{
						MoveItem(selectedPath, items, targetPath);
					}
				}

				//一覧更新
				DirectoryInfo dirs = new DirectoryInfo(this.treeViewExplorer.ChangeRealPath());
				// The list is reloaded from the tree folder after any accepted drop.
				this.FileList(dirs);
			}
		}
		/// <summary>
		/// ドラッグアンドドロップが始まった時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sortListView1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Accepts the same two payloads as the tree.
			if (e.Data.GetDataPresent(typeof(TreeNode)))
			{
				e.Effect = DragDropEffects.Move;
				return;
			}
			if (e.Data.GetDataPresent(typeof(List<ListViewItem>)))
			{
				e.Effect = DragDropEffects.Move;
			}
		}
		/// <summary>
		/// ドラッグで移動しつつあるとき
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sortListView1_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Effect != DragDropEffects.None)
			{
				e.Effect = (Control.ModifierKeys == Keys.Control) ? DragDropEffects.Copy : DragDropEffects.Move;
			}
		}
		/// <summary>
		/// ドラッグ開始時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sortListView1_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// The selected items are wrapped in a List<ListViewItem>, the type the drop handlers
			// look for.
			List<ListViewItem> items = new List<ListViewItem>();
			foreach (ListViewItem item in this.sortListView1.SelectedItems)
			{
				items.Add(item);
			}

			// Dragging starts only while a real folder is listed, so recent-file entries cannot be
			// dragged.
			if (!string.IsNullOrEmpty(this.DisplayFolderName))
			{
				((Control)this.treeViewExplorer).DoDragDrop(items, DragDropEffects.All);
			}
		}
		/// <summary>
		/// キーが押された時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sortListView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter opens the item, F2 starts renaming one selected item, and Delete works only
			// while a real folder is shown; DeleteItem ignores an empty selection.
			if (e.KeyCode == Keys.Return)		//選択項目名を実行
			{
				this.sortListView1_ItemExecute();
			}
			else if (e.KeyCode == Keys.F2)          //選択項目名の編集開始
			{
				if ((this.sortListView1.SelectedItems != null) &&
					this.sortListView1.SelectedItems.Count == 1 && this.sortListView1.LabelEdit)
				{
					this.sortListView1.SelectedItems[0].BeginEdit();
				}
			}
			else if (e.KeyCode == Keys.Delete)  //選択項目名の削除
			{
				if ((this.sortListView1.Tag != null))
				{
					this.DeleteItem(this.sortListView1.SelectedItems);
				}
			}
		}
		/// <summary>
		/// 選択したアイテムが変わった時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sortListView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// States are reset to the no-file case first and switched on further down only when
			// exactly one file is selected.
			this.ChangeControlEnabled(false);

			bool isDetailNone = true;
			if (this.sortListView1.SelectedItems.Count == 0)
			{
				if (this.sortListView1.Tag == null)
				{
					StringforStatusbar(string.Empty);
				}
				else
				{
					StringforStatusbar(this.treeViewExplorer.ChangeRealPath());
				}
			}
			else if (this.sortListView1.SelectedItems.Count == 1)
			{
				ListViewItem selectedItem = this.sortListView1.SelectedItems[0];
				string itemName = selectedItem.Text;
				string fileFullPath = selectedItem.Tag.ToString();
				StringforStatusbar(fileFullPath);

				if (this.CheckSelectItemIsFile(selectedItem))
				{
					this.ChangeControlEnabled(true);

					// 文書情報取得
					string printerName = string.Empty;
					string driverName = string.Empty;
					string paperName = string.Empty;
					string description = string.Empty;
					Image[] thumbnails = null;
					// Reads printer, driver, paper, description and thumbnails from the document;
					// if it returns false the detail pane is cleared below.
					if (Files.LoadDocumentProperties(fileFullPath, out printerName, out driverName, out paperName, out description, out thumbnails))
					{
						// サムネイル更新
						this.ReDrawThumbnails(thumbnails);

						this.label_PrinterName.Text = printerName;
						this.label_DriverName.Text = driverName;
						this.label_PaperName.Text = paperName;
						this.label_Description.Text = description;

						isDetailNone = false;
					}
				}
			}
			else
			{
				// For several items the status bar shows their count through the resource format
				// text.
				this.StringforStatusbar(string.Format(this.SelectAnyFilesMessage, this.sortListView1.SelectedItems.Count));
			}

			// Passing null disposes the previous boxes and images and leaves the panel empty.
			if (isDetailNone)
			{
				//	ファイル詳細クリアー
				this.ReDrawThumbnails(null);
				this.label_PrinterName.Text = string.Empty;
				this.label_DriverName.Text = string.Empty;
				this.label_PaperName.Text = string.Empty;
				this.label_Description.Text = string.Empty;
			}
		}
		/// <summary>
		/// ListViewのContextMenu
		/// </summary>
		/// <param name="bOpen"></param>
		/// <param name="bCut"></param>
		/// <param name="bCopy"></param>
		/// <param name="bPaste"></param>
		/// <param name="bDelete"></param>
		/// <param name="bNameChange"></param>
		private void MaskContextMenuFileList(bool bOpen, bool bCut, bool bCopy, bool bPaste, bool bDelete, bool bNameChange)
		{
			// Called when the list's context menu opens: one selected item enables all six entries
			// in a real folder, several disable Open and Rename, and none leaves only Paste.
			menuFileListOpen.Enabled = bOpen;
			menuFileListCut.Enabled = bCut;
			menuFileListCopy.Enabled = bCopy;
			menuFileListPaste.Enabled = bPaste;
			menuFileListDelete.Enabled = bDelete;
			menuFileListRename.Enabled = bNameChange;
		}
		/// <summary>
		/// ListviewのContextMenu_Opened
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void contextMenuFileList_Opened(object sender, EventArgs e)
		{
			// 右クリックによるコンテキストメニュー項目の無効化判定
			bool isEnableControlFileList = (this.sortListView1.Tag != null);

			//メニュー制御項目：		 Open				Cut CanEdit  Copy CanEdit  Paste && CanPaste    Delete        Rename
			if (this.sortListView1.SelectedItems.Count == 1)
			{
				//項目が１であるとき
				MaskContextMenuFileList(true, isEnableControlFileList, isEnableControlFileList, (isEnableControlFileList && this.CanPaste), isEnableControlFileList, isEnableControlFileList);
			}
			else if (this.sortListView1.SelectedItems.Count > 1)
			{
				//項目が２以上であるとき
				MaskContextMenuFileList(false, isEnableControlFileList, isEnableControlFileList, (isEnableControlFileList && this.CanPaste), isEnableControlFileList, false);
			}
			else
			{
				//何も選択されていないとき
				MaskContextMenuFileList(false, false, false, (isEnableControlFileList && this.CanPaste), false, false);
			}
		}
		#endregion

		#region サムネイル関連
		/// <summary>
		/// サムネイルの再描画
		/// </summary>
		/// <param name="thumbnails">サムネイル配列</param>
		private void ReDrawThumbnails(Image[] thumbnails)
		{
			// Gap between thumbnails and margin at each side, in pixels.
			int space = 5; // サムネイル間の隙間サイズ

			// サムネイルをクリアー
			this.splitContainerHorz3.Panel1.Controls.Clear();
			foreach (Control control in this.pictureBox_thumbnales)
			{
				// Each selection loads new thumbnail images, so the shown ones go with their boxes.
				((PictureBox)control).Image?.Dispose();
				control.Dispose();
			}
			this.pictureBox_thumbnales.Clear();

			// サムネイルの描画を抑制
			this.splitContainerHorz3.Panel1.SuspendLayout();
			// AutoScroll lets a tall stack of pages scroll within the panel.
			this.splitContainerHorz3.Panel1.AutoScroll = true;

			// サムネイル表示
			if (thumbnails != null && thumbnails.Length > 0)
			{
				// Widthの最大値を検出
				int iMaxWidth = 0;
				// Each box is the panel's display width less the margin on both sides, and the
				// widest image sets the scale.
				int width = this.splitContainerHorz3.Panel1.DisplayRectangle.Width - space * 2;

				foreach (Image image in thumbnails)
				{
					if (iMaxWidth < image.Width)
					{
						iMaxWidth = image.Width;
					}
				}

				// PictureBox配置
				float zoom = (float)width / (float)iMaxWidth;
				// The zoom fits the widest image into the box width and never enlarges. Example:
				// width 200 and widest image 400 give zoom 0.5, so a 400 by 300 page gets a
				// 150-pixel box. A widest width of 0 makes the float division infinite, which is
				// clamped to 1.
				if (zoom > 1.0f)
				{
					zoom = 1.0f;
				}
				for (int i = 0; i < thumbnails.Length; i++)
				{
					pictureBox_thumbnales.Add(new PictureBox());
					// Boxes are stacked top to bottom, each starting one gap below the previous
					// box.
					pictureBox_thumbnales[i].Top = (i > 0) ? pictureBox_thumbnales[i - 1].Bottom + space : 0;
					pictureBox_thumbnales[i].Left = space;
					pictureBox_thumbnales[i].Width = width;
					// Heights are rounded up, and Zoom size mode keeps each image's aspect ratio
					// inside its box.
					pictureBox_thumbnales[i].Height = (int)Math.Ceiling(thumbnails[i].Height * zoom);
					pictureBox_thumbnales[i].SizeMode = PictureBoxSizeMode.Zoom;
					pictureBox_thumbnales[i].Image = thumbnails[i];
					pictureBox_thumbnales[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					pictureBox_thumbnales[i].BackColor = this.splitContainerHorz3.Panel1.BackColor;

					// Clicks go to thumbnails_Click, which moves the 3D border that OnFilePrint
					// reads as the page.
					pictureBox_thumbnales[i].Click += new EventHandler(this.thumbnails_Click);
					this.splitContainerHorz3.Panel1.Controls.Add(pictureBox_thumbnales[i]);
				}

				//ユーザー設定によるラベルプリンタの場合は１つ目のラベルページを初期化
				if (UserSettings.Editor.IsLabelPrinter && this.pictureBox_thumbnales.Count > 0)
				{
					// For label printers the first page starts selected, so printing uses page 0
					// until another page is clicked.
					this.pictureBox_thumbnales[0].BorderStyle = BorderStyle.Fixed3D;
				}
			}

			// サムネイルの描画を抑制解除
			this.splitContainerHorz3.Panel1.ResumeLayout();
		}
		/// <summary>
		/// サムネイルクリック時に対象項目を見える位置にして、枠表示を設定する
		/// </summary>
		///<param name="sender">	 [ object]			 </param>
		///<param name="e"> [EventArgs]			 </param>
		private void thumbnails_Click(object sender, System.EventArgs e)
		{
			// The panel takes focus so a click moves focus away from the list.
			this.splitContainerHorz3.Panel1.Focus();

			//ユーザー設定によるラベルプリンタの場合はクリックされた対象ページを枠表示する
			if (UserSettings.Editor.IsLabelPrinter)
			{
				// Only the clicked box gets the border; a click on the panel background leaves no
				// box bordered, so OnFilePrint falls back to page 0.
				foreach (PictureBox pictureBox in this.pictureBox_thumbnales)
				{
					//クリックされたラベル単位を表現するサムネイル画像枠のスタイル(3D)を調整する
					pictureBox.BorderStyle = (pictureBox == sender) ? BorderStyle.Fixed3D : BorderStyle.None;
				}
			}
		}
		#endregion

		#region ファイル削除／ファイル移動／ファイルコピー／ファイル変更／フォルダ作成
		/// <summary>
		/// Decides from the file system: the item's Tag path is a file when its attributes lack
		/// Directory. A missing path or null Tag throws, is traced and yields false, so a vanished
		/// file counts as a non-file and file commands stay off.
		/// </summary>
		private bool CheckSelectItemIsFile(ListViewItem check)
		{
			bool isFile = false;
			try
			{
				string fullPath = check.Tag.ToString();
				FileAttributes attr = File.GetAttributes(fullPath);
				isFile = !((attr & FileAttributes.Directory) == FileAttributes.Directory);
			}
			catch (Exception ex)
			{
				Quadetix.LayoutUtilities.Common.Trace.Customize.TraceData(TraceEventType.Warning, 0, ex);
			}

			return isFile;
		}
		/// <summary>
		/// 最近使用したファイルのリセット
		/// </summary>
		public void ResetRecentFiles()
		{
			// Adds a root node titled from the resources; the recent paths are listed in the file
			// list when this tree gets focus.
			this.treeViewRecentFiles.Nodes.Add(new TreeNode(RecentFolderName));
			this.treeViewRecentFiles.Refresh();
			this.treeViewRecentFiles.ExpandAll();
		}
		/// <summary>
		/// 最近使用したファイルリスト入手
		/// </summary>
		///<param name="sender">  [ object]			</param>
		///<param name="e"> [EventArgs]			</param>
		private void treeViewRecentFiles_Enter(object sender, System.EventArgs e)
		{
			LastSelectControl = this.treeViewRecentFiles;
			this.treeViewRecentFiles.SelectedNode = this.treeViewRecentFiles.Nodes[0];

			//最近使用したファイルリストの取得
			FileList(UserSettings.Editor.RecentFiles);

			((Control)this.sortListView1).Tag = null;
			// The Tag is cleared after listing, so folder commands stay off and the folder watcher
			// handlers ignore events while recent files are shown.
			ChangeControlEnabled(false);
		}
		/// <summary>
		/// ブックマークの更新
		/// </summary>
		private void ResetBookmarks()
		{
			// Rebuilds the tree from BMList under a root with image 0; per-bookmark icons after
			// index 1 are removed and re-added, so each child points at its own icon or at image 1
			// when none was found.
			this.treeViewBookmark.Nodes.Clear();
			//フォルダ・ファイルのみベースアイコンの関係で一端削除
			for (int i = this.imageListBookmark.Images.Count - 1; i > 1; i--)
			{
				this.imageListBookmark.Images.RemoveAt(i);
			}

			TreeNode bmNode = new TreeNode();
			bmNode.Text = BookMarkName;
			bmNode.ImageIndex = 0;
			bmNode.SelectedImageIndex = 0;

			//BookMarkListから該当するパスを検索
			foreach (string i in BMList.Keys)
			{
				// Each icon is read from the bookmark's stored path.
				Icon icon = ImageListController.GetFileIcon(BMList[i]);
				TreeNode tmpNode = new TreeNode();
				tmpNode.Text = i;
				tmpNode.Tag = BMList[i];
				if (icon != null)
				{
					this.imageListBookmark.Images.Add(icon);
					tmpNode.ImageIndex = imageListBookmark.Images.Count - 1;
					tmpNode.SelectedImageIndex = imageListBookmark.Images.Count - 1;
				}
				else
				{
					tmpNode.ImageIndex = 1;
					tmpNode.SelectedImageIndex = 1;
				}
				bmNode.Nodes.Add(tmpNode);
			}
			this.treeViewBookmark.Nodes.Add(bmNode);
			this.treeViewBookmark.ExpandAll();
			this.treeViewBookmark.Refresh();
			this.ChangeControlEnabled(false);
		}
		/// <summary>
		/// ブックマークの更新
		/// </summary>
		/// <param name="bookmark">ブックマーク情報（パスと表示名）</param>
		private void ResetBookmarks(Dictionary<string, string> bookmark)
		{
			//保存したBookMarkから元パスのリストを作成
			foreach (string i in bookmark.Keys)
			{
				// Add throws for a key already in BMList; at load BMList starts empty.
				this.BMList.Add(i, bookmark[i]);
			}

			this.ResetBookmarks();
		}
		/// <summary>
		/// 表示するブックマークリスト入手
		/// </summary>
		///<param name="sender">	[object]		</param>
		///<param name="e">	[EventArgs]		</param>
		private void treeViewBookmark_Enter(object sender, System.EventArgs e)
		{
			// Entering the bookmark tree makes it the active pane; the root node and an empty
			// selection do nothing further.
			LastSelectControl = this.treeViewBookmark;

			TreeNode tn = this.treeViewBookmark.SelectedNode;

			//切り取るファイルへ関する操作ボタンをDisable
			this.ChangeControlEnabled(false);

			//ステータスバーに表示されている文字列更新
			if (tn == null || this.treeViewBookmark.Nodes == null || this.treeViewBookmark.Nodes[0] == tn)
			{
				return;        //BookMarkノード、ノードがないときはこれ以上処理しない
			}

			// The path is looked up by the node's text, converted to a node path and selected in
			// the explorer tree, which reloads the list. On failure a message names the bookmark
			// and a node with its own icon triggers a rebuild; on success a node showing image 1
			// triggers a rebuild so its icon is read again.
			if (!this.treeViewExplorer.SelectNodeFromNodePath(treeViewExplorer.ChangeNodePath(BMList[tn.Text])))
			{
				//失敗した時はメッセージを表示し、リストを更新
				MessageBox.Show(string.Format(BackMessage, "'" + tn.Text + "' "), BackMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				if (tn.ImageIndex > 1)
				{
					ResetBookmarks();
				}
			}
			else if (tn.ImageIndex == 1)
			{
				ResetBookmarks();   //古い参照削除
			}
		}
		/// <summary>
		/// 表示する処理しないを決定(カーソル移動のみのため)
		/// </summary>
		///<param name="sender">	  [object]		  </param>
		///<param name="e">  [TreeViewEventArgs]		  </param>
		private void treeViewBookmark_AfterSelect(object sender, TreeViewEventArgs e)
		{
			LastSelectControl = this.treeViewBookmark;

			//現在の選択項目を求める
			TreeNode tn = this.treeViewBookmark.SelectedNode;

			//切り取るファイルへ関する操作ボタンをDisable
			this.ChangeControlEnabled(false);

			//ステータスバーに表示されている文字列更新
			if (e.Node == null || this.treeViewBookmark.Nodes == null || this.treeViewBookmark.Nodes[0] == e.Node)
			{
				return; //BookMarkノード、ノードがないときはこれ以上処理しない
			}

			if (!this.treeViewExplorer.SelectNodeFromNodePath(treeViewExplorer.ChangeNodePath(BMList[e.Node.Text])))
			{
				//失敗した時はメッセージを表示し、リストを更新
				MessageBox.Show(string.Format(BackMessage, "'" + e.Node.Text + "' "), BackMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				if (tn.ImageIndex > 1)
				{
					ResetBookmarks();
				}
			}
			else if (tn.ImageIndex == 1)
			{
				ResetBookmarks();   //古い参照削除
			}
		}
		/// <summary>
		/// ツリービューのラベル編集開始
		/// </summary>
		///<param name="sender">	 [ object]		 </param>
		///<param name="e">  [NodeLabelEditEventArgs]	　　　</param>
		private void treeViewBookmark_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// The root node is not a bookmark and cannot be renamed.
			TreeNode RootNode = this.treeViewBookmark.Nodes[0];
			if (e.Node == RootNode)
			{
				//ラベル編集対象外のルートノード
				e.CancelEdit = true;
				return;
			}

			this.menuEditCut.Enabled = false;
			this.menuEditCopy.Enabled = false;
			this.menuEditPaste.Enabled = false;
			this.menuEditSelectAll.Enabled = false;
		}
		/// <summary>
		/// ツリービューのラベル編集終了
		/// </summary>
		///<param name="sender"> [ object]		　 </param>
		///<param name="e">[NodeLabelEditEventArgs]		　　　</param>
		private void treeViewBookmark_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			this.ChangeControlEnabled(false);
			this.menuEditSelectAll.Enabled = true;


			if (e.Label != null)
			{
				TreeNode tn = this.treeViewExplorer.SelectedNode;
				if (tn == null)
				{
					//元フォルダが存在しない場合
					//元に戻す
					e.CancelEdit = true;
					return;
				}

				//文字列のチェック
				bool canBegin = true;
				// A blank name or one already used as a key is refused and the editor reopened.
				if ((e.Label).Trim() == string.Empty)   //名前が空白のみ
				{
					canBegin = false;
				}
				else
				{
					//重複対応
					canBegin = (!BMList.ContainsKey(e.Label));
				}

				if (!canBegin)
				{
					//失敗した場合、元に戻し強制的に名前編集開始
					e.CancelEdit = true;
					e.Node.BeginEdit();
					return;
				}
				else
				{
					// BMList is rebuilt from the root's children in tree order, using the new
					// label for the edited node. Example: nodes "A" and "B" with "B" renamed to
					// "C" give entries "A" and "C" with the same paths.
					BMList.Clear();

					TreeNode RootNode = this.treeViewBookmark.Nodes[0];

					//ブックマークの名前refresh
					foreach (TreeNode tempnode in RootNode.Nodes)
					{
						string Text;
						if (tempnode == e.Node)
						{
							Text = e.Label;
						}
						else
						{
							Text = tempnode.Text;
						}
						BMList.Add(Text, tempnode.Tag.ToString());
					}
				}
			}
		}
		/// <summary>
		/// ブックマークのノードで掲載しているアイテムを削除する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeViewBookmark_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// F2 renames the selected node, and BeforeLabelEdit refuses the root; Delete acts only
			// while Remove is enabled, that is with a non-root bookmark selected.
			TreeNode tn = this.treeViewBookmark.SelectedNode;
			switch (e.KeyCode)
			{
				case Keys.F2:
					//名前の修正
					tn.BeginEdit();
					break;
				case Keys.Delete:
					//削除
					if (this.menuBookmarkRemove.Enabled)
					{
						OnBookmarkDelete();
					}
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// ステータスバーに文字列セット
		/// </summary>
		/// <param name="str"></param>
		private void StringforStatusbar(string str)
		{
			this.toolStripStatusLabel1.Text = str;
		}
		#endregion

		#region ContextMenu and SubMenu

		#region ContextMenu(Explorer)

		private void contextMenuExplorer_ItemClick(object sender, System.EventArgs e)
		{
			// Cut, Copy, Paste, Delete and Rename click the main menu items, so they run the same
			// handlers against LastSelectControl and the tree selection that MouseUp set.
			if (sender == this.menuExplorerExpand) this.OnContextExpOpenClose();
			else if (sender == this.menuExplorerCut) this.menuEditCut.PerformClick();
			else if (sender == this.menuExplorerCopy) this.menuEditCopy.PerformClick();
			else if (sender == this.menuExplorerPaste) this.menuEditPaste.PerformClick();
			else if (sender == this.menuExplorerDelete) this.menuFileDelete.PerformClick();
			else if (sender == this.menuExplorerRename) this.menuFileRename.PerformClick();
		}
		private void OnContextExpOpenClose()
		{
			// Toggles the selected node between expanded and collapsed.
			TreeNode selectNode = ((TreeView)this.treeViewExplorer).SelectedNode;
			if (selectNode.IsExpanded)
			{
				selectNode.Collapse();
			}
			else
			{
				selectNode.Expand();
			}
		}

		#endregion

		#region ContextMenu(FileList)

		private void contextMenuFileList_ItemClick(object sender, System.EventArgs e)
		{
			// Every entry except Open clicks the matching main menu item and runs its handler.
			if (sender == this.menuFileListOpen) this.OnContextFileListOpen();
			else if (sender == this.menuFileListCut) this.menuEditCut.PerformClick();
			else if (sender == this.menuFileListCopy) this.menuEditCopy.PerformClick();
			else if (sender == this.menuFileListPaste) this.menuEditPaste.PerformClick();
			else if (sender == this.menuFileListDelete) this.menuFileDelete.PerformClick();
			else if (sender == this.menuFileListRename) this.menuFileRename.PerformClick();
		}
		private void OnContextFileListOpen()
		{
			this.sortListView1_ItemExecute();
		}

		#endregion

		#endregion

		#region ファイルの新規作成・開く

		private void OpenFile()
		{
			// An empty path means the editor starts without a document.
			OpenFile(string.Empty);
		}

		private void OpenFile(string documentPath)
		{
			ProcessStartInfo psi = new ProcessStartInfo();
			// The editor is expected in the same folder as this executable.
			StringBuilder path = new StringBuilder(Path.GetDirectoryName(Application.ExecutablePath));
			// Editor.exeのフルパスを作る
			path.Append(Path.DirectorySeparatorChar);
			path.Append(MainForm.EditorApplicationName);

			psi.FileName = path.ToString();

			if (documentPath != String.Empty)
			{

				// Quotes keep a path with spaces as a single argument. Example: C:\My Docs\a.ext
				// is passed as "C:\My Docs\a.ext" in quotes.
				StringBuilder args = new StringBuilder("\"");
				args.Append(documentPath);
				args.Append("\"");
				psi.Arguments = args.ToString();
			}

			try
			{
				// A start failure is traced and its message shown; nothing else changes.
				Process.Start(psi);
			}
			catch (Exception ex)
			{
				Quadetix.LayoutUtilities.Common.Trace.Customize.TraceData(TraceEventType.Warning, 0, ex);
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		#endregion

		#region ファイル操作（削除・移動・コピー・名称変更・フォルダ作成）

		/// <summary>
		/// ゴミ箱への削除処理
		/// </summary>
		/// <param name="items">削除対象項目</param>
		/// <returns></returns>
		private bool DeleteItem(ListView.SelectedListViewItemCollection items)
		{
			bool result = false;
			if (items != null && items.Count > 0)
			{
				List<string> deletePaths = new List<string>();
				foreach (ListViewItem item in items)
				{
					// Items without a Tag or with an empty Tag are skipped; if none remain the
					// shell is not called and false is returned.
					if (item.Tag != null && (item.Tag).ToString() != string.Empty)
					{
						deletePaths.Add(item.Tag.ToString());
					}
				}

				if (deletePaths.Count > 0)
				{
					result = this.DeleteItem(deletePaths);
				}
			}
			return result;
		}
		/// <summary>
		/// ゴミ箱への削除処理
		/// </summary>
		/// <param name="node">削除対象TreeNode</param>
		private bool DeleteItem(TreeNode node)
		{
			bool result = false;
			if (node != null)
			{
				// The next selection is picked before deleting, since the node goes away: the next
				// sibling, or the parent for the last child; selection moves there only on
				// success.
				TreeNode next = (node.NextNode != null) ? node.NextNode : node.Parent;
				result = this.DeleteItem(this.treeViewExplorer.ChangeRealPath(node));
				if (result)
				{
					//カレントに設定し直し
					((TreeView)this.treeViewExplorer).SelectedNode = next;
				}
			}
			return result;
		}
		/// <summary>
		/// ゴミ箱への削除処理
		/// </summary>
		/// <param name="deletePaths">削除対象パス列</param>
		private bool DeleteItem(List<string> deletePaths)
		{
			string fromPath = string.Empty;
			// Paths are joined with NUL characters. Example: "C:\a" and "C:\b" become "C:\a", NUL,
			// "C:\b"; the closing pair of NULs is added by the string overload.
			foreach (string deletePath in deletePaths)
			{
				if (fromPath != string.Empty)
				{
					fromPath += '\0';
				}
				fromPath += deletePath;
			}
			return this.DeleteItem(fromPath);
		}
		/// <summary>
		/// ゴミ箱への削除処理
		/// </summary>
		/// <param name="deletePaths">削除対象パス列</param>
		private bool DeleteItem(string deletePaths)
		{
			//SHFILEOPSTRUCT型のオブジェクトを作成
			WindowsAPI.SHFILEOPSTRUCT sf = new WindowsAPI.SHFILEOPSTRUCT();

			//SHFileOperation関数のパラメータを指定
			sf.hwnd = this.Handle;						//メインフォームのハンドルを指定
			// FO_DELETE with FOF_ALLOWUNDO moves items to the recycle bin instead of erasing them,
			// and the shell's dialogs are owned by this form through hwnd.
			sf.wFunc = WindowsAPI.FO_DELETE;            //削除の指定
			sf.fFlags = WindowsAPI.FOF_ALLOWUNDO;       //ゴミ箱へ移動の指定
			// The shell reads pFrom as NUL-separated paths ended by an empty entry, so two NULs
			// follow the last path.
			sf.pFrom = deletePaths + '\0' + '\0';       //削除対象のパスを指定．
			sf.fAnyOperationsAborted = 0;               //明示的に0を指定．
			sf.hNameMappings = IntPtr.Zero;             //明示的にnullを指定．
			sf.lpszProgressTitle = null;                //明示的にnullを指定．

			//削除処理の実行．
			int errCode = WindowsAPI.SHFileOperation(ref sf);

			//エラー確認．
			if (errCode != 0 || sf.fAnyOperationsAborted != 0)
			{
				// A nonzero return code and a cancellation in a shell dialog both give false.
				return false;
			}
			return true;
		}
		/// <summary>
		/// 新規フォルダ作成
		/// </summary>
		private void CreateFolder()
		{
			if (this.treeViewExplorer.SelectedNode == null)
			{
				return;
			}

			TreeNode currnt = this.treeViewExplorer.SelectedNode;
			string path = this.treeViewExplorer.ChangeRealPath(currnt);

			// Nothing happens unless the selected folder exists on disk.
			if (Directory.Exists(path))
			{
				//新規フォルダがカレントフォルダに存在するなら変えてみる
				string newPath = path + sc + this.NewFolderName;
				string newDisPath = newPath;
				// The suffix starts at 2 because r is incremented before use: if X exists, X (2)
				// is tried, then X (3), until a free name is found.
				int r = 1;
				while (Directory.Exists(newDisPath))
				{
					newDisPath = newPath + " (" + (++r) + ')';
				}

				//新規フォルダパス決定
				newPath = newDisPath;

				//新規フォルダ作成
				Directory.CreateDirectory(newPath);

				// DoEvents lets pending messages run, including the folder watcher's list reload,
				// so the new folder can be in the list before it is searched below.
				Application.DoEvents();

				//最後の区切り文字以降をフォルダ名として切り出し
				int subIndex = newPath.LastIndexOf(sc);
				// The new folder's name is the text after the last separator. Example: "C:\Docs\X
				// (2)" gives "X (2)".
				string folderName = newPath.Remove(0, subIndex + 1);

				//フォルダ名更新
				this.treeViewExplorer.ChangeRealPath(currnt);

				//	リストビューに新規追加したフォルダをセレクト
				ListViewItem newFolder = null;
				foreach (ListViewItem li in this.sortListView1.Items)
				{
					if (li.Text == folderName)
					{
						newFolder = li;
						break;
					}
				}
				// When the row is found it is selected and put into rename mode; otherwise the
				// folder is created without starting a rename.
				if (newFolder != null)
				{
					//登録されたフォルダを選択して名前編集を開始
					Application.DoEvents();
					this.sortListView1.Focus();
					newFolder.Selected = true;
					newFolder.BeginEdit();
				}
			}
		}
		/// <summary>
		/// 指定フォルダの下層にファイルを移動する
		/// </summary>
		/// <param name="fromPath"></param>
		/// <param name="items"></param>
		/// <param name="toPath"></param>
		private bool MoveItem(string fromPath, ListView.SelectedListViewItemCollection items, string toPath)
		{
			bool result = false;
			if (items != null && items.Count > 0)
			{
				List<string> fromNames = new List<string>();
				foreach (ListViewItem item in items)
				{
					// Items with empty text are skipped; the names are joined to the source folder
					// by the List<string> overload.
					if (item != null && (item.Text).ToString() != string.Empty)
					{
						fromNames.Add(item.Text);
					}
				}

				if (fromNames.Count > 0)
				{
					result = this.MoveItem(fromPath, fromNames, toPath);
				}
			}
			return result;
		}
		/// <summary>
		/// 指定フォルダの下層にファイルを移動する
		/// </summary>
		/// <param name="fromPath"></param>
		/// <param name="items"></param>
		/// <param name="toPath"></param>
		private bool MoveItem(string fromPath, List<ListViewItem> items, string toPath)
		{
			bool result = false;
			if (items != null && items.Count > 0)
			{
				List<string> fromNames = new List<string>();
				foreach (ListViewItem item in items)
				{
					if (item != null && (item.Text).ToString() != string.Empty)
					{
						fromNames.Add(item.Text);
					}
				}

				if (fromNames.Count > 0)
				{
					result = this.MoveItem(fromPath, fromNames, toPath);
				}
			}
			return result;
		}
		/// <summary>
		/// 指定フォルダの下層にファイルを移動する
		/// </summary>
		/// <param name="fromPath"></param>
		/// <param name="fromNames"></param>
		/// <param name="toPath"></param>
		private bool MoveItem(string fromPath, List<string> fromNames, string toPath)
		{
			string fromPaths = string.Empty;
			// Example: fromPath "C:\Docs" with names "a" and "b" gives "C:\Docs\a", NUL,
			// "C:\Docs\b".
			foreach (string fromName in fromNames)
			{
				if (fromPaths != string.Empty)
				{
					fromPaths += '\0';
				}
				fromPaths = fromPaths + fromPath + sc + fromName;
			}
			return this.MoveItem(fromPaths, toPath);
		}
		/// <summary>
		/// 指定フォルダの下層にファイルを移動する
		/// </summary>
		/// <param name="fromPaths"></param>
		/// <param name="toPath"></param>
		private bool MoveItem(StringCollection fromPaths, string toPath)
		{
			string fromPath = string.Empty;
			// Clipboard entries are already full paths, so they are only joined with NULs.
			foreach (string item in fromPaths)
			{
				if (fromPath != string.Empty)
				{
					fromPath += '\0';
				}
				fromPath += item;
			}
			return this.MoveItem(fromPath, toPath);
		}
		/// <summary>
		/// 指定フォルダの下層にファイルを移動する
		/// </summary>
		/// <param name="fromPaths"></param>
		/// <param name="toPath"></param>
		private bool MoveItem(string fromPaths, string toPath)
		{
			//SHFILEOPSTRUCT型のオブジェクトを作成
			WindowsAPI.SHFILEOPSTRUCT sf = new WindowsAPI.SHFILEOPSTRUCT();

			//SHFileOperation関数のパラメータを指定
			sf.hwnd = this.Handle;								//メインフォームのハンドルを指定
			// FO_MOVE takes one destination folder in pTo, which also needs the double-NUL ending.
			sf.wFunc = WindowsAPI.FO_MOVE;						//移動の指定
			sf.pFrom = fromPaths + '\0' + '\0';					//移動元のフォルダのパスを指定．
			sf.pTo = toPath + '\0' + '\0';						//移動先のフォルダのパスを指定
			sf.fAnyOperationsAborted = 0;                       //明示的に0を指定．
			sf.hNameMappings = IntPtr.Zero;                     //明示的にnullを指定．
			sf.lpszProgressTitle = null;                        //明示的にnullを指定．

			//移動処理の実行．
			int errCode = WindowsAPI.SHFileOperation(ref sf);

			//エラー確認．
			if ((errCode != 0 || sf.fAnyOperationsAborted != 0) == true)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// 指定フォルダの下層にファイルをコピーする
		/// </summary>
		/// <param name="fromPath"></param>
		/// <param name="items"></param>
		/// <param name="toPath"></param>
		private bool CopyItem(string fromPath, ListView.SelectedListViewItemCollection items, string toPath)
		{
			bool result = false;
			if (items != null && items.Count > 0)
			{
				List<string> fromNames = new List<string>();
				foreach (ListViewItem item in items)
				{
					// Items are kept when their Tag is set and their text is non-empty.
					if (item.Tag != null && (item.Text).ToString() != string.Empty)
					{
						fromNames.Add(item.Text);
					}
				}

				if (fromNames.Count > 0)
				{
					result = this.CopyItem(fromPath, fromNames, toPath);
				}
			}
			return result;
		}
		/// <summary>
		/// 指定フォルダの下層にファイルをコピーする
		/// </summary>
		/// <param name="fromPath"></param>
		/// <param name="items"></param>
		/// <param name="toPath"></param>
		private bool CopyItem(string fromPath, List<ListViewItem> items, string toPath)
		{
			bool result = false;
			if (items != null && items.Count > 0)
			{
				List<string> fromNames = new List<string>();
				foreach (ListViewItem item in items)
				{
					if (item != null && (item.Text).ToString() != string.Empty)
					{
						fromNames.Add(item.Text);
					}
				}

				if (fromNames.Count > 0)
				{
					result = this.CopyItem(fromPath, fromNames, toPath);
				}
			}
			return result;
		}
		/// <summary>
		/// 指定フォルダの下層にファイルをコピーする
		/// </summary>
		/// <param name="fromPath"></param>
		/// <param name="fromNames"></param>
		/// <param name="toPath"></param>
		private bool CopyItem(string fromPath, List<string> fromNames, string toPath)
		{
			string fromPaths = string.Empty;
			foreach (string fromName in fromNames)
			{
				if (fromPaths != string.Empty)
				{
					fromPaths += '\0';
				}
				fromPaths = fromPaths + fromPath + sc + fromName;
			}
			// Equal source and destination folders mean copying into the same folder, which turns
			// on rename-on-collision. Example: copying from "C:\Docs" into "C:\Docs\" counts as
			// the same folder.
			return this.CopyItem(fromPaths, toPath, this.PathEquals(fromPath, toPath));
		}
		/// <summary>
		/// 指定フォルダの下層にファイルをコピーする
		/// </summary>
		/// <param name="fromPaths"></param>
		/// <param name="toPath"></param>
		private bool CopyItem(StringCollection fromPaths, string toPath)
		{
			string fromPath = string.Empty;
			string fromPathtmp = string.Empty;
			// For clipboard paths the source folder is known only if every path shares one parent;
			// mixed parents give false, so no rename-on-collision flag is set.
			bool fromFolderIsSame = true;
			foreach (string item in fromPaths)
			{
				if (fromPath != string.Empty)
				{
					fromPath += '\0';
				}
				fromPath += item;

				if (fromFolderIsSame)
				{
					if (fromPathtmp == string.Empty)
					{
						fromPathtmp = Path.GetDirectoryName(item);
					}

					if (fromPathtmp != Path.GetDirectoryName(item))
					{
						fromFolderIsSame = false;
					}
				}
			}
			return this.CopyItem(fromPath, toPath, ((fromFolderIsSame) ? this.PathEquals(fromPathtmp, toPath) : false));
		}
		/// <summary>
		/// 終端の区切り文字を除いて2つのパスが等しいか判定する
		/// </summary>
		/// <param name="pathA"></param>
		/// <param name="pathB"></param>
		private bool PathEquals(string pathA, string pathB)
		{
			// One trailing separator is dropped from each side, then the strings are compared
			// exactly, with case counted. Example: "C:\Docs\" equals "C:\Docs", but "C:\docs" does
			// not; two null paths are equal.
			if ((pathA != null) && (pathA.Length > 0) && (pathA.LastIndexOf(Path.DirectorySeparatorChar) == (pathA.Length - 1)))
			{
				//パス終端の区切文字削除
				pathA = pathA.Remove(pathA.Length - 1);
			}
			if ((pathB != null) && (pathB.Length > 0) && (pathB.LastIndexOf(Path.DirectorySeparatorChar) == (pathB.Length - 1)))
			{
				//パス終端の区切文字削除
				pathB = pathB.Remove(pathB.Length - 1);
			}
			return (pathA == pathB);
		}
		/// <summary>
		/// 指定フォルダの下層にファイルをコピーする
		/// </summary>
		/// <param name="fromPaths"></param>
		/// <param name="toPath"></param>
		/// <param name="fromtoFolderSame"></param>
		private bool CopyItem(string fromPaths, string toPath, bool fromtoFolderSame)
		{
			//SHFILEOPSTRUCT型のオブジェクトを作成
			WindowsAPI.SHFILEOPSTRUCT sf = new WindowsAPI.SHFILEOPSTRUCT();

			//SHFileOperation関数のパラメータを指定
			sf.hwnd = this.Handle;								//メインフォームのハンドルを指定
			sf.wFunc = WindowsAPI.FO_COPY;						//コピーの指定
			sf.pFrom = fromPaths + '\0' + '\0';					//コピー元のパスを指定．
			sf.pTo = toPath + '\0' + '\0';						//コピー先のフォルダのパスを指定
			sf.fAnyOperationsAborted = 0;                       //明示的に0を指定．
			sf.hNameMappings = IntPtr.Zero;                     //明示的にnullを指定．
			sf.lpszProgressTitle = null;                        //明示的にnullを指定．

			if (fromtoFolderSame)
			{
				//コピー元フォルダとコピー先が同一の場合は、名前の衝突時に別名を付与させる
				sf.fFlags = WindowsAPI.FOF_RENAMEONCOLLISION;
			}

			//コピー処理の実行．
			int errCode = WindowsAPI.SHFileOperation(ref sf);

			//エラー確認．
			if ((errCode != 0 || sf.fAnyOperationsAborted != 0) == true)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// ファイル・フォルダの名前を変更する
		/// </summary>
		/// <param name="sourcePath"></param>
		/// <param name="afterName"></param>
		private bool RenameFile(string sourcePath, string afterName)
		{
			//SHFILEOPSTRUCT型のオブジェクトを作成
			WindowsAPI.SHFILEOPSTRUCT sf = new WindowsAPI.SHFILEOPSTRUCT();

			//SHFileOperation関数のパラメータを指定
			sf.hwnd = this.Handle;									//メインフォームのハンドルを指定
			// The target is built in the source's own folder, so a rename never moves the item.
			// Example: "C:\Docs\a.ext" renamed to "b.ext" targets "C:\Docs\b.ext".
			sf.wFunc = WindowsAPI.FO_RENAME;						//名前変更の指定
			sf.pFrom = sourcePath + '\0' + '\0';					//変更元のパスを指定．
			sf.pTo = Path.GetDirectoryName(sourcePath) + sc + afterName + '\0' + '\0';   //変更先のフォルダのパスを指定
			sf.fAnyOperationsAborted = 0;                           //明示的に0を指定．
			sf.hNameMappings = IntPtr.Zero;                         //明示的にnullを指定．
			sf.lpszProgressTitle = null;                            //明示的にnullを指定．

			//Windows 8以降の場合のみ、名前の衝突時に別名を付与するフラグを指定する
			if (Environment.OSVersion.Version >= new Version(6, 2))
			{
				sf.fFlags = WindowsAPI.FOF_RENAMEONCOLLISION &
							~WindowsAPI.FOF_ALLOWUNDO &
							~WindowsAPI.FOF_SILENT &
							~WindowsAPI.FOF_WANTNUKEWARNING;
			}

			//名前変更処理の実行．
			int errCode = WindowsAPI.SHFileOperation(ref sf);

			//エラー確認．
			if ((errCode != 0 || sf.fAnyOperationsAborted != 0) == true)
			{
				// A false result makes both label-edit handlers cancel the edit and reopen the
				// editor.
				return false;
			}

			return true;
		}
		#endregion

		#region dispose and initialize

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Releases the designer container; the watchers and the print manager are released in
			// MainForm_FormClosing.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.splitContainerHorz3 = new System.Windows.Forms.SplitContainer();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.label_Description = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label_PaperName = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label_DriverName = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label_PrinterName = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFileNew = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator001 = new System.Windows.Forms.ToolStripSeparator();
			this.menuFileNewFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFileDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFileRename = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator002 = new System.Windows.Forms.ToolStripSeparator();
			this.menuFilePrint = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFilePrintPreview = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator003 = new System.Windows.Forms.ToolStripSeparator();
			this.menuFileExit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditCut = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditPaste = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator101 = new System.Windows.Forms.ToolStripSeparator();
			this.menuEditCopyToFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditMoveToFolder = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator102 = new System.Windows.Forms.ToolStripSeparator();
			this.menuEditSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuViewToolBar = new System.Windows.Forms.ToolStripMenuItem();
			this.menuViewStatusBar = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBookmark = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBookmarkAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBookmarkRemove = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolFileNew = new System.Windows.Forms.ToolStripButton();
			this.toolFileOpen = new System.Windows.Forms.ToolStripButton();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator501 = new System.Windows.Forms.ToolStripSeparator();
			this.toolFilePrint = new System.Windows.Forms.ToolStripButton();
			this.toolFilePrintPreview = new System.Windows.Forms.ToolStripButton();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator502 = new System.Windows.Forms.ToolStripSeparator();
			this.toolNavBack = new System.Windows.Forms.ToolStripButton();
			this.toolNavForward = new System.Windows.Forms.ToolStripButton();
			this.toolGoToParent = new System.Windows.Forms.ToolStripButton();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator503 = new System.Windows.Forms.ToolStripSeparator();
			this.toolNewFolder = new System.Windows.Forms.ToolStripButton();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator504 = new System.Windows.Forms.ToolStripSeparator();
			this.toolBookmarkAdd = new System.Windows.Forms.ToolStripButton();
			this.toolBookmarkRemove = new System.Windows.Forms.ToolStripButton();
			this.splitContainerVert1 = new System.Windows.Forms.SplitContainer();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.splitContainerHorz1 = new System.Windows.Forms.SplitContainer();
			this.treeViewExplorer = new GrapeSystems.Library.Controls.ExplorerTreeView();
			this.contextMenuExplorer = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuExplorerExpand = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator601 = new System.Windows.Forms.ToolStripSeparator();
			this.menuExplorerCut = new System.Windows.Forms.ToolStripMenuItem();
			this.menuExplorerCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.menuExplorerPaste = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator602 = new System.Windows.Forms.ToolStripSeparator();
			this.menuExplorerDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuExplorerRename = new System.Windows.Forms.ToolStripMenuItem();
			this.splitContainerHorz2 = new System.Windows.Forms.SplitContainer();
			this.treeViewRecentFiles = new System.Windows.Forms.TreeView();
			this.treeViewBookmark = new System.Windows.Forms.TreeView();
			this.imageListBookmark = new System.Windows.Forms.ImageList(this.components);
			this.splitContainerVert2 = new System.Windows.Forms.SplitContainer();
			this.sortListView1 = new GrapeSystems.Library.Controls.SortListView();
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.columnDate = new System.Windows.Forms.ColumnHeader();
			this.columnSize = new System.Windows.Forms.ColumnHeader();
			this.contextMenuFileList = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuFileListOpen = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator701 = new System.Windows.Forms.ToolStripSeparator();
			this.menuFileListCut = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFileListCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFileListPaste = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator702 = new System.Windows.Forms.ToolStripSeparator();
			this.menuFileListDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFileListRename = new System.Windows.Forms.ToolStripMenuItem();
			this.imageListFileList = new System.Windows.Forms.ImageList(this.components);
			this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
			this.splitContainerHorz3.Panel2.SuspendLayout();
			this.splitContainerHorz3.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.splitContainerVert1.Panel1.SuspendLayout();
			this.splitContainerVert1.Panel2.SuspendLayout();
			this.splitContainerVert1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.splitContainerHorz1.Panel1.SuspendLayout();
			this.splitContainerHorz1.Panel2.SuspendLayout();
			this.splitContainerHorz1.SuspendLayout();
			this.contextMenuExplorer.SuspendLayout();
			this.splitContainerHorz2.Panel1.SuspendLayout();
			this.splitContainerHorz2.Panel2.SuspendLayout();
			this.splitContainerHorz2.SuspendLayout();
			this.splitContainerVert2.Panel1.SuspendLayout();
			this.splitContainerVert2.Panel2.SuspendLayout();
			this.splitContainerVert2.SuspendLayout();
			this.contextMenuFileList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainerHorz3
			// 
			this.splitContainerHorz3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.splitContainerHorz3, "splitContainerHorz3");
			this.splitContainerHorz3.Name = "splitContainerHorz3";
			// 
			// splitContainerHorz3.Panel1
			// 
			resources.ApplyResources(this.splitContainerHorz3.Panel1, "splitContainerHorz3.Panel1");
			this.splitContainerHorz3.Panel1.BackColor = System.Drawing.SystemColors.ControlDark;
			// 
			// splitContainerHorz3.Panel2
			// 
			resources.ApplyResources(this.splitContainerHorz3.Panel2, "splitContainerHorz3.Panel2");
			this.splitContainerHorz3.Panel2.Controls.Add(this.tableLayoutPanel1);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.label_Description, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.label_PaperName, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.label_DriverName, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.label_PrinterName, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// label_Description
			// 
			resources.ApplyResources(this.label_Description, "label_Description");
			this.label_Description.Name = "label_Description";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label_PaperName
			// 
			resources.ApplyResources(this.label_PaperName, "label_PaperName");
			this.label_PaperName.Name = "label_PaperName";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label_DriverName
			// 
			resources.ApplyResources(this.label_DriverName, "label_DriverName");
			this.label_DriverName.Name = "label_DriverName";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label_PrinterName
			// 
			resources.ApplyResources(this.label_PrinterName, "label_PrinterName");
			this.label_PrinterName.Name = "label_PrinterName";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuFile,
			this.menuEdit,
			this.menuView,
			this.menuBookmark,
			this.menuHelp});
			resources.ApplyResources(this.menuStrip1, "menuStrip1");
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// menuFile
			// 
			this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuFileNew,
			this.menuFileOpen,
			toolStripSeparator001,
			this.menuFileNewFolder,
			this.menuFileDelete,
			this.menuFileRename,
			toolStripSeparator002,
			this.menuFilePrint,
			this.menuFilePrintPreview,
			toolStripSeparator003,
			this.menuFileExit});
			this.menuFile.Name = "menuFile";
			resources.ApplyResources(this.menuFile, "menuFile");
			// 
			// menuFileNew
			// 
			resources.ApplyResources(this.menuFileNew, "menuFileNew");
			this.menuFileNew.Name = "menuFileNew";
			this.menuFileNew.Click += new System.EventHandler(this.menuFile_ItemClick);
			// 
			// menuFileOpen
			// 
			resources.ApplyResources(this.menuFileOpen, "menuFileOpen");
			this.menuFileOpen.Name = "menuFileOpen";
			this.menuFileOpen.Click += new System.EventHandler(this.menuFile_ItemClick);
			// 
			// toolStripSeparator001
			// 
			toolStripSeparator001.Name = "toolStripSeparator001";
			resources.ApplyResources(toolStripSeparator001, "toolStripSeparator001");
			// 
			// menuFileNewFolder
			// 
			this.menuFileNewFolder.Image = global::Quadetix.LayoutUtilities.Manager.Properties.Resources.NewFolderHS;
			resources.ApplyResources(this.menuFileNewFolder, "menuFileNewFolder");
			this.menuFileNewFolder.Name = "menuFileNewFolder";
			this.menuFileNewFolder.Click += new System.EventHandler(this.menuFile_ItemClick);
			// 
			// menuFileDelete
			// 
			resources.ApplyResources(this.menuFileDelete, "menuFileDelete");
			this.menuFileDelete.Name = "menuFileDelete";
			this.menuFileDelete.Click += new System.EventHandler(this.menuFile_ItemClick);
			// 
			// menuFileRename
			// 
			resources.ApplyResources(this.menuFileRename, "menuFileRename");
			this.menuFileRename.Name = "menuFileRename";
			this.menuFileRename.Click += new System.EventHandler(this.menuFile_ItemClick);
			// 
			// toolStripSeparator002
			// 
			toolStripSeparator002.Name = "toolStripSeparator002";
			resources.ApplyResources(toolStripSeparator002, "toolStripSeparator002");
			// 
			// menuFilePrint
			// 
			this.menuFilePrint.Image = global::Quadetix.LayoutUtilities.Manager.Properties.Resources.ToolMainPrint;
			resources.ApplyResources(this.menuFilePrint, "menuFilePrint");
			this.menuFilePrint.Name = "menuFilePrint";
			this.menuFilePrint.Click += new System.EventHandler(this.menuFile_ItemClick);
			// 
			// menuFilePrintPreview
			// 
			resources.ApplyResources(this.menuFilePrintPreview, "menuFilePrintPreview");
			this.menuFilePrintPreview.Name = "menuFilePrintPreview";
			this.menuFilePrintPreview.Click += new System.EventHandler(this.menuFile_ItemClick);
			// 
			// toolStripSeparator003
			// 
			toolStripSeparator003.Name = "toolStripSeparator003";
			resources.ApplyResources(toolStripSeparator003, "toolStripSeparator003");
			// 
			// menuFileExit
			// 
			resources.ApplyResources(this.menuFileExit, "menuFileExit");
			this.menuFileExit.Name = "menuFileExit";
			this.menuFileExit.Click += new System.EventHandler(this.menuFile_ItemClick);
			// 
			// menuEdit
			// 
			this.menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuEditCut,
			this.menuEditCopy,
			this.menuEditPaste,
			toolStripSeparator101,
			this.menuEditCopyToFolder,
			this.menuEditMoveToFolder,
			toolStripSeparator102,
			this.menuEditSelectAll});
			this.menuEdit.Name = "menuEdit";
			resources.ApplyResources(this.menuEdit, "menuEdit");
			// 
			// menuEditCut
			// 
			resources.ApplyResources(this.menuEditCut, "menuEditCut");
			this.menuEditCut.Name = "menuEditCut";
			this.menuEditCut.Click += new System.EventHandler(this.menuEdit_ItemClick);
			// 
			// menuEditCopy
			// 
			resources.ApplyResources(this.menuEditCopy, "menuEditCopy");
			this.menuEditCopy.Name = "menuEditCopy";
			this.menuEditCopy.Click += new System.EventHandler(this.menuEdit_ItemClick);
			// 
			// menuEditPaste
			// 
			resources.ApplyResources(this.menuEditPaste, "menuEditPaste");
			this.menuEditPaste.Name = "menuEditPaste";
			this.menuEditPaste.Click += new System.EventHandler(this.menuEdit_ItemClick);
			// 
			// toolStripSeparator101
			// 
			toolStripSeparator101.Name = "toolStripSeparator101";
			resources.ApplyResources(toolStripSeparator101, "toolStripSeparator101");
			// 
			// menuEditCopyToFolder
			// 
			resources.ApplyResources(this.menuEditCopyToFolder, "menuEditCopyToFolder");
			this.menuEditCopyToFolder.Name = "menuEditCopyToFolder";
			this.menuEditCopyToFolder.Click += new System.EventHandler(this.menuEdit_ItemClick);
			// 
			// menuEditMoveToFolder
			// 
			resources.ApplyResources(this.menuEditMoveToFolder, "menuEditMoveToFolder");
			this.menuEditMoveToFolder.Name = "menuEditMoveToFolder";
			this.menuEditMoveToFolder.Click += new System.EventHandler(this.menuEdit_ItemClick);
			// 
			// toolStripSeparator102
			// 
			toolStripSeparator102.Name = "toolStripSeparator102";
			resources.ApplyResources(toolStripSeparator102, "toolStripSeparator102");
			// 
			// menuEditSelectAll
			// 
			resources.ApplyResources(this.menuEditSelectAll, "menuEditSelectAll");
			this.menuEditSelectAll.Name = "menuEditSelectAll";
			this.menuEditSelectAll.Click += new System.EventHandler(this.menuEdit_ItemClick);
			// 
			// menuView
			// 
			this.menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuViewToolBar,
			this.menuViewStatusBar});
			this.menuView.Name = "menuView";
			resources.ApplyResources(this.menuView, "menuView");
			// 
			// menuViewToolBar
			// 
			this.menuViewToolBar.Checked = true;
			this.menuViewToolBar.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuViewToolBar.Name = "menuViewToolBar";
			resources.ApplyResources(this.menuViewToolBar, "menuViewToolBar");
			this.menuViewToolBar.Click += new System.EventHandler(this.menuView_ItemClick);
			// 
			// menuViewStatusBar
			// 
			this.menuViewStatusBar.Checked = true;
			this.menuViewStatusBar.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuViewStatusBar.Name = "menuViewStatusBar";
			resources.ApplyResources(this.menuViewStatusBar, "menuViewStatusBar");
			this.menuViewStatusBar.Click += new System.EventHandler(this.menuView_ItemClick);
			// 
			// menuBookmark
			// 
			this.menuBookmark.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuBookmarkAdd,
			this.menuBookmarkRemove});
			this.menuBookmark.Name = "menuBookmark";
			resources.ApplyResources(this.menuBookmark, "menuBookmark");
			// 
			// menuBookmarkAdd
			// 
			resources.ApplyResources(this.menuBookmarkAdd, "menuBookmarkAdd");
			this.menuBookmarkAdd.Name = "menuBookmarkAdd";
			this.menuBookmarkAdd.Click += new System.EventHandler(this.menuBookmark_ItemClick);
			// 
			// menuBookmarkRemove
			// 
			resources.ApplyResources(this.menuBookmarkRemove, "menuBookmarkRemove");
			this.menuBookmarkRemove.Name = "menuBookmarkRemove";
			this.menuBookmarkRemove.Click += new System.EventHandler(this.menuBookmark_ItemClick);
			// 
			// menuHelp
			// 
			this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuHelpAbout});
			this.menuHelp.Name = "menuHelp";
			resources.ApplyResources(this.menuHelp, "menuHelp");
			// 
			// menuHelpAbout
			// 
			this.menuHelpAbout.Name = "menuHelpAbout";
			resources.ApplyResources(this.menuHelpAbout, "menuHelpAbout");
			this.menuHelpAbout.Click += new System.EventHandler(this.menuHelp_ItemClick);
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolFileNew,
			this.toolFileOpen,
			toolStripSeparator501,
			this.toolFilePrint,
			this.toolFilePrintPreview,
			toolStripSeparator502,
			this.toolNavBack,
			this.toolNavForward,
			this.toolGoToParent,
			toolStripSeparator503,
			this.toolNewFolder,
			toolStripSeparator504,
			this.toolBookmarkAdd,
			this.toolBookmarkRemove});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip_ItemClicked);
			// 
			// toolFileNew
			// 
			this.toolFileNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolFileNew, "toolFileNew");
			this.toolFileNew.Name = "toolFileNew";
			// 
			// toolFileOpen
			// 
			this.toolFileOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolFileOpen, "toolFileOpen");
			this.toolFileOpen.Name = "toolFileOpen";
			// 
			// toolStripSeparator501
			// 
			toolStripSeparator501.Name = "toolStripSeparator501";
			resources.ApplyResources(toolStripSeparator501, "toolStripSeparator501");
			// 
			// toolFilePrint
			// 
			this.toolFilePrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolFilePrint.Image = global::Quadetix.LayoutUtilities.Manager.Properties.Resources.ToolMainPrint;
			resources.ApplyResources(this.toolFilePrint, "toolFilePrint");
			this.toolFilePrint.Name = "toolFilePrint";
			// 
			// toolFilePrintPreview
			// 
			this.toolFilePrintPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolFilePrintPreview, "toolFilePrintPreview");
			this.toolFilePrintPreview.Name = "toolFilePrintPreview";
			// 
			// toolStripSeparator502
			// 
			toolStripSeparator502.Name = "toolStripSeparator502";
			resources.ApplyResources(toolStripSeparator502, "toolStripSeparator502");
			// 
			// toolNavBack
			// 
			this.toolNavBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolNavBack.Image = global::Quadetix.LayoutUtilities.Manager.Properties.Resources.NavBack;
			resources.ApplyResources(this.toolNavBack, "toolNavBack");
			this.toolNavBack.Name = "toolNavBack";
			// 
			// toolNavForward
			// 
			this.toolNavForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolNavForward.Image = global::Quadetix.LayoutUtilities.Manager.Properties.Resources.NavForward;
			resources.ApplyResources(this.toolNavForward, "toolNavForward");
			this.toolNavForward.Name = "toolNavForward";
			// 
			// toolGoToParent
			// 
			this.toolGoToParent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolGoToParent.Image = global::Quadetix.LayoutUtilities.Manager.Properties.Resources.GoToParentFolderHS;
			resources.ApplyResources(this.toolGoToParent, "toolGoToParent");
			this.toolGoToParent.Name = "toolGoToParent";
			// 
			// toolStripSeparator503
			// 
			toolStripSeparator503.Name = "toolStripSeparator503";
			resources.ApplyResources(toolStripSeparator503, "toolStripSeparator503");
			// 
			// toolNewFolder
			// 
			this.toolNewFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolNewFolder.Image = global::Quadetix.LayoutUtilities.Manager.Properties.Resources.NewFolderHS;
			resources.ApplyResources(this.toolNewFolder, "toolNewFolder");
			this.toolNewFolder.Name = "toolNewFolder";
			// 
			// toolStripSeparator504
			// 
			toolStripSeparator504.Name = "toolStripSeparator504";
			resources.ApplyResources(toolStripSeparator504, "toolStripSeparator504");
			// 
			// toolBookmarkAdd
			// 
			this.toolBookmarkAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolBookmarkAdd, "toolBookmarkAdd");
			this.toolBookmarkAdd.Name = "toolBookmarkAdd";
			// 
			// toolBookmarkRemove
			// 
			this.toolBookmarkRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolBookmarkRemove, "toolBookmarkRemove");
			this.toolBookmarkRemove.Name = "toolBookmarkRemove";
			// 
			// splitContainerVert1
			// 
			resources.ApplyResources(this.splitContainerVert1, "splitContainerVert1");
			this.splitContainerVert1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainerVert1.Name = "splitContainerVert1";
			// 
			// splitContainerVert1.Panel1
			// 
			this.splitContainerVert1.Panel1.Controls.Add(this.splitContainerHorz1);
			// 
			// splitContainerVert1.Panel2
			// 
			this.splitContainerVert1.Panel2.Controls.Add(this.splitContainerVert2);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripStatusLabel1});
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.Name = "statusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
			// 
			// splitContainerHorz1
			// 
			resources.ApplyResources(this.splitContainerHorz1, "splitContainerHorz1");
			this.splitContainerHorz1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainerHorz1.Name = "splitContainerHorz1";
			// 
			// splitContainerHorz1.Panel1
			// 
			this.splitContainerHorz1.Panel1.Controls.Add(this.treeViewExplorer);
			// 
			// splitContainerHorz1.Panel2
			// 
			this.splitContainerHorz1.Panel2.Controls.Add(this.splitContainerHorz2);
			// 
			// treeViewExplorer
			// 
			this.treeViewExplorer.AllowDrop = true;
			this.treeViewExplorer.ContextMenuStrip = this.contextMenuExplorer;
			resources.ApplyResources(this.treeViewExplorer, "treeViewExplorer");
			this.treeViewExplorer.HiddenFolderDisplay = false;
			this.treeViewExplorer.HideSelection = false;
			this.treeViewExplorer.LabelEdit = true;
			this.treeViewExplorer.Name = "treeViewExplorer";
			this.treeViewExplorer.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewExplorer_AfterLabelEdit);
			this.treeViewExplorer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewExplorer_MouseUp);
			this.treeViewExplorer.Enter += new System.EventHandler(this.treeViewExplorer_Enter);
			this.treeViewExplorer.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewExplorer_DragDrop);
			this.treeViewExplorer.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewExplorer_AfterSelect);
			this.treeViewExplorer.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewExplorer_DragEnter);
			this.treeViewExplorer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewExplorer_KeyDown);
			this.treeViewExplorer.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewExplorer_NodeMouseClick);
			this.treeViewExplorer.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeViewExplorer_ItemDrag);
			this.treeViewExplorer.DragOver += new System.Windows.Forms.DragEventHandler(this.treeViewExplorer_DragOver);
			this.treeViewExplorer.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewExplorer_BeforeLabelEdit);
			// 
			// contextMenuExplorer
			// 
			this.contextMenuExplorer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuExplorerExpand,
			toolStripSeparator601,
			this.menuExplorerCut,
			this.menuExplorerCopy,
			this.menuExplorerPaste,
			toolStripSeparator602,
			this.menuExplorerDelete,
			this.menuExplorerRename});
			this.contextMenuExplorer.Name = "contextMenuExplorer";
			this.contextMenuExplorer.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			resources.ApplyResources(this.contextMenuExplorer, "contextMenuExplorer");
			// 
			// menuExplorerExpand
			// 
			this.menuExplorerExpand.Name = "menuExplorerExpand";
			resources.ApplyResources(this.menuExplorerExpand, "menuExplorerExpand");
			this.menuExplorerExpand.Click += new System.EventHandler(this.contextMenuExplorer_ItemClick);
			// 
			// toolStripSeparator601
			// 
			toolStripSeparator601.Name = "toolStripSeparator601";
			resources.ApplyResources(toolStripSeparator601, "toolStripSeparator601");
			// 
			// menuExplorerCut
			// 
			resources.ApplyResources(this.menuExplorerCut, "menuExplorerCut");
			this.menuExplorerCut.Name = "menuExplorerCut";
			this.menuExplorerCut.Click += new System.EventHandler(this.contextMenuExplorer_ItemClick);
			// 
			// menuExplorerCopy
			// 
			resources.ApplyResources(this.menuExplorerCopy, "menuExplorerCopy");
			this.menuExplorerCopy.Name = "menuExplorerCopy";
			this.menuExplorerCopy.Click += new System.EventHandler(this.contextMenuExplorer_ItemClick);
			// 
			// menuExplorerPaste
			// 
			resources.ApplyResources(this.menuExplorerPaste, "menuExplorerPaste");
			this.menuExplorerPaste.Name = "menuExplorerPaste";
			this.menuExplorerPaste.Click += new System.EventHandler(this.contextMenuExplorer_ItemClick);
			// 
			// toolStripSeparator602
			// 
			toolStripSeparator602.Name = "toolStripSeparator602";
			resources.ApplyResources(toolStripSeparator602, "toolStripSeparator602");
			// 
			// menuExplorerDelete
			// 
			this.menuExplorerDelete.Name = "menuExplorerDelete";
			resources.ApplyResources(this.menuExplorerDelete, "menuExplorerDelete");
			this.menuExplorerDelete.Click += new System.EventHandler(this.contextMenuExplorer_ItemClick);
			// 
			// menuExplorerRename
			// 
			this.menuExplorerRename.Name = "menuExplorerRename";
			resources.ApplyResources(this.menuExplorerRename, "menuExplorerRename");
			this.menuExplorerRename.Click += new System.EventHandler(this.contextMenuExplorer_ItemClick);
			// 
			// splitContainerHorz2
			// 
			resources.ApplyResources(this.splitContainerHorz2, "splitContainerHorz2");
			this.splitContainerHorz2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainerHorz2.Name = "splitContainerHorz2";
			// 
			// splitContainerHorz2.Panel1
			// 
			this.splitContainerHorz2.Panel1.Controls.Add(this.treeViewRecentFiles);
			// 
			// splitContainerHorz2.Panel2
			// 
			this.splitContainerHorz2.Panel2.Controls.Add(this.treeViewBookmark);
			// 
			// treeViewRecentFiles
			// 
			resources.ApplyResources(this.treeViewRecentFiles, "treeViewRecentFiles");
			this.treeViewRecentFiles.Name = "treeViewRecentFiles";
			this.treeViewRecentFiles.Enter += new System.EventHandler(this.treeViewRecentFiles_Enter);
			// 
			// treeViewBookmark
			// 
			this.treeViewBookmark.ImageList = this.imageListBookmark;
			this.treeViewBookmark.LabelEdit = true;
			resources.ApplyResources(this.treeViewBookmark, "treeViewBookmark");
			this.treeViewBookmark.Name = "treeViewBookmark";
			this.treeViewBookmark.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewBookmark_AfterLabelEdit);
			this.treeViewBookmark.Enter += new System.EventHandler(this.treeViewBookmark_Enter);
			this.treeViewBookmark.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewBookmark_AfterSelect);
			this.treeViewBookmark.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewBookmark_KeyDown);
			this.treeViewBookmark.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewBookmark_BeforeLabelEdit);
			// 
			// imageListBookmark
			// 
			this.imageListBookmark.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBookmark.ImageStream")));
			this.imageListBookmark.TransparentColor = System.Drawing.Color.Magenta;
			this.imageListBookmark.Images.SetKeyName(0, "AddBookmark.png");
			this.imageListBookmark.Images.SetKeyName(1, "WarningHS.png");
			// 
			// splitContainerVert2
			// 
			resources.ApplyResources(this.splitContainerVert2, "splitContainerVert2");
			this.splitContainerVert2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainerVert2.Name = "splitContainerVert2";
			// 
			// splitContainerVert2.Panel1
			// 
			this.splitContainerVert2.Panel1.BackColor = System.Drawing.Color.White;
			this.splitContainerVert2.Panel1.Controls.Add(this.sortListView1);
			// 
			// splitContainerVert2.Panel2
			// 
			this.splitContainerVert2.Panel2.Controls.Add(this.splitContainerHorz3);
			// 
			// sortListView1
			// 
			this.sortListView1.AllowDrop = true;
			this.sortListView1.ColumnMode = new GrapeSystems.Library.Controls.ComparerMode[] {
	GrapeSystems.Library.Controls.ComparerMode.String,
	GrapeSystems.Library.Controls.ComparerMode.DateTime,
	GrapeSystems.Library.Controls.ComparerMode.Integer};
			this.sortListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnName,
			this.columnDate,
			this.columnSize});
			this.sortListView1.ContextMenuStrip = this.contextMenuFileList;
			this.sortListView1.DispMode = GrapeSystems.Library.Controls.DisplayMode.Filesystem;
			resources.ApplyResources(this.sortListView1, "sortListView1");
			this.sortListView1.HideSelection = false;
			this.sortListView1.LabelEdit = true;
			this.sortListView1.LargeImageList = this.imageListFileList;
			this.sortListView1.Name = "sortListView1";
			this.sortListView1.SmallImageList = this.imageListFileList;
			this.sortListView1.UseCompatibleStateImageBehavior = false;
			this.sortListView1.View = System.Windows.Forms.View.Details;
			this.sortListView1.SelectedIndexChanged += new System.EventHandler(this.sortListView1_SelectedIndexChanged);
			this.sortListView1.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.sortListView1_AfterLabelEdit);
			this.sortListView1.Enter += new System.EventHandler(this.sortListView1_Enter);
			this.sortListView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.sortListView1_DragDrop);
			this.sortListView1.DoubleClick += new System.EventHandler(this.sortListView1_DoubleClick);
			this.sortListView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.sortListView1_DragEnter);
			this.sortListView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.sortListView1_KeyDown);
			this.sortListView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.sortListView1_ItemDrag);
			this.sortListView1.DragOver += new System.Windows.Forms.DragEventHandler(this.sortListView1_DragOver);
			this.sortListView1.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.sortListView1_BeforeLabelEdit);
			// 
			// columnName
			// 
			resources.ApplyResources(this.columnName, "columnName");
			// 
			// columnDate
			// 
			resources.ApplyResources(this.columnDate, "columnDate");
			// 
			// columnSize
			// 
			resources.ApplyResources(this.columnSize, "columnSize");
			// 
			// contextMenuFileList
			// 
			this.contextMenuFileList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuFileListOpen,
			toolStripSeparator701,
			this.menuFileListCut,
			this.menuFileListCopy,
			this.menuFileListPaste,
			toolStripSeparator702,
			this.menuFileListDelete,
			this.menuFileListRename});
			this.contextMenuFileList.Name = "contextMenuFileList";
			this.contextMenuFileList.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			resources.ApplyResources(this.contextMenuFileList, "contextMenuFileList");
			this.contextMenuFileList.Opened += new System.EventHandler(this.contextMenuFileList_Opened);
			// 
			// menuFileListOpen
			// 
			resources.ApplyResources(this.menuFileListOpen, "menuFileListOpen");
			this.menuFileListOpen.Name = "menuFileListOpen";
			this.menuFileListOpen.Click += new System.EventHandler(this.contextMenuFileList_ItemClick);
			// 
			// toolStripSeparator701
			// 
			toolStripSeparator701.Name = "toolStripSeparator701";
			resources.ApplyResources(toolStripSeparator701, "toolStripSeparator701");
			// 
			// menuFileListCut
			// 
			resources.ApplyResources(this.menuFileListCut, "menuFileListCut");
			this.menuFileListCut.Name = "menuFileListCut";
			this.menuFileListCut.Click += new System.EventHandler(this.contextMenuFileList_ItemClick);
			// 
			// menuFileListCopy
			// 
			resources.ApplyResources(this.menuFileListCopy, "menuFileListCopy");
			this.menuFileListCopy.Name = "menuFileListCopy";
			this.menuFileListCopy.Click += new System.EventHandler(this.contextMenuFileList_ItemClick);
			// 
			// menuFileListPaste
			// 
			resources.ApplyResources(this.menuFileListPaste, "menuFileListPaste");
			this.menuFileListPaste.Name = "menuFileListPaste";
			this.menuFileListPaste.Click += new System.EventHandler(this.contextMenuFileList_ItemClick);
			// 
			// toolStripSeparator702
			// 
			toolStripSeparator702.Name = "toolStripSeparator702";
			resources.ApplyResources(toolStripSeparator702, "toolStripSeparator702");
			// 
			// menuFileListDelete
			// 
			this.menuFileListDelete.Name = "menuFileListDelete";
			resources.ApplyResources(this.menuFileListDelete, "menuFileListDelete");
			this.menuFileListDelete.Click += new System.EventHandler(this.contextMenuFileList_ItemClick);
			// 
			// menuFileListRename
			// 
			this.menuFileListRename.Name = "menuFileListRename";
			resources.ApplyResources(this.menuFileListRename, "menuFileListRename");
			this.menuFileListRename.Click += new System.EventHandler(this.contextMenuFileList_ItemClick);
			// 
			// imageListFileList
			// 
			this.imageListFileList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListFileList.ImageStream")));
			this.imageListFileList.TransparentColor = System.Drawing.Color.Magenta;
			this.imageListFileList.Images.SetKeyName(0, "Doc16x16.ico");
			this.imageListFileList.Images.SetKeyName(1, "Doc16x16gray.ico");
			// 
			// fileSystemWatcher1
			// 
			this.fileSystemWatcher1.EnableRaisingEvents = true;
			this.fileSystemWatcher1.SynchronizingObject = this;
			this.fileSystemWatcher1.Changed += new System.IO.FileSystemEventHandler(this.fileSystemWatcher1_Changed);
			this.fileSystemWatcher1.Created += new System.IO.FileSystemEventHandler(this.fileSystemWatcher1_Changed);
			this.fileSystemWatcher1.Deleted += new System.IO.FileSystemEventHandler(this.fileSystemWatcher1_Changed);
			this.fileSystemWatcher1.Renamed += new System.IO.RenamedEventHandler(this.fileSystemWatcher1_Renamed);
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainerVert1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MainForm";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.splitContainerHorz3.Panel2.ResumeLayout(false);
			this.splitContainerHorz3.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.splitContainerVert1.Panel1.ResumeLayout(false);
			this.splitContainerVert1.Panel2.ResumeLayout(false);
			this.splitContainerVert1.ResumeLayout(false);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.splitContainerHorz1.Panel1.ResumeLayout(false);
			this.splitContainerHorz1.Panel2.ResumeLayout(false);
			this.splitContainerHorz1.ResumeLayout(false);
			this.contextMenuExplorer.ResumeLayout(false);
			this.splitContainerHorz2.Panel1.ResumeLayout(false);
			this.splitContainerHorz2.Panel2.ResumeLayout(false);
			this.splitContainerHorz2.ResumeLayout(false);
			this.splitContainerVert2.Panel1.ResumeLayout(false);
			this.splitContainerVert2.Panel2.ResumeLayout(false);
			this.splitContainerVert2.ResumeLayout(false);
			this.contextMenuFileList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion
	}
}
