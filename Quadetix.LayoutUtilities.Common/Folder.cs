using System;
using System.IO;

namespace Quadetix.LayoutUtilities.Common
{
    public static class Folder
    {
        /// <summary>
        /// The product's documents folder under the user's documents folder.
        /// </summary>
        public static string UserDocumentPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "QUADETIX", "Layout Utilities"); }
        }
    }
}
