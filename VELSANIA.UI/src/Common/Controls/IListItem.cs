/*
 * Contract for one section of a sectioned list. A section has an optional header and a set of
 * rows. It supplies view types and views for each, flags that enable the header or rows, and
 * callbacks for header and row clicks. Rows are addressed by overall position, section index and
 * row index.
 */
using Android.Content;
using Android.Views;
using System.Collections;

namespace VELSANIA.UI.Common.Controls
{
    public interface IListItem
    {
        bool HasHeader { get; }
        string Header { get; set; }
        IList Items { get; }
        int ItemCount { get; }
        int TotalRowCount { get; }

        int GetHeaderViewType();
        int GetItemViewType(int rowIndex);

        View GetHeaderView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent);
        View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent);
        bool IsAllRowEnabled { get; set; }
        bool IsHeaderEnabled { get; set; }

        bool IsRowEnabled(int position, int sectionIndex, int rowIndex);

        void OnHeaderClick(View sender, int position, int sectionIndex);
        void OnRowClick(View sender, int position, int sectionIndex, int rowIndex);
    }
}
