/*
 * Shows a list of groups as one flat RecyclerView list and turns each group's header and value
 * rows into editable form rows. Every callback gets a flat adapter position, and GetActualPosition
 * turns it into a group index (section) and a row inside that group, where row -1 means the
 * group's header. OnCreateViewHolder picks a layout and holder from the row's value type.
 * OnBindViewHolder fills the holder from the group's key info and key value and sets the read-only
 * state, the required-value marker and the look for each status. Clicks, switch changes and text
 * edits go back through IsEnabled, write into the group's key values and raise the adapter's
 * events.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using VELSANIA.Core;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.RichObject.Detail;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Helpers;

namespace VELSANIA.UI.RichObject.InlineDetail
{
    /// <summary>
    /// Holds the groups in Datas and maps between flat positions and (section, row) pairs. Headers
    /// take one flat position ahead of their rows, and the rest of the adapter relies on that
    /// layout.
    /// </summary>
    public class BaseRichedObjectAdapter : RecyclerView.Adapter
    {
        #region autoEvent:BooleanItemChanged,TextChanged,HeaderClick,ItemClick
        /// <summary>
        /// The int passed with BooleanItemChanged and TextChanged is the flat adapter position,
        /// raised after the new value has been written into the group's key value.
        /// </summary>
        public event Action<int> BooleanItemChanged;
        public event Action<int> TextChanged;
        public event System.EventHandler<RichedObjectDetailAdapterClickEventArgs> HeaderClick;
        public event System.EventHandler<RichedObjectDetailAdapterClickEventArgs> ItemClick;
        public event System.EventHandler<RichedObjectDetailAdapterClickEventArgs> ErrorItemClick;
        #endregion
        #region autoFieldProperty:Datas
        /// <summary>
        /// The order of the groups sets the flat positions. Replacing or editing this list does not
        /// notify the RecyclerView, so callers must do that themselves.
        /// </summary>
        public List<IListItem> Datas { get; set; }
        #endregion
        /// <summary>
        /// Master switch read by IsEnabled: while false, no header, row or error row reacts to
        /// clicks, checks or typing.
        /// </summary>
        private bool mEnabled = true;
        /// <summary>
        /// Read only by AreAllItemsEnabled. IsEnabled does not look at this flag.
        /// </summary>
        private bool mAllItemsEnabled = true;

        public BaseRichedObjectAdapter()
            : base()
        {
            Datas = new List<IListItem>();
        }

        #region autoProperty:Enabled
        /// <summary>
        /// Setting a different value redraws the whole list. Setting the current value again does
        /// nothing.
        /// </summary>
        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled != value)
                {
                    mEnabled = value;
                    this.NotifyDataSetChanged();
                }
            }
        }
        #endregion

        #region autoProperty:AllItemsEnabled
        /// <summary>
        /// Changing the value triggers a full NotifyDataSetChanged, the same as Enabled.
        /// </summary>
        public bool AllItemsEnabled
        {
            get { return mAllItemsEnabled; }
            set
            {
                if (mAllItemsEnabled != value)
                {
                    mAllItemsEnabled = value;
                    this.NotifyDataSetChanged();
                }
            }
        }
        #endregion

        public bool AreAllItemsEnabled()
        {
            return Enabled && AllItemsEnabled;
        }

        /// <summary>
        /// Maps the flat position to its group and row, then applies the per-group rules in the
        /// overload below.
        /// </summary>
        public bool IsEnabled(int position)
        {
            int section, row;
            GetActualPosition(position, out section, out row);
            return IsEnabled(position, section, row);
        }

        /// <summary>
        /// The result comes from the adapter switch first and the group second. If Enabled is
        /// false, the result is false. If the group enables all rows, the result is true. Otherwise
        /// a header uses IsHeaderEnabled and a row asks the group through IsRowEnabled.
        /// </summary>
        protected bool IsEnabled(int position, int section, int row)
        {
            // A position that maps to no group, such as -1 from a holder that is being removed or
            // not yet laid out, is never enabled.
            if (section == -1)
                return false;
            if (Enabled)
            {
                if (Datas[section].IsAllRowEnabled)
                    return true;
                else
                {
                    if (row == -1)
                        return Datas[section].IsHeaderEnabled;
                    else
                        return Datas[section].IsRowEnabled(position, section, row);
                }
            }
            // This point is reached only when Enabled is false, so the method returns false.
            return Enabled;
        }

        /// <summary>
        /// Headers are identified by row -1 alone, rows of an error group are error rows. Every
        /// other row is assumed to belong to an IRichedObjectDetailItem group, and value types
        /// without a case of their own are shown as String.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            int section, row;
            GetActualPosition(position, out section, out row);
            if (row == -1)
                return (int)ERichedObjectDetailViewType.Header;
            if (Datas[section] is RichedObjectDetailPageErrorItem)
                return (int)ERichedObjectDetailViewType.ErrorType;

            // This cast assumes every group that is not an error group implements
            // IRichedObjectDetailItem.
            IRichedObjectDetailItem item = Datas[section] as IRichedObjectDetailItem;
            switch (item.GetValueType(row))
            {
                case ValueDataType.Boolean:
                    return (int)ERichedObjectDetailViewType.Boolean;
                case ValueDataType.RichedObject:
                    return (int)ERichedObjectDetailViewType.RichedObject;
                case ValueDataType.DateTime:
                    return (int)ERichedObjectDetailViewType.Datetime;
                case ValueDataType.Date:
                    return (int)ERichedObjectDetailViewType.Date;
                case ValueDataType.Time:
                    return (int)ERichedObjectDetailViewType.Time;
                case ValueDataType.Enum:
                    return (int)ERichedObjectDetailViewType.Enum;
                case ValueDataType.Numeric:
                    return (int)ERichedObjectDetailViewType.Numeric;
                case ValueDataType.String:
                default:
                    return (int)ERichedObjectDetailViewType.String;
            }
        }

        /// <summary>
        /// Walks the groups, keeping p as the flat position where the current group starts and s as
        /// its index. Example: group A has a header and TotalRowCount 3, and group B has no header
        /// and TotalRowCount 2. Position 0 gives (0, -1), position 2 gives (0, 1) and position 3
        /// gives (1, 0). Position 5 falls past every group and leaves (-1, -1).
        /// </summary>
        public void GetActualPosition(int position, out int section, out int row)
        {
            section = -1;
            row = -1;
            int s = 0;
            int p = 0;
            for (int i = 0; i < Datas.Count; i++)
            {
                var group = Datas[i];
                // TotalRowCount includes the header when there is one. A headed group with count 3
                // therefore covers its header plus rows 0 and 1.
                if (p <= position && position < p + group.TotalRowCount)
                {
                    if (group.HasHeader)
                    {
                        if (position == p)
                        {
                            section = s;
                            row = -1;
                        }
                        else
                        {
                            section = s;
                            // The header takes the first position of the group, so the first value
                            // row is one step after p.
                            row = position - p - 1;
                        }
                    }
                    else
                    {
                        section = s;
                        row = position - p;
                    }
                    break;
                }

                // Moves p to the start of the next group only after the current group is known not
                // to contain the position.
                p += group.TotalRowCount;
                s++;
            }
        }

        /// <summary>
        /// Inflates with no parent root. The six value types listed together share one layout and
        /// holder, so they differ only in the view type number that OnBindViewHolder switches on.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = null;
            RecyclerView.ViewHolder vh = null;

            //根据类型判断UI加载啥布局
            switch ((ERichedObjectDetailViewType)viewType)
            {
                case ERichedObjectDetailViewType.Header:
                    itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.list_header_row, null);
                    vh = new HeaderRowHolder(itemView, OnHeaderClick);
                    break;
                case ERichedObjectDetailViewType.String:
                    itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.list_edit_row_string, null);
                    // The string holder gets separate callbacks for a row tap, focus changes of
                    // its edit box and text edits. All three pass the holder itself so the adapter
                    // can switch the holder's views.
                    vh = new RichedObjectAdapterStringViewHolder(itemView,
                                                                OnTextRowClick,
                                                                (adapter, position, editFocus) => OnTextRowFocusChanged(adapter, position, editFocus),
                                                                (adapter, position, text) => OnTextChanged(adapter, position, text));
                    break;
                case ERichedObjectDetailViewType.Boolean:
                    itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.list_edit_row_boolean, null);
                    vh = new RichedObjectAdapterBooleanViewHolder(itemView,
                                                                        (item, position) => OnRowClick(item, position),
                                                                        (buttonView, position, isChecked) => OnCheckChangedListener(buttonView, position, isChecked));
                    break;
                case ERichedObjectDetailViewType.RichedObject:
                case ERichedObjectDetailViewType.Numeric:
                case ERichedObjectDetailViewType.Date:
                case ERichedObjectDetailViewType.Datetime:
                case ERichedObjectDetailViewType.Enum:
                case ERichedObjectDetailViewType.Time:
                    itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.list_edit_row_default, null);
                    // These rows only show a value and react to a tap through OnRowClick. Editing
                    // them is left to the group's OnRowClick and the ItemClick subscribers.
                    vh = new RichedObjectAdapterDefaultViewHolder(itemView, OnRowClick);
                    break;
                case ERichedObjectDetailViewType.ErrorType:
                    itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.riched_object_detail_error_list_row, null);
                    vh = new RichedObjectDetailPageErrorRowHolder(itemView,OnErrorRowClick);
                    break;
            }
            return vh;
        }

        /// <summary>
        /// Recomputes the view type from the position, so the cast to the holder class made for
        /// that type in OnCreateViewHolder holds. Each branch then resets every visual property it
        /// uses, because recycled holders keep the state of an earlier row.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            int viewType = GetItemViewType(position);
            int section, row;
            GetActualPosition(position, out section, out row);
            bool readOnly;
            switch ((ERichedObjectDetailViewType)viewType)
            {
                case ERichedObjectDetailViewType.Header:
                    HeaderRowHolder holderHeader = viewHolder as HeaderRowHolder;
                    holderHeader.TextTitle.Text = Datas[section].Header;
                    break;
                case ERichedObjectDetailViewType.RichedObject:
                    //根据位置索引找到模型类对应的数据
                    IRichedObjectDetailItem richedObjectDetailItem = Datas[section] as IRichedObjectDetailItem;
                    // A row is read-only if the server-wide ReadOnly setting is on, or
                    // KeyValueDataHelper reports the key as read-only, or the group's CanEdit is
                    // false. The nested conditionals amount to an OR of the three.
                    readOnly = CoreManager.Instance.ServerSettings.ReadOnly ? true : KeyValueDataHelper.IsReadOnly(richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row)) ? true : !richedObjectDetailItem.CanEdit;

                    RichedObjectAdapterDefaultViewHolder holderObject = viewHolder as RichedObjectAdapterDefaultViewHolder;
                    holderObject.TextTitle.Text = richedObjectDetailItem.GetKeyInfo(row).DisplayName;
                    holderObject.TextContent.Text = richedObjectDetailItem.GetDisplayValue(row);
                    // Read-only rows lose the right arrow and stop being clickable.
                    holderObject.ImgRight.Visibility = readOnly ? ViewStates.Gone : ViewStates.Visible;
                    holderObject.ItemView.Clickable = !readOnly;
                    SetIsRequiredResource(holderObject.ViewStatus, richedObjectDetailItem.ShowIsRequiredIndicator, richedObjectDetailItem.GetValueType(row), richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row));
                    SetRowBackgroundResource(holderObject.ItemView, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetTitleTextAppearance(holderObject.TextTitle, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetContentTextAppearance(holderObject.TextContent, richedObjectDetailItem.GetKeyValue(row).Status);
                    break;
                case ERichedObjectDetailViewType.String:
                    //根据位置索引找到模型类对应的数据
                    richedObjectDetailItem = Datas[section] as IRichedObjectDetailItem;
                    readOnly = CoreManager.Instance.ServerSettings.ReadOnly ? true : KeyValueDataHelper.IsReadOnly(richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row)) ? true : !richedObjectDetailItem.CanEdit;

                    decimal maxStringLength;
                    // Max is parsed with the invariant culture so that a stored limit such as "50"
                    // or "50.0" reads the same on any device locale. The decimal is cut down to an
                    // int for the length filter, so "50.9" allows 50 characters. An empty or
                    // unreadable Max sets no limit.
                    bool hasMaxStringLength = decimal.TryParse(richedObjectDetailItem.GetKeyValue(row).Max, NumberStyles.Any, CultureInfo.InvariantCulture, out maxStringLength);
                    RichedObjectAdapterStringViewHolder holderString = viewHolder as RichedObjectAdapterStringViewHolder;
                    // Detaches the holder's edit, focus and click handlers before the writes
                    // below. Otherwise setting TextEdit.Text would run OnTextChanged, write the
                    // value back and raise TextChanged for a row the user never edited. Detaching
                    // also keeps handlers from an earlier binding from piling up.
                    holderString.Uninitialize();
                    holderString.TextTitle.Text = richedObjectDetailItem.GetKeyInfo(row).DisplayName;
                    holderString.TextDisplay.Text = richedObjectDetailItem.GetDisplayValue(row);
                    holderString.TextEdit.Text = richedObjectDetailItem.GetKeyValue(row).Value;
                    // Passing an empty filter array clears a length limit left on a recycled
                    // holder by a previous row. For example, a Max of "50" installs a 50-character
                    // limit.
                    holderString.TextEdit.SetFilters(hasMaxStringLength ? new IInputFilter[] { new InputFilterLengthFilter((int)maxStringLength) } : new IInputFilter[0]);
                    // The edit box stays hidden and TextDisplay shows the value until the row is
                    // tapped or its edit box gains focus.
                    holderString.TextEdit.Visibility = ViewStates.Invisible;
                    holderString.ImgRight.Visibility = readOnly ? ViewStates.Gone : ViewStates.Visible;
                    // Clickable must be set before Initialize, because Initialize attaches the row
                    // click handler only when the row is clickable. A read-only string row
                    // therefore gets no click handler at all.
                    holderString.ItemView.Clickable = !readOnly;
                    SetIsRequiredResource(holderString.ViewStatus, richedObjectDetailItem.ShowIsRequiredIndicator, richedObjectDetailItem.GetValueType(row), richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row));
                    SetRowBackgroundResource(holderString.ItemView, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetTitleTextAppearance(holderString.TextTitle, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetContentTextAppearance(holderString.TextEdit, richedObjectDetailItem.GetKeyValue(row).Status);
                    // Reattaches the handlers only after all programmatic writes are done, so from
                    // here on they see only user input.
                    holderString.Initialize();
                    break;

                case ERichedObjectDetailViewType.Boolean:
                    richedObjectDetailItem = Datas[section] as IRichedObjectDetailItem;
                    readOnly = CoreManager.Instance.ServerSettings.ReadOnly ? true : KeyValueDataHelper.IsReadOnly(richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row)) ? true : !richedObjectDetailItem.CanEdit;

                    RichedObjectAdapterBooleanViewHolder holderBoolean = viewHolder as RichedObjectAdapterBooleanViewHolder;
                    holderBoolean.Uninitialize();
                    holderBoolean.TextTitle.Text = richedObjectDetailItem.GetKeyInfo(row).DisplayName;
                    holderBoolean.TextContent.Text = richedObjectDetailItem.GetDisplayValue(row);
                    // The stored value is compared in lower case with "true", so "True" or "TRUE"
                    // turns the switch on, and any other text turns it off.
                    holderBoolean.Switch.Checked = richedObjectDetailItem.GetKeyValue(row).Value.ToLower() == bool.TrueString.ToLower() ? true : false;
                    holderBoolean.ItemView.Clickable = !readOnly;
                    // Initialize makes the row clickable again, so read-only is kept by the switch.
                    holderBoolean.Switch.Enabled = !readOnly;
                    holderBoolean.Switch.ShowText = false;
                    SetIsRequiredResource(holderBoolean.ViewStatus, richedObjectDetailItem.ShowIsRequiredIndicator, richedObjectDetailItem.GetValueType(row), richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row));
                    SetRowBackgroundResource(holderBoolean.ItemView, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetTitleTextAppearance(holderBoolean.TextTitle, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetContentTextAppearance(holderBoolean.TextContent, richedObjectDetailItem.GetKeyValue(row).Status);
                    holderBoolean.Initialize();
                    break;
                case ERichedObjectDetailViewType.Date:
                    richedObjectDetailItem = Datas[section] as IRichedObjectDetailItem;
                    readOnly = CoreManager.Instance.ServerSettings.ReadOnly ? true : KeyValueDataHelper.IsReadOnly(richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row)) ? true : !richedObjectDetailItem.CanEdit;

                    // The Date, Datetime, Numeric and Enum branches bind the shared default holder
                    // in exactly the same way as the RichedObject branch. They differ only in
                    // their view type.
                    RichedObjectAdapterDefaultViewHolder holderDate = viewHolder as RichedObjectAdapterDefaultViewHolder;
                    holderDate.TextTitle.Text = richedObjectDetailItem.GetKeyInfo(row).DisplayName;
                    holderDate.TextContent.Text = richedObjectDetailItem.GetDisplayValue(row);
                    holderDate.ImgRight.Visibility = readOnly ? ViewStates.Gone : ViewStates.Visible;
                    holderDate.ItemView.Clickable = !readOnly;
                    SetIsRequiredResource(holderDate.ViewStatus, richedObjectDetailItem.ShowIsRequiredIndicator, richedObjectDetailItem.GetValueType(row), richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row));
                    SetRowBackgroundResource(holderDate.ItemView, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetTitleTextAppearance(holderDate.TextTitle, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetContentTextAppearance(holderDate.TextContent, richedObjectDetailItem.GetKeyValue(row).Status);
                    break;
                case ERichedObjectDetailViewType.Datetime:
                    richedObjectDetailItem = Datas[section] as IRichedObjectDetailItem;
                    readOnly = CoreManager.Instance.ServerSettings.ReadOnly ? true : KeyValueDataHelper.IsReadOnly(richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row)) ? true : !richedObjectDetailItem.CanEdit;

                    RichedObjectAdapterDefaultViewHolder holderDatetime = viewHolder as RichedObjectAdapterDefaultViewHolder;
                    holderDatetime.TextTitle.Text = richedObjectDetailItem.GetKeyInfo(row).DisplayName;
                    holderDatetime.TextContent.Text = richedObjectDetailItem.GetDisplayValue(row);
                    holderDatetime.ImgRight.Visibility = readOnly ? ViewStates.Gone : ViewStates.Visible;
                    holderDatetime.ItemView.Clickable = !readOnly;
                    SetIsRequiredResource(holderDatetime.ViewStatus, richedObjectDetailItem.ShowIsRequiredIndicator, richedObjectDetailItem.GetValueType(row), richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row));
                    SetRowBackgroundResource(holderDatetime.ItemView, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetTitleTextAppearance(holderDatetime.TextTitle, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetContentTextAppearance(holderDatetime.TextContent, richedObjectDetailItem.GetKeyValue(row).Status);
                    break;
                case ERichedObjectDetailViewType.Numeric:
                    richedObjectDetailItem = Datas[section] as IRichedObjectDetailItem;
                    readOnly = CoreManager.Instance.ServerSettings.ReadOnly ? true : KeyValueDataHelper.IsReadOnly(richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row)) ? true : !richedObjectDetailItem.CanEdit;

                    RichedObjectAdapterDefaultViewHolder holderNumeric = viewHolder as RichedObjectAdapterDefaultViewHolder;
                    holderNumeric.TextTitle.Text = richedObjectDetailItem.GetKeyInfo(row).DisplayName;
                    holderNumeric.TextContent.Text = richedObjectDetailItem.GetDisplayValue(row);
                    holderNumeric.ImgRight.Visibility = readOnly ? ViewStates.Gone : ViewStates.Visible;
                    holderNumeric.ItemView.Clickable = !readOnly;
                    SetIsRequiredResource(holderNumeric.ViewStatus, richedObjectDetailItem.ShowIsRequiredIndicator, richedObjectDetailItem.GetValueType(row), richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row));
                    SetRowBackgroundResource(holderNumeric.ItemView, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetTitleTextAppearance(holderNumeric.TextTitle, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetContentTextAppearance(holderNumeric.TextContent, richedObjectDetailItem.GetKeyValue(row).Status);
                    break;
                case ERichedObjectDetailViewType.Enum:
                    richedObjectDetailItem = Datas[section] as IRichedObjectDetailItem;
                    readOnly = CoreManager.Instance.ServerSettings.ReadOnly ? true : KeyValueDataHelper.IsReadOnly(richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row)) ? true : !richedObjectDetailItem.CanEdit;

                    RichedObjectAdapterDefaultViewHolder holderEnum = viewHolder as RichedObjectAdapterDefaultViewHolder;
                    holderEnum.TextTitle.Text = richedObjectDetailItem.GetKeyInfo(row).DisplayName;
                    holderEnum.TextContent.Text = richedObjectDetailItem.GetDisplayValue(row);
                    holderEnum.ImgRight.Visibility = readOnly ? ViewStates.Gone : ViewStates.Visible;
                    holderEnum.ItemView.Clickable = !readOnly;
                    SetIsRequiredResource(holderEnum.ViewStatus, richedObjectDetailItem.ShowIsRequiredIndicator, richedObjectDetailItem.GetValueType(row), richedObjectDetailItem.GetKeyInfo(row), richedObjectDetailItem.GetKeyValue(row));
                    SetRowBackgroundResource(holderEnum.ItemView, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetTitleTextAppearance(holderEnum.TextTitle, richedObjectDetailItem.GetKeyValue(row).Status);
                    SetContentTextAppearance(holderEnum.TextContent, richedObjectDetailItem.GetKeyValue(row).Status);
                    break;
                case ERichedObjectDetailViewType.ErrorType:
                    RichedObjectDetailPageErrorItem errorItem = Datas[section] as RichedObjectDetailPageErrorItem;

                    RichedObjectDetailPageErrorRowHolder holderError = viewHolder as RichedObjectDetailPageErrorRowHolder;
                    // Error rows are numbered from 1 for display, so row 0 shows as item 1 next to
                    // the message of StrongTypeItems[0].
                    holderError.TextTitle.Text = string.Format(Strings.RichedObjectDetail_ListErr_Message, row + 1, errorItem.StrongTypeItems[row].Message);
                    break;
            }
        }

        /// <summary>
        /// Colours the small status view of a row. The required-value colour appears only when the
        /// group wants indicators, the key is required and ReadOnlyFlag is not 1. Every other case
        /// resets the view to transparent, which clears the colour from a recycled holder.
        /// </summary>
        private void SetIsRequiredResource(View view, bool showIsRequired, ValueDataType valueType, IKeyInfo keyinfo, IObjKeyValue keyvalue)
        {
            if (showIsRequired && keyinfo.Required && keyvalue.ReadOnlyFlag != 1)
            {
                bool emptyValue = KeyValueDataHelper.IsEmptyValue(keyinfo, keyvalue);
                bool checkMinMax = KeyValueDataHelper.CheckMinMax(valueType, keyvalue.Value, keyvalue.Min, keyvalue.Max);
                // The done colour needs both a non-empty value and a passing min/max check. A
                // required key with an empty value, or with a value outside its Min/Max, gets the
                // not-done colour.
                view.SetBackgroundResource(!emptyValue && checkMinMax ? Resource.Color.rich_object_edit_row_required_done_background : Resource.Color.rich_object_edit_row_required_notdone_background);
            }
            else
            {
                view.SetBackgroundResource(Resource.Color.transparent);
            }
        }

        /// <summary>
        /// Offline and Failed values get their own list selector. Unmodified and any other status
        /// use the default selector.
        /// </summary>
        private void SetRowBackgroundResource(View convertView, KeyValueStatus status)
        {
            switch (status)
            {
                case KeyValueStatus.Offline:
                    convertView.SetBackgroundResource(Resource.Drawable.app_list_selector_offline);
                    break;
                case KeyValueStatus.Failed:
                    convertView.SetBackgroundResource(Resource.Drawable.app_list_selector_failed);
                    break;
                case KeyValueStatus.Unmodified:
                default:
                    convertView.SetBackgroundResource(Resource.Drawable.app_list_selector);
                    break;
            }
        }

        /// <summary>
        /// Offline and Failed titles get their own medium styles. Every other status uses the fixed
        /// numeric style id below.
        /// </summary>
        private void SetTitleTextAppearance(TextView textView, KeyValueStatus status)
        {
            switch (status)
            {
                case KeyValueStatus.Offline:
                    AndroidX.Core.Widget.TextViewCompat.SetTextAppearance(textView, Resource.Style.TextAppearance_Medium_Offline);
                    break;
                case KeyValueStatus.Failed:
                    AndroidX.Core.Widget.TextViewCompat.SetTextAppearance(textView, Resource.Style.TextAppearance_Medium_Failed);
                    break;
                case KeyValueStatus.Unmodified:
                default:
                    AndroidX.Core.Widget.TextViewCompat.SetTextAppearance(textView, 16974257);
                    break;
            }
        }

        /// <summary>
        /// Same pattern as the title, but with the small styles for the value text of the row.
        /// </summary>
        private void SetContentTextAppearance(TextView textView, KeyValueStatus status)
        {
            switch (status)
            {
                case KeyValueStatus.Offline:
                    AndroidX.Core.Widget.TextViewCompat.SetTextAppearance(textView, Resource.Style.TextAppearance_Small_Offline);
                    break;
                case KeyValueStatus.Failed:
                    AndroidX.Core.Widget.TextViewCompat.SetTextAppearance(textView, Resource.Style.TextAppearance_Small_Failed);
                    break;
                case KeyValueStatus.Unmodified:
                default:
                    AndroidX.Core.Widget.TextViewCompat.SetTextAppearance(textView, 16974259);
                    break;
            }
        }

        /// <summary>
        /// Sums TotalRowCount over all groups, headers included, so the count matches the positions
        /// GetActualPosition can resolve. An empty Datas gives 0.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                int count = 0;
                foreach (IListItem group in Datas)
                    count += group.TotalRowCount;
                return count;
            }
        }

        /// <summary>
        /// Does nothing for a disabled header. For an enabled one, the adapter's HeaderClick is
        /// raised first and the group's own OnHeaderClick runs second.
        /// </summary>
        private void OnHeaderClick(View view, int position)
        {
            int section, row;
            this.GetActualPosition(position, out section, out row);
            if (IsEnabled(position, section, row))
            {
                HeaderClick?.Invoke(this, new RichedObjectDetailAdapterClickEventArgs()
                {
                    View = view,
                    Position = position
                });
                var group = Datas[section];
                group.OnHeaderClick(view,position,section);
            }
        }

        /// <summary>
        /// Shared click path for default and boolean rows. Focus is requested on the row before the
        /// ItemClick event and the group's OnRowClick run.
        /// </summary>
        private void OnRowClick(View view, int position)
        {
            int section, row;
            this.GetActualPosition(position, out section, out row);
            if (IsEnabled(position, section, row))
            {
                view.RequestFocus();
                ItemClick?.Invoke(this, new RichedObjectDetailAdapterClickEventArgs()
                {
                    View = view,
                    Position = position
                });
                var group = Datas[section];
                group.OnRowClick(view, position, section, row);
            }
        }

        /// <summary>
        /// Writes the new switch state as "True" or "False", which matches the case-insensitive
        /// check used when the row is bound. The Value, the Display of the key value and the
        /// group's display copy are all updated before BooleanItemChanged is raised.
        /// </summary>
        private void OnCheckChangedListener(View view, int position, bool isChecked)
        {
            int section, row;
            this.GetActualPosition(position, out section, out row);
            if (IsEnabled(position, section, row))
            {
                view.RequestFocus();
                IRichedObjectDetailItem richedObjectDetailItem = Datas[section] as IRichedObjectDetailItem;
                string value = isChecked.ToString(CultureInfo.InvariantCulture);
                // The display text comes from KeyValueDataHelper with the Boolean type. The same
                // string goes into the key value and into the group through SetDisplayValue.
                string display = KeyValueDataHelper.GetDisplayValue(ValueDataType.Boolean, value, value, 0, "", "");
                richedObjectDetailItem.GetKeyValue(row).Value = value;
                richedObjectDetailItem.GetKeyValue(row).Display = display;
                richedObjectDetailItem.SetDisplayValue(row, display);
                BooleanItemChanged?.Invoke(position);
            }
        }

        /// <summary>
        /// On an enabled row, the tap shows the edit box and requests focus for it. That focus
        /// change reaches OnTextRowFocusChanged, which swaps the row into edit mode and opens the
        /// keyboard. ItemClick and the group's OnRowClick then get the whole row view.
        /// </summary>
        private void OnTextRowClick(RichedObjectAdapterStringViewHolder holder, int position)
        {
            int section, row;
            this.GetActualPosition(position, out section, out row);
            if (IsEnabled(position, section, row))
            {
                holder.TextEdit.Visibility = ViewStates.Visible;
                holder.TextEdit.RequestFocusFromTouch();
                ItemClick?.Invoke(this, new RichedObjectDetailAdapterClickEventArgs()
                {
                    View = holder.ItemView,
                    Position = position
                });
                var group = Datas[section];
                group.OnRowClick(holder.ItemView, position, section, row);
            }
        }

        /// <summary>
        /// Runs for focus changes without an IsEnabled check. Gaining focus hides the arrow and the
        /// display text, shows the edit box with all of its text selected and opens the soft
        /// keyboard. Losing focus closes the keyboard and restores the display text and arrow.
        /// </summary>
        private void OnTextRowFocusChanged(RichedObjectAdapterStringViewHolder holder, int position, View.FocusChangeEventArgs e)
        {
            int section, row;
            this.GetActualPosition(position, out section, out row);
            if (e.HasFocus)
            {
                holder.ImgRight.Visibility = ViewStates.Invisible;
                holder.TextEdit.Visibility = ViewStates.Visible;
                holder.TextDisplay.Visibility = ViewStates.Invisible;
                holder.TextEdit.SelectAll();
                holder.ItemView.Context.ShowSoftKeyboard(holder.TextEdit);
            }
            else
            {
                holder.ItemView.Context.HideSoftKeyboard(holder.TextEdit);
                holder.ImgRight.Visibility = ViewStates.Visible;
                holder.TextEdit.Visibility = ViewStates.Invisible;
                holder.TextDisplay.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Runs for each edit while the handlers are attached. The raw text becomes both Value and
        /// Display, with no formatting. It is mirrored into TextDisplay so the row shows the latest
        /// text once the edit box loses focus, and then TextChanged is raised.
        /// </summary>
        private void OnTextChanged(RichedObjectAdapterStringViewHolder holder, int position, TextChangedEventArgs e)
        {
            int section, row;
            this.GetActualPosition(position, out section, out row);
            if (IsEnabled(position, section, row))
            {
                IRichedObjectDetailItem richedObjectDetailItem = Datas[section] as IRichedObjectDetailItem;
                string text = e.Text.ToString();
                string display = text;
                richedObjectDetailItem.GetKeyValue(row).Value = text;
                richedObjectDetailItem.GetKeyValue(row).Display = display;
                richedObjectDetailItem.SetDisplayValue(row, display);
                holder.TextDisplay.Text = display;
                TextChanged?.Invoke(position);
            }
        }

        /// <summary>
        /// Error rows follow the same gate as other rows. ErrorItemClick is raised first, then the
        /// error group's OnRowClick gets the row index of the error.
        /// </summary>
        private void OnErrorRowClick(View view,int position)
        {
            int section, row;
            this.GetActualPosition(position, out section, out row);
            if (IsEnabled(position, section, row))
            {
                ErrorItemClick?.Invoke(this, new RichedObjectDetailAdapterClickEventArgs()
                {
                    View = view,
                    Position = position
                });
                var group = Datas[section];
                group.OnRowClick(view, position, section,row);
            }
        }
    }

    /// <summary>
    /// Holder for group headers. It is wired once at creation, and the click handler reads
    /// BindingAdapterPosition at click time, so the holder stays correct after it is rebound to
    /// another position.
    /// </summary>
    public class HeaderRowHolder : RecyclerView.ViewHolder
    {
        public TextView TextTitle;

        public HeaderRowHolder(View itemView, Action<View, int> clickListener) : base(itemView)
        {
            TextTitle = itemView.FindViewById<TextView>(Resource.Id.List_Header_Txt);

            void handler(object sender, EventArgs e) => clickListener(itemView, BindingAdapterPosition);
            itemView.Click += handler;
        }
    }

    /// <summary>
    /// Holder shared by the RichedObject, Numeric, Date, Datetime, Enum and Time rows: a status
    /// view, title, value text and right arrow. Its click handler is attached once in the
    /// constructor and reports the position bound at the time of the click.
    /// </summary>
    public class RichedObjectAdapterDefaultViewHolder : RecyclerView.ViewHolder
    {
        public View ViewStatus { get; set; }
        public TextView TextTitle { get; set; }
        public TextView TextContent { get; set; }

        public ImageView ImgRight { get; set; }
  
        public RichedObjectAdapterDefaultViewHolder(View itemView, Action<View, int> clickListener) : base(itemView)
        {
            ViewStatus = itemView.FindViewById(Resource.Id.list_edit_row_default_status);
            TextTitle = itemView.FindViewById<TextView>(Resource.Id.list_edit_row_default_title);
            TextContent = itemView.FindViewById<TextView>(Resource.Id.list_edit_row_default_maintext);
            ImgRight = itemView.FindViewById<ImageView>(Resource.Id.list_edit_row_default_imgright);

            void handler(object sender, EventArgs e) => clickListener(itemView, BindingAdapterPosition);
            itemView.Click += handler;
        }
    }

    /// <summary>
    /// Holder for string rows. Unlike the other holders, its handlers are attached and detached
    /// around each binding through Initialize and Uninitialize, so the adapter can write into
    /// TextEdit without firing its own listeners.
    /// </summary>
    public class RichedObjectAdapterStringViewHolder : RecyclerView.ViewHolder
    {
        public View ViewStatus { get; set; }
        public TextView TextTitle { get; set; }
        public TextView TextDisplay { get; set; }

        public EditText TextEdit { get; set; }

        public ImageView ImgRight { get; set; }

        /// <summary>
        /// Callbacks from the adapter, kept so the named handler methods below can forward to them.
        /// Named methods let Uninitialize remove exactly the delegates that Initialize added.
        /// </summary>
        Action<RichedObjectAdapterStringViewHolder, int> mClickListener;
        Action<RichedObjectAdapterStringViewHolder, int, View.FocusChangeEventArgs> mEditFocusListener;
        Action<RichedObjectAdapterStringViewHolder, int, TextChangedEventArgs> mTextChangedListener;

        public RichedObjectAdapterStringViewHolder(View itemView, Action<RichedObjectAdapterStringViewHolder, int> clickListener,
                                                    Action<RichedObjectAdapterStringViewHolder, int, View.FocusChangeEventArgs> editFocusListener,
                                                    Action<RichedObjectAdapterStringViewHolder, int, TextChangedEventArgs> textChangedListener) : base(itemView)
        {
            mClickListener = clickListener;
            mTextChangedListener = textChangedListener;
            mEditFocusListener = editFocusListener;
            ViewStatus = itemView.FindViewById(Resource.Id.list_edit_row_string_status);
            TextTitle = itemView.FindViewById<TextView>(Resource.Id.list_edit_row_string_title);
            TextEdit = itemView.FindViewById<EditText>(Resource.Id.list_edit_row_string_text);
            TextDisplay = itemView.FindViewById<TextView>(Resource.Id.list_edit_row_string_text_display);
            ImgRight = itemView.FindViewById<ImageView>(Resource.Id.list_edit_row_string_imgright);

        }

        /// <summary>
        /// Call this only after ItemView.Clickable has been set for the current row, because it
        /// decides whether the row click handler is attached.
        /// </summary>
        public void Initialize()
        {
            TextEdit.FocusChange += TextEdit_FocusChanged;
            TextEdit.TextChanged += TextEdit_TextChanged;
            if (ItemView.Clickable)
                ItemView.Click += ItemView_Click;
        }
        /// <summary>
        /// Removes all three handlers so that writes made during binding raise nothing. The click
        /// handler is removed even if Initialize skipped it for a read-only row.
        /// </summary>
        public void Uninitialize()
        {
            TextEdit.FocusChange -= TextEdit_FocusChanged;
            TextEdit.TextChanged -= TextEdit_TextChanged;
            ItemView.Click -= ItemView_Click;
        }

        /// <summary>
        /// Each forwarder passes BindingAdapterPosition as read at event time, so the adapter
        /// resolves the row the holder currently shows.
        /// </summary>
        void TextEdit_FocusChanged(object sender, View.FocusChangeEventArgs e)
        {
            mEditFocusListener?.Invoke(this, BindingAdapterPosition, e);
        }

        void TextEdit_TextChanged(object sender, TextChangedEventArgs e)
        {
            mTextChangedListener?.Invoke(this, BindingAdapterPosition, e);
        }

        void ItemView_Click(object sender, System.EventArgs e)
        {
            mClickListener?.Invoke(this, BindingAdapterPosition);
        }
    }

}
