/*
 * Backs a list of key-info tree nodes shown as flat rows for selection. The adapter keeps the full
 * node list and a visible list. Turning IsShowAdvanced off rebuilds the visible list without
 * advanced nodes, turning it on restores them all, and each rebuild notifies the attached view.
 * GetItem wraps a node as a Java object, and GetView unwraps it to fill a recycled row: key-info
 * nodes show a check image from IsSelected, while group nodes show a description and a more icon.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Common.Util;
using Java.Lang;
using VELSANIA.Core.ResourcesData.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.UI.RichObject.KeyInfoSelector
{
    /// <summary>
    /// Represents Adapter for composing the Tree-list of KeyInfos (supports single-select)
    /// </summary>
    public class KeyInfosSelectTreeAdapter : BaseAdapter
    {
        #region Class-Level Fields

        Context mContext;

        /// <summary>
        /// The adapter's own copy of the constructor's nodes, in their order, so later changes to
        /// the caller's sequence do not reach it. Every rebuild of mItems starts from this list.
        /// </summary>
        List<KeyInfosSelectTreeNode> mFullItems;

        /// <summary>
        /// Read by Count, GetItem and GetView. It holds either mFullItems or its non-advanced
        /// nodes, in the same order.
        /// </summary>
        List<KeyInfosSelectTreeNode> mItems;

        /// <summary>
        /// Both check images are loaded once in the constructor and shared by all rows.
        /// </summary>
        Drawable mCheckOnDrawable;

        Drawable mCheckOffDrawable;

        /// <summary>
        /// The setter rebuilds only on a real change, so setting the current value again causes no
        /// refresh.
        /// </summary>
        public bool IsShowAdvanced
        {
            get => mIsShowAdvanced;

            set
            {
                if (mIsShowAdvanced != value)
                {
                    mIsShowAdvanced = value;
                    HandleShowAdvancedChanged();
                }
            }
        }
        /// <summary>
        /// Starts true, so the constructor shows every node.
        /// </summary>
        bool mIsShowAdvanced = true;

        #endregion

        #region Ctors

        /// <summary>
        /// KeyInfos Tree Adapter Constructor
        /// This constructor is used by the KeyInfos-Selector
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="items">Items</param>
        public KeyInfosSelectTreeAdapter(Context context, IEnumerable<KeyInfosSelectTreeNode> items) : base()
        {
            mContext = context;
            mFullItems = new List<KeyInfosSelectTreeNode>(items);
            mItems = new List<KeyInfosSelectTreeNode>();
            // mItems must exist before this call, which clears and refills it.
            HandleItemListChanged(mFullItems.AsEnumerable());
            mCheckOnDrawable =
            ContextCompat.GetDrawable(mContext, Resource.Drawable.btn_check_on);
            mCheckOffDrawable =
            ContextCompat.GetDrawable(mContext, Resource.Drawable.btn_check_off);
        }

        #endregion

        #region Implement of BaseAdapter

        /// <summary>
        /// Provides item object for the position (as Java object)
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public override Java.Lang.Object GetItem(int position)
        {
            // A position outside the visible list yields null rather than throwing.
            if (position >= 0 && position < mItems.Count)
            {
                return JavaTypeConverter.ToJavaObject(mItems[position]);
            }
            return null;
        }

        /// <summary>
        /// Provides the item's id (in this case the Position as long)
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public override long GetItemId(int position) => position;

        /// <summary>
        /// Provides the number of items in the list / set
        /// </summary>
        public override int Count => mItems.Count;

        /// <summary>
        /// Gets the view for a specific cell of the list / set
        /// </summary>
        /// <param name="position"></param>
        /// <param name="convertView"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Java.Lang.Object item = GetItem(position);
            KeyInfosSelectTreeNode convItem = JavaTypeConverter.ToNetObject<KeyInfosSelectTreeNode>(item);

            KeyInfosTreeViewHolder holder;
            var view = convertView;
            // A new row is inflated, and its child views are looked up once and kept in a holder
            // in the view's Tag; recycled rows reuse that holder.
            if (view == null)
            {
                view = LayoutInflater.From(mContext).Inflate(Resource.Layout.property_selection_list_row, null);
                holder = new KeyInfosTreeViewHolder
                {
                    Label = view.FindViewById<TextView>(Resource.Id.label),
                    Description = view.FindViewById<TextView>(Resource.Id.description),
                    More = view.FindViewById<ImageView>(Resource.Id.more),
                    Check = view.FindViewById<ImageView>(Resource.Id.chk)
                };
                view.Tag = holder;
            }
            else
            {
                holder = (KeyInfosTreeViewHolder)view.Tag;
            }

            // Every text, image and visibility is set on each bind, because a recycled row still
            // shows what it was given for its previous node.
            holder.Label.Text = convItem.Text;
            holder.Check.SetImageDrawable(convItem.IsSelected
                                            ? mCheckOnDrawable : mCheckOffDrawable);
            holder.Description.Text = convItem.Description;

            if (convItem.NodeType == TreeNodeType.KeyInfo)
            {
                holder.More.Visibility = ViewStates.Gone;
                holder.Check.Visibility = ViewStates.Visible;
                holder.Description.Visibility = ViewStates.Gone;
            }
            else if (convItem.NodeType == TreeNodeType.Group)
            {
                holder.More.Visibility = ViewStates.Visible;
                holder.Check.Visibility = ViewStates.Gone;
                holder.Description.Visibility = ViewStates.Visible;
            }
            else
            {
                // Any other node type is logged and drawn like a group.
                D.LogW("Unsupported node type");
                holder.More.Visibility = ViewStates.Visible;
                holder.Check.Visibility = ViewStates.Gone;
                holder.Description.Visibility = ViewStates.Visible;
            }

            return view;
        }
        #endregion

        #region Group View-Holder

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag holds Java objects.
        /// </summary>
        class KeyInfosTreeViewHolder : Java.Lang.Object
        {
            public TextView Label { get; set; }
            public TextView Description { get; set; }
            public ImageView More { get; set; }
            public ImageView Check { get; set; }
        }

        #endregion

        #region Helpers

        private void HandleShowAdvancedChanged()
        {
            if (IsShowAdvanced)
            {
                IEnumerable<KeyInfosSelectTreeNode> items = mFullItems.AsEnumerable();
                HandleItemListChanged(items);
            }
            else
            {
                // Where is lazy, but HandleItemListChanged copies the result at once, so the
                // filter runs once per change.
                IEnumerable<KeyInfosSelectTreeNode> items = mFullItems.Where(item => !item.IsAdvanced);
                HandleItemListChanged(items);
            }
        }

        private void HandleItemListChanged(IEnumerable<KeyInfosSelectTreeNode> items)
        {
            // Clear runs before AddRange, so the source must not be mItems itself. Both callers
            // pass mFullItems or a filter over it.
            mItems.Clear();
            mItems.AddRange(items);
            // Makes the attached view read Count again and redraw its rows.
            NotifyDataSetChanged();
        }

        #endregion
    }
}
