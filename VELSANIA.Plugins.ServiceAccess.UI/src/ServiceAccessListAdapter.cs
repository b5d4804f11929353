/*
 * Binds a list of ControllersView items to Android list rows, showing each item's Name in a single
 * text view. Rows whose LocationName equals their Name get the row_divider background and all
 * others a transparent one. SetData swaps the list and notifies the list view, and GetItem wraps
 * items as Java objects for Android's side of the adapter.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using VELSANIA.Plugins.ServiceAccess.Core.Model;
using VELSANIA.UI;
using Java.Lang;
using Android.App;


namespace VELSANIA.Plugins.ServiceAccess.UI
{
    public class ServiceAccessListAdapter : BaseAdapter<ControllersView>
    {
        /// <summary>
        /// Stays null after the parameterless constructor, so SetData must run before Count or
        /// GetView is used.
        /// </summary>
        private List<ControllersView> mItems;      
        private Activity mContext;
      
        public ServiceAccessListAdapter()
        {
            
        }
        public ServiceAccessListAdapter(Activity context)
        {
            this.mContext = context;
            this.mItems = new List<ControllersView>();            
        }

        /// <summary>
        /// The caller's list is kept by reference, not copied; later changes show once
        /// NotifyDataSetChanged is called.
        /// </summary>
        public ServiceAccessListAdapter(Activity context, List<ControllersView> items)
        {
            this.mContext = context;
            this.mItems = items;
            
        }

        public void SetData(List<ControllersView> items)
        {
            mItems = items;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// The id is just the position, so ids do not follow items across SetData.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override ControllersView this[int position]
        {
            get { return mItems[position]; }
        }

        public override int Count
        {
            get { return mItems.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = mItems[position];

            View view = convertView;
            // Both branches below set the background, so a recycled row never keeps the previous
            // item's background.
            if (view == null) // no view to re-use, create new
                view = mContext.LayoutInflater.Inflate(Resource.Layout.serviceaccess_list_row, null);

            view.FindViewById<TextView>(Resource.Id.ServiceAccess_ControllerName).Text = item.Name;
            if (item.LocationName == item.Name)
                view.FindViewById<TextView>(Resource.Id.ServiceAccess_ControllerName).SetBackgroundResource(Resource.Drawable.row_divider);
            else
                view.FindViewById<TextView>(Resource.Id.ServiceAccess_ControllerName).SetBackgroundResource(Android.Resource.Color.Transparent);
            return view;
        }

       
        void HandleRowClick(object sender, System.EventArgs e)
        {
        }

        public override Object GetItem(int position)
        {
            return mItems[position].ToJavaObject();
        }

    }
}
