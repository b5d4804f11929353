/*
 * Binds the enum items of EnumInputDialogFragment into rows. Each holder reports its click with
 * the position current at tap time, and the adapter re-raises it as ItemRowClicked. The rows show
 * whatever selection state the shared item list holds at the next bind.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    /// <summary>
    /// Shows the items of an enum with a check mark each; a row tap is only forwarded through
    /// ItemRowClicked, and the dialog changes the choice and rebinds.
    /// </summary>
    internal class EnumInputAdapter : RecyclerView.Adapter, IObjectInputAdapter
    {
        public EnumInputAdapter(List<ListItemSelectable<string>> datas)
        {
            // Keeps the caller's list, so selection changes the dialog makes appear once it calls
            // NotifyDataSetChanged.
            Datas = datas;
        }

        public List<ListItemSelectable<string>> Datas { get; private set; }

        public event Action<int> ItemRowClicked;

        public override int ItemCount => Datas.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.inputdialog_enum_row, parent, false);
            // The lambda reads ItemRowClicked at tap time, so handlers attached after the holder
            // was created still receive the tap.
            return new ItemHolder(view, position => ItemRowClicked?.Invoke(position));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var itemHolder = (ItemHolder)holder;
            var data = Datas[position];
            itemHolder.TxtCaption.Text = data.Caption;
            itemHolder.TxtSubCaption.Text = data.SubCaption;
            itemHolder.TxtSubCaption.Visibility = string.IsNullOrEmpty(data.SubCaption) ? ViewStates.Gone : ViewStates.Visible;
            // A checked item gets the on mark even if it was also the starting choice. Once
            // another item is checked, the starting item gets the previous mark, and all others
            // get off.
            itemHolder.ImageTick.SetImageResource(data.IsSelected ? Resource.Drawable.btn_check_on
                                                  : data.IsPreviousSelected ? Resource.Drawable.btn_check_previous
                                                  : Resource.Drawable.btn_check_off);
            // Numbered from 1: position 0 becomes Item1.
            itemHolder.Layout.ContentDescription = $"EnumSelectionScreen_Chk_Item{position + 1}";
        }

        class ItemHolder : RecyclerView.ViewHolder
        {
            public View Layout { get; private set; }
            public ImageView ImageTick { get; private set; }
            public TextView TxtCaption { get; private set; }
            public TextView TxtSubCaption { get; private set; }

            public ItemHolder(View view, Action<int> holderClicked) : base(view)
            {
                Layout = view.FindViewById(Resource.Id.inputdialog_enum_row_layout);
                ImageTick = view.FindViewById<ImageView>(Resource.Id.inputdialog_enum_row_tick);
                TxtCaption = view.FindViewById<TextView>(Resource.Id.inputdialog_enum_row_caption);
                TxtSubCaption = view.FindViewById<TextView>(Resource.Id.inputdialog_enum_row_subcaption);
                // BindingAdapterPosition is read at tap time and is -1 when the holder is not
                // bound, which the receiver has to reject.
                view.Click += (sender, e) => holderClicked(BindingAdapterPosition);
            }
        }
    }
}
