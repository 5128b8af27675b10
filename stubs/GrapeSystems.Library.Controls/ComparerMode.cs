// Stand-in for the outside controls library GrapeSystems.Library.Controls: how SortListView compares
// the texts of one column.
namespace GrapeSystems.Library.Controls
{
    public enum ComparerMode
    {
        String,
        /// <summary>Dates written "yyyy/MM/dd HH:mm".</summary>
        DateTime,
        /// <summary>The number at the start of the text, as in "12 KB".</summary>
        Integer,
    }
}
