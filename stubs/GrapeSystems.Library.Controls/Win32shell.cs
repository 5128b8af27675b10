// Stand-in for the outside controls library GrapeSystems.Library.Controls: the shell's folder kinds and
// the folder information that ExplorerTreeView keeps in each node's Tag.
using System;

namespace GrapeSystems.Library.Controls
{
    public class Win32shell
    {
        public enum CSIDL
        {
            /// <summary>The computer, root of the folder tree (no folder behind it).</summary>
            Drives,
            NormalFolder,
            /// <summary>A logical drive under the computer.</summary>
            Drive,
        }

        /// <summary>
        /// What a tree node stands for and what may be done with it. A new one is the computer root:
        /// no path, nothing allowed.
        /// </summary>
        public class FolderInfo
        {
            public CSIDL CSIDLValue { get; set; }
            public string FullPath { get; set; }
            public bool IsCut { get; set; }
            public bool IsCopy { get; set; }
            public bool IsPaste { get; set; }
            public bool IsNameEdit { get; set; }

            public FolderInfo()
            {
                CSIDLValue = CSIDL.Drives;
                FullPath = string.Empty;
            }
        }
    }
}
