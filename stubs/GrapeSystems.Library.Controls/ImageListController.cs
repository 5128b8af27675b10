// Stand-in for the outside controls library GrapeSystems.Library.Controls: the shell icon of a file or
// folder. Here every existing path gets the same placeholder icon.
using System.Drawing;
using System.IO;

namespace GrapeSystems.Library.Controls
{
    public class ImageListController
    {
        /// <summary>
        /// An icon for an existing file or folder; null when the path does not exist.
        /// </summary>
        public static Icon GetFileIcon(string path)
        {
            if (string.IsNullOrEmpty(path) || !(File.Exists(path) || Directory.Exists(path)))
            {
                return null;
            }
            return new Icon(SystemIcons.Application, 16, 16);
        }
    }
}
