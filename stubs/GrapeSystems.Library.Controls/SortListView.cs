// Stand-in for the outside controls library GrapeSystems.Library.Controls: a list view that sorts by
// the clicked column (a second click turns the order round), comparing texts by the column's mode.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace GrapeSystems.Library.Controls
{
    public class SortListView : ListView
    {
        private readonly ItemComparer sorter;

        public SortListView()
        {
            sorter = new ItemComparer(this);
        }

        /// <summary>
        /// The comparer mode of each column; columns beyond it compare as strings.
        /// </summary>
        public ComparerMode[] ColumnMode { get; set; }

        public DisplayMode DispMode { get; set; }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);
            sorter.Descending = (sorter.Column == e.Column) && !sorter.Descending;
            sorter.Column = e.Column;
            ListViewItemSorter = sorter;
            Sort();
        }

        /// <summary>
        /// Mono's list lets the drag take the mouse-up, so the item pressed for it stays pressed and the
        /// next click acts on it, even after the list is refilled; it is let go as a mouse-up would.
        /// </summary>
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            object items = typeof(ListView).GetField("item_control", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(this);
            items?.GetType().GetMethod("ResetMouseState", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(items, null);
        }

        private class ItemComparer : IComparer
        {
            private readonly SortListView owner;

            public int Column = -1;
            public bool Descending;

            public ItemComparer(SortListView owner)
            {
                this.owner = owner;
            }

            public int Compare(object x, object y)
            {
                ListViewItem a = (ListViewItem)x;
                ListViewItem b = (ListViewItem)y;
                if (owner.DispMode == DisplayMode.Filesystem)
                {
                    bool folderA = IsFolder(a);
                    bool folderB = IsFolder(b);
                    if (folderA != folderB)
                    {
                        return folderA ? -1 : 1;
                    }
                }
                int column = Math.Max(Column, 0);
                ComparerMode mode = (owner.ColumnMode != null && column < owner.ColumnMode.Length) ? owner.ColumnMode[column] : ComparerMode.String;
                int result = CompareTexts(TextOf(a, column), TextOf(b, column), mode);
                if (result == 0 && column != 0)
                {
                    result = CompareTexts(a.Text, b.Text, ComparerMode.String);
                }
                return Descending ? -result : result;
            }

            private static bool IsFolder(ListViewItem item)
            {
                string path = item.Tag as string;
                return !string.IsNullOrEmpty(path) && Directory.Exists(path);
            }

            private static string TextOf(ListViewItem item, int column)
            {
                return (column < item.SubItems.Count) ? item.SubItems[column].Text : string.Empty;
            }

            // Empty texts, and texts that are not of the mode, come before the others.
            private static int CompareTexts(string a, string b, ComparerMode mode)
            {
                a = a ?? string.Empty;
                b = b ?? string.Empty;
                if (a.Length == 0 || b.Length == 0)
                {
                    return (a.Length == 0 ? 0 : 1) - (b.Length == 0 ? 0 : 1);
                }
                int? result = null;
                if (mode == ComparerMode.Integer)
                {
                    result = CompareParsed<long>(a, b, LeadingNumber);
                }
                else if (mode == ComparerMode.DateTime)
                {
                    result = CompareParsed<DateTime>(a, b, ParseDate);
                }
                if (result.HasValue)
                {
                    return result.Value;
                }
                return string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
            }

            private delegate bool Parser<T>(string text, out T value);

            // Both parsed: their order; one parsed: it comes after; neither: null.
            private static int? CompareParsed<T>(string a, string b, Parser<T> parse) where T : IComparable<T>
            {
                T valueA, valueB;
                bool isA = parse(a, out valueA);
                bool isB = parse(b, out valueB);
                if (isA && isB)
                {
                    return valueA.CompareTo(valueB);
                }
                if (isA != isB)
                {
                    return isA ? 1 : -1;
                }
                return null;
            }

            private static bool LeadingNumber(string text, out long number)
            {
                text = text.Trim();
                int length = (text.StartsWith("-")) ? 1 : 0;
                while (length < text.Length && text[length] >= '0' && text[length] <= '9')
                {
                    length++;
                }
                return long.TryParse(text.Substring(0, length), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number);
            }

            // The list writes dates with the current culture's date separator.
            private static bool ParseDate(string text, out DateTime date)
            {
                return DateTime.TryParseExact(text, "yyyy/MM/dd HH:mm", CultureInfo.CurrentCulture, DateTimeStyles.None, out date) ||
                    DateTime.TryParseExact(text, "yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ||
                    DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date);
            }
        }
    }
}
