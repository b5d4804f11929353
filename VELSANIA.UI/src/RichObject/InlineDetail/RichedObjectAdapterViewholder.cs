/*
 * View holders for the inline detail list, a boolean row with a switch and an error row, plus
 * event arguments carrying a view and a position. The boolean holder reports taps and switch
 * changes with its current adapter position, but only between Initialize and Uninitialize, which
 * must be called in pairs so each event is handled once. The error row wires its click handler in
 * its constructor.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;

namespace VELSANIA.UI.RichObject.InlineDetail
{
    public class RichedObjectAdapterBooleanViewHolder : RecyclerView.ViewHolder
    {
        public View ViewStatus { get; set; }
        public TextView TextTitle { get; set; }
        public TextView TextContent { get; set; }
        public SwitchCompat Switch { get; set; }

        private Action<View, int> mClickListener = null;
        private Action<View, int, bool> mCheckChangedListener = null;

        /// <summary>
        /// Only stores the listeners; nothing is reported until Initialize is called.
        /// </summary>
        public RichedObjectAdapterBooleanViewHolder(View itemView, Action<View, int> clickListener, Action<View, int, bool> checkChangedListener) : base(itemView)
        {
            {
                this.ViewStatus = itemView.FindViewById<View>(Resource.Id.list_edit_row_boolean_status);
                this.TextTitle = itemView.FindViewById<TextView>(Resource.Id.list_edit_row_boolean_title);
                this.TextContent = itemView.FindViewById<TextView>(Resource.Id.list_edit_row_boolean_desc);
                this.Switch = itemView.FindViewById<SwitchCompat>(Resource.Id.list_edit_row_boolean_switch);
                this.mClickListener = clickListener;
                this.mCheckChangedListener = checkChangedListener;
            }
        }

        /// <summary>
        /// Also fires when code changes Checked while subscribed, so setting the switch during
        /// binding with handlers attached is reported as a change.
        /// </summary>
        private void Switch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            this.mCheckChangedListener?.Invoke(this.ItemView, this.BindingAdapterPosition, e.IsChecked);
        }

        private void ItemView_Click(object sender, EventArgs e)
        {
            this.mClickListener?.Invoke(this.ItemView, this.BindingAdapterPosition);
        }

        public void Initialize()
        {
            this.ItemView.Click += this.ItemView_Click;
            this.Switch.CheckedChange += this.Switch_CheckedChange;
        }

        public void Uninitialize()
        {
            this.ItemView.Click -= this.ItemView_Click;
            this.Switch.CheckedChange -= this.Switch_CheckedChange;
        }
    }

    public class RichedObjectDetailPageErrorRowHolder : RecyclerView.ViewHolder
    {
        public TextView TextTitle;

        public RichedObjectDetailPageErrorRowHolder(View itemView, Action<View, int> clickListener) : base(itemView)
        {
            TextTitle = itemView.FindViewById<TextView>(Resource.Id.RichedObjErrorRow_Txt);
            // The position is read when tapped, not when the holder was created.
            itemView.Click += (sender, e) => clickListener(itemView, BindingAdapterPosition);
        }
    }

    /// <summary>
    /// Pairs the tapped view with its adapter position.
    /// </summary>
    public class RichedObjectDetailAdapterClickEventArgs : EventArgs
    {
        public View View { get; set; }
        public int Position { get; set; }
    }
}
