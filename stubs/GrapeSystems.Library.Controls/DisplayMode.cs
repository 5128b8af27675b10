// Stand-in for the outside controls library GrapeSystems.Library.Controls: whether SortListView keeps
// folders before files when it sorts.
namespace GrapeSystems.Library.Controls
{
    public enum DisplayMode
    {
        Normal,
        /// <summary>Items whose Tag is the path of a folder stay before the others.</summary>
        Filesystem,
    }
}
