// Stand-in for the outside controls library GrapeSystems.Library.Controls: the Windows shell's file
// operation (SHFileOperation), done here with System.IO; delete with FOF_ALLOWUNDO moves to the user's
// trash as the freedesktop.org Trash specification says.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace GrapeSystems.Library.Controls
{
    /// <summary>
    /// Carries out SHFileOperation in managed code: each path of pFrom is deleted, moved, copied or
    /// renamed in turn, and the first non-zero item result is returned. Unlike the Windows shell,
    /// which shows progress and confirmation dialogs unless flags turn them off, this stub shows no
    /// dialog at all. As a result, hwnd, lpszProgressTitle, FOF_SILENT and FOF_WANTNUKEWARNING have
    /// no effect here.
    /// </summary>
    public static class WindowsAPI
    {
        public struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public uint wFunc;
            /// <summary>Paths, each ended by a NUL, the list ended by one more NUL.</summary>
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            public int fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        public const uint FO_MOVE = 1;
        public const uint FO_COPY = 2;
        public const uint FO_DELETE = 3;
        public const uint FO_RENAME = 4;

        public const ushort FOF_SILENT = 0x4;
        public const ushort FOF_RENAMEONCOLLISION = 0x8;
        public const ushort FOF_ALLOWUNDO = 0x40;
        public const ushort FOF_WANTNUKEWARNING = 0x4000;

        private const int ErrorFailed = 1;
        private const int ErrorFileNotFound = 2;
        private const int ErrorAlreadyExists = 183;

        /// <summary>
        /// Deletes, moves, copies or renames the paths of op.pFrom (to op.pTo). Returns 0 on success;
        /// an item skipped because its target exists sets fAnyOperationsAborted.
        /// </summary>
        public static int SHFileOperation(ref SHFILEOPSTRUCT op)
        {
            try
            {
                List<string> from = SplitList(op.pFrom);
                // Only the first path of pTo is ever read, whereas the shell can take one
                // destination per source with FOF_MULTIDESTFILES.
                List<string> to = SplitList(op.pTo);
                bool renameOnCollision = (op.fFlags & FOF_RENAMEONCOLLISION) != 0;
                if (from.Count == 0 || (op.wFunc != FO_DELETE && to.Count == 0))
                {
                    return ErrorFileNotFound;
                }

                int result = 0;
                foreach (string source in from)
                {
                    int itemResult;
                    if (!File.Exists(source) && !Directory.Exists(source))
                    {
                        itemResult = ErrorFileNotFound;
                    }
                    else if (op.wFunc == FO_DELETE)
                    {
                        itemResult = ((op.fFlags & FOF_ALLOWUNDO) != 0) ? MoveToTrash(source) : DeletePath(source);
                    }
                    else if (op.wFunc == FO_MOVE || op.wFunc == FO_COPY)
                    {
                        // Into pTo when it is a folder, else to pTo itself.
                        string target = Directory.Exists(to[0]) ? Path.Combine(to[0], Path.GetFileName(source)) : to[0];
                        if (op.wFunc == FO_MOVE && target == source)
                        {
                            continue;
                        }
                        if (Directory.Exists(source) && target.StartsWith(source + Path.DirectorySeparatorChar))
                        {
                            itemResult = ErrorFailed;
                        }
                        else
                        {
                            // Where the shell would ask whether to replace an existing target,
                            // this stub silently skips the item, sets fAnyOperationsAborted and
                            // leaves the result unchanged.
                            if (File.Exists(target) || Directory.Exists(target))
                            {
                                if (!renameOnCollision)
                                {
                                    op.fAnyOperationsAborted = 1;
                                    continue;
                                }
                                target = FreeName(target, " - Copy", " - Copy ({0})");
                            }
                            itemResult = (op.wFunc == FO_MOVE) ? MovePath(source, target) : CopyPath(source, target);
                        }
                    }
                    else if (op.wFunc == FO_RENAME)
                    {
                        string target = to[0];
                        if (target == source)
                        {
                            itemResult = 0;
                        }
                        else if (File.Exists(target) || Directory.Exists(target))
                        {
                            itemResult = renameOnCollision ? MovePath(source, FreeName(target, " (2)", " ({0})")) : ErrorAlreadyExists;
                        }
                        else
                        {
                            itemResult = MovePath(source, target);
                        }
                    }
                    else
                    {
                        itemResult = ErrorFailed;
                    }
                    if (result == 0)
                    {
                        result = itemResult;
                    }
                    if (op.wFunc == FO_RENAME)
                    {
                        break;
                    }
                }
                return result;
            }
            catch (Exception)
            {
                return ErrorFailed;
            }
        }

        // The full paths of a NUL-separated list, without a trailing separator.
        private static List<string> SplitList(string list)
        {
            List<string> paths = new List<string>();
            foreach (string item in (list ?? string.Empty).Split('\0'))
            {
                if (item.Length > 0)
                {
                    string path = Path.GetFullPath(item);
                    while (path.Length > 1 && path != Path.GetPathRoot(path) &&
                        (path.EndsWith(Path.DirectorySeparatorChar.ToString()) || path.EndsWith(Path.AltDirectorySeparatorChar.ToString())))
                    {
                        path = path.Substring(0, path.Length - 1);
                    }
                    paths.Add(path);
                }
            }
            return paths;
        }

        // A path beside the given one that is free: for "a.txt", "a - Copy.txt", then "a - Copy (2).txt"...
        // first is put after the name, later ones are made by formatting with the number from 2 on.
        private static string FreeName(string path, string first, string later)
        {
            string folder = Path.GetDirectoryName(path);
            bool isFile = File.Exists(path);
            string name = isFile ? Path.GetFileNameWithoutExtension(path) : Path.GetFileName(path);
            string extension = isFile ? Path.GetExtension(path) : string.Empty;
            string candidate = Path.Combine(folder, name + first + extension);
            for (int i = 2; File.Exists(candidate) || Directory.Exists(candidate); i++)
            {
                candidate = Path.Combine(folder, name + string.Format(later, i) + extension);
            }
            return candidate;
        }

        private static bool IsRealFolder(string path)
        {
            return Directory.Exists(path) && (File.GetAttributes(path) & FileAttributes.ReparsePoint) == 0;
        }

        // Deletes a file or a folder with all it holds; a link is removed, never what it points at.
        private static int DeletePath(string path)
        {
            try
            {
                if (IsRealFolder(path))
                {
                    foreach (string entry in Directory.GetFileSystemEntries(path))
                    {
                        int result = DeletePath(entry);
                        if (result != 0)
                        {
                            return result;
                        }
                    }
                    Directory.Delete(path);
                }
                else if (Directory.Exists(path))
                {
                    Directory.Delete(path);
                }
                else
                {
                    File.Delete(path);
                }
                return 0;
            }
            catch (Exception)
            {
                return ErrorFailed;
            }
        }

        // Copies a file, or a folder with all it holds; links are copied as what they point at,
        // except links to folders, which are left out.
        private static int CopyPath(string source, string target)
        {
            try
            {
                if (IsRealFolder(source))
                {
                    Directory.CreateDirectory(target);
                    foreach (string entry in Directory.GetFileSystemEntries(source))
                    {
                        int result = CopyPath(entry, Path.Combine(target, Path.GetFileName(entry)));
                        if (result != 0)
                        {
                            return result;
                        }
                    }
                }
                else if (File.Exists(source))
                {
                    File.Copy(source, target, false);
                }
                return 0;
            }
            catch (Exception)
            {
                return ErrorFailed;
            }
        }

        // Moves or renames; between file systems a folder is copied and then deleted.
        private static int MovePath(string source, string target)
        {
            try
            {
                if (Directory.Exists(source))
                {
                    Directory.Move(source, target);
                }
                else
                {
                    File.Move(source, target);
                }
                return 0;
            }
            catch (IOException)
            {
                if (!Directory.Exists(source) || File.Exists(target) || Directory.Exists(target))
                {
                    return ErrorFailed;
                }
                int result = CopyPath(source, target);
                return (result != 0) ? result : DeletePath(source);
            }
            catch (Exception)
            {
                return ErrorFailed;
            }
        }

        // Moves a path into ~/.local/share/Trash/files (or $XDG_DATA_HOME/Trash/files) under a free
        // name, with its .trashinfo in Trash/info, written first to claim the name.
        private static int MoveToTrash(string path)
        {
            string data = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            if (string.IsNullOrEmpty(data))
            {
                string home = Environment.GetEnvironmentVariable("HOME");
                if (string.IsNullOrEmpty(home))
                {
                    home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                }
                data = Path.Combine(Path.Combine(home, ".local"), "share");
            }
            string files = Path.Combine(Path.Combine(data, "Trash"), "files");
            string info = Path.Combine(Path.Combine(data, "Trash"), "info");
            try
            {
                Directory.CreateDirectory(files);
                Directory.CreateDirectory(info);
            }
            catch (Exception)
            {
                return ErrorFailed;
            }

            string name = Path.GetFileName(path);
            StringBuilder escaped = new StringBuilder();
            foreach (string part in path.Split(Path.DirectorySeparatorChar))
            {
                if (part.Length > 0)
                {
                    escaped.Append('/').Append(Uri.EscapeDataString(part));
                }
            }
            string text = "[Trash Info]\nPath=" + escaped + "\nDeletionDate=" +
                DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "\n";

            for (int i = 1; i < 10000; i++)
            {
                string trashName = (i == 1) ? name : name + "." + i;
                string infoPath = Path.Combine(info, trashName + ".trashinfo");
                string filesPath = Path.Combine(files, trashName);
                if (File.Exists(infoPath) || File.Exists(filesPath) || Directory.Exists(filesPath))
                {
                    continue;
                }
                try
                {
                    using (FileStream stream = new FileStream(infoPath, FileMode.CreateNew, FileAccess.Write))
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(text);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
                catch (IOException)
                {
                    continue;
                }
                int result = MovePath(path, filesPath);
                if (result != 0)
                {
                    File.Delete(infoPath);
                }
                return result;
            }
            return ErrorFailed;
        }
    }
}
