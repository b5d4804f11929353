/*
 * Presents a list of error records as one section of a sectioned list. The constructor snapshots
 * the errors. The row count properties tell the list how many positions the section takes. The
 * view methods fill reused or newly inflated rows, the header first when there is one.
 */
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Error;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.RichObject.Detail
{
    /// <summary>
    /// A section of a detail list that shows errors, one row per error, numbered from 1, with an
    /// optional header.
    /// </summary>
    public class RichedObjectDetailPageErrorItem : IListItem
    {
        public RichedObjectDetailPageErrorItem(IEnumerable<ErrorData> errors, string header = null)
        {
            // Copies the sequence into a new list, so later changes to the caller's collection do
            // not alter the rows. A null sequence throws here.
            StrongTypeItems = new List<ErrorData>(errors);
            Header = header;
        }

        public List<ErrorData> StrongTypeItems { get; private set; }

        public bool HasHeader => !string.IsNullOrEmpty(Header);

        public string Header { get; set; }

        public IList Items => StrongTypeItems;

        public int ItemCount => StrongTypeItems.Count;

        /// <summary>
        /// The header takes one position of its own: three errors with a header give 4 rows, and
        /// without a header 3.
        /// </summary>
        public int TotalRowCount => ItemCount + (HasHeader ? 1 : 0);

        public bool IsAllRowEnabled { get; set; } = true;

        public bool IsHeaderEnabled { get; set; } = true;

        public int GetHeaderViewType()
        {
            return (int)ERichedObjectDetailViewType.Header;
        }

        public int GetItemViewType(int rowIndex)
        {
            return (int)ERichedObjectDetailViewType.ErrorType;
        }

        public View GetHeaderView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
        {
            // A recycled view is refilled instead of inflating a new row.
            var view = convertView ?? LayoutInflater.From(context).Inflate(Resource.Layout.list_header_row, parent, false);
            view.FindViewById<TextView>(Resource.Id.List_Header_Txt).Text = Header;
            return view;
        }

        public View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(context).Inflate(Resource.Layout.riched_object_detail_error_list_row, parent, false);
            // rowIndex counts from 0 within the section, so the first error is shown as number 1.
            view.FindViewById<TextView>(Resource.Id.RichedObjErrorRow_Txt).Text =
                string.Format(Strings.RichedObjectDetail_ListErr_Message, rowIndex + 1, StrongTypeItems[rowIndex].Message);
            return view;
        }

        public bool IsRowEnabled(int position, int sectionIndex, int rowIndex)
        {
            return true;
        }

        /// <summary>
        /// Taps on the header and on rows have no effect in this section.
        /// </summary>
        public void OnHeaderClick(View sender, int position, int sectionIndex)
        {
        }

        public void OnRowClick(View sender, int position, int sectionIndex, int rowIndex)
        {
        }
    }
}
