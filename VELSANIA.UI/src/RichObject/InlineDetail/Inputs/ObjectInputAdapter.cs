/*
 * Feeds a RecyclerView with a list of selectable objects, each row showing a caption, a subcaption
 * and a tick image in one of three states. All rows use a single view type: the adapter builds an
 * ItemHolder per row, fills it in OnBindViewHolder and reports taps through ItemRowClicked with
 * the row's adapter position. Assigning a new list to Datas refreshes the whole view, while
 * changes made inside the same list need a separate notify call.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Common.Controls;
using AndroidX.RecyclerView.Widget;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    internal class ObjectInputAdapter : RecyclerView.Adapter, IObjectInputAdapter
    {
        private List<ListItemSelectable<SimpleObjectData>> mDatas;

        /// <summary>
        /// A null value becomes an empty list, so ItemCount never sees null; the whole list is
        /// refreshed only when a different list instance is assigned.
        /// </summary>
        public List<ListItemSelectable<SimpleObjectData>> Datas
        {
            get
            {
                return this.mDatas;
            }
            set
            {
                if (value == null)
                {
                    value = new List<ListItemSelectable<SimpleObjectData>>();
                }
                if (this.mDatas != value)
                {
                    this.mDatas = value;
                    this.NotifyDataSetChanged();
                }
            }
        }


        public ObjectInputAdapter(List<ListItemSelectable<SimpleObjectData>> datas)
        {
            // Goes through the setter, so a null list here also becomes empty.
            this.Datas = datas;
        }


        public override int GetItemViewType(int position)
        {
            return (int)ViewType.Row;
        }
        public override int ItemCount
        {
            get { return this.Datas.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewType = this.GetItemViewType(position);

            switch ((ViewType)viewType)
            {
                case ViewType.Row:
                    {
                        var itemHolder = holder as ItemHolder;
                        ListItemSelectable<SimpleObjectData> data = this.Datas[position];

                        itemHolder.TxtCaption.Text = data.Caption;
                        itemHolder.TxtSubCaption.Text = data.SubCaption;
                        this.UpdateUiChecked(itemHolder.ImageTick, position);
                        // The automation label is numbered from 1, so position 0 is labelled
                        // ObjectSelectionScreen_Chk_Obj1.
                        itemHolder.Layout.ContentDescription = $"ObjectSelectionScreen_Chk_Obj{position + 1}";

                        break;
                    }
            }
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view;
            // Only the Row type is built, and GetItemViewType returns Row for every position.
            RecyclerView.ViewHolder holder = null;

            switch ((ViewType)viewType)
            {
                case ViewType.Row:

                    view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.inputdialog_object_row, parent, false);
                    holder = new ItemHolder(view, this.RowClicked);
                    break;
            }
            return holder;
        }

        /// <summary>
        /// Current selection takes precedence: a row both selected and previously selected shows
        /// the on tick, and the previous-selection image shows only for rows not currently
        /// selected.
        /// </summary>
        private void UpdateUiChecked(ImageView checkbox, int position)
        {
            if (this.Datas[position].IsSelected)
            {
                checkbox.SetImageResource(Resource.Drawable.btn_check_on);
            }
            else
            {
                if (this.Datas[position].IsPreviousSelected)
                {
                    checkbox.SetImageResource(Resource.Drawable.btn_check_previous);
                }
                else
                {
                    checkbox.SetImageResource(Resource.Drawable.btn_check_off);
                }
            }
        }

        /// <summary>
        /// Raised with the adapter position of the tapped row.
        /// </summary>
        public event Action<int> ItemRowClicked;

        private void RowClicked(int position)
        {
            this.ItemRowClicked?.Invoke(position);
        }

        class ItemHolder : RecyclerView.ViewHolder
        {
            public View Layout { get; private set; }
            public ImageView ImageTick { get; private set; }
            public TextView TxtCaption { get; private set; }
            public TextView TxtSubCaption { get; private set; }

            public ItemHolder(View view, Action<int> holderClicked) : base(view)
            {
                this.Layout = view.FindViewById(Resource.Id.inputdialog_object_row_layout);
                this.ImageTick = view.FindViewById<ImageView>(Resource.Id.inputdialog_object_row_tick);
                this.TxtCaption = view.FindViewById<TextView>(Resource.Id.inputdialog_object_row_caption);
                this.TxtSubCaption = view.FindViewById<TextView>(Resource.Id.inputdialog_object_row_subcaption);

                // The position is read at tap time, so it follows rows that moved since binding;
                // it is RecyclerView.NoPosition (-1) when the row is no longer bound to data.
                view.Click += (sender, e) => holderClicked(this.BindingAdapterPosition);
            }
        }

        public enum ViewType
        {
            Row = 0
        }

        public class ObjectItemClickedEventArgs : EventArgs
        {
            public int Position { get; set; }
            public ObjectItemClickedEventArgs(int position)
            {
                this.Position = position;
            }
        }
    }
}
