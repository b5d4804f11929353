/*
 * Builds a RecyclerView over one adapter holding a single group for the example pen. The base
 * class drives editing through the overrides below: they map an adapter position to a section and
 * row, hand out the row's type, key info and key value, and write an accepted edit back. Adapter
 * events are listened to only between OnResume and OnPause.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using VELSANIA.Core.ResourcesData.Controller.SimpleObject;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.RichObject.InlineDetail;

namespace VELSANIA.UI.RichObject.Example
{
    /// <summary>
    /// Example of a detail screen built on BaseRichedObjectDetailFragment: the values of one pen
    /// from the in-memory ExampleSource, one row for each data type, two of them read-only. A
    /// tapped row opens the input dialog of its type (string rows are edited in place, boolean
    /// rows by their switch, read-only rows do not open), and OK writes the value back.
    /// </summary>
    public class ExampleDetailFragment : BaseRichedObjectDetailFragment
    {
        /// <summary>
        /// Created in OnCreateView. OnResume, OnPause and every override below use it, so they rely
        /// on the view having been created first.
        /// </summary>
        private BaseRichedObjectAdapter mAdapter;

        public static ExampleDetailFragment NewInstance()
        {
            return new ExampleDetailFragment
            {
                IsContentFragment = true,
                HasTitle = true,
                HasLeftMenu = false,
                TitleBarTitle = "Example detail"
            };
        }

        protected override bool AllowOfflineEditing => true;

        protected override bool ShowIsRequiredIndicator => true;

        public override string OriginId { get; set; } = ExampleSource.OriginId;

        public override string LocationId { get; set; }

        public override string ObjectId { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = CreateView(inflater, container, savedInstanceState, Resource.Layout.riched_object_activity);
            mAdapter = new BaseRichedObjectAdapter();
            // The group keeps ExampleSource.Pen itself rather than a copy, so edited values
            // outlive this fragment and are seen by the next one.
            mAdapter.Datas.Add(new ExampleDetailGroup("Pen 4", ExampleSource.Pen));
            var recyclerView = view.FindViewById<RecyclerView>(Resource.Id.richedobjectactivity_recyclerview);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            recyclerView.SetAdapter(mAdapter);
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Subscribed here and removed in OnPause, so handlers do not pile up when the fragment
            // resumes again.
            mAdapter.ItemClick += HandleItemClick;
            mAdapter.BooleanItemChanged += HandleBooleanItemChanged;
        }

        public override void OnPause()
        {
            base.OnPause();
            mAdapter.ItemClick -= HandleItemClick;
            mAdapter.BooleanItemChanged -= HandleBooleanItemChanged;
        }

        private void HandleItemClick(object sender, RichedObjectDetailAdapterClickEventArgs e)
        {
            GetActualPosition(e.Position, out int section, out int row);
            // A negative row means the position holds no data row, so nothing opens. Boolean rows
            // are left to their switch.
            if (row >= 0 && GetRowDataType(section, row) != ValueDataType.Boolean)
            {
                EditKeyValueRow(e.Position, section, row);
            }
        }

        private void HandleBooleanItemChanged(int position)
        {
            // Only the row whose switch changed is redrawn.
            mAdapter.NotifyItemChanged(position);
        }

        private IRichedObjectDetailItem Group(int section)
        {
            // Datas holds only the group added in OnCreateView, so the cast holds and section 0 is
            // the only valid index.
            return (IRichedObjectDetailItem)mAdapter.Datas[section];
        }

        protected override void GetActualPosition(int position, out int section, out int row)
        {
            mAdapter.GetActualPosition(position, out section, out row);
        }

        protected override ValueDataType GetRowDataType(int section, int row)
        {
            return Group(section).GetValueType(row);
        }

        protected override IKeyInfo GetRowKeyInfo(int section, int row)
        {
            return Group(section).GetKeyInfo(row);
        }

        protected override IObjKeyValue GetRowKeyValue(int section, int row)
        {
            return Group(section).GetKeyValue(row);
        }

        protected override void UpdateKeyValue(int sectionIndex, int rowIndex, string newValue, string newDisplayValue)
        {
            // Writes onto the shared row object, then redraws the whole list because the adapter
            // is not told which position changed.
            var keyvalue = GetRowKeyValue(sectionIndex, rowIndex);
            keyvalue.Value = newValue;
            keyvalue.Display = newDisplayValue;
            Group(sectionIndex).SetDisplayValue(rowIndex, newDisplayValue);
            mAdapter.NotifyDataSetChanged();
        }

        protected override ISimpleObjectController GetSimpleObjectController(string typeDescriptor)
        {
            // Only the house type descriptor gets a controller, a new one on each call. Any other
            // descriptor gives null.
            return typeDescriptor == ExampleHouseController.TypeDescriptor ? new ExampleHouseController() : null;
        }
    }
}
