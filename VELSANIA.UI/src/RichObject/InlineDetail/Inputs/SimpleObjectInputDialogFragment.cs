/*
 * Shows a dialog where the user picks items from a list that an ISimpleObjectController loads
 * asynchronously, then reports the picked id and captions back to the parent fragment. NewInstance
 * packs the inputs into the arguments bundle and attaches the controller, and OnCreate reads them
 * back, preferring saved state. OnCreateDialog inflates the layout and adapter, and OnResume wires
 * the click and controller handlers before requesting data. HandleOnData builds the shared
 * mObjects list and preselects the incoming value, and row clicks toggle selection within the
 * min/max bounds. Either button posts a result bundle through ParentFragmentManager and dismisses
 * the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.App;

using AndroidX.RecyclerView.Widget;

using VELSANIA.Core.ResourcesData.Controller.SimpleObject;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    public class SimpleObjectInputDialogFragment : BaseInputDialogFragment
    {
        #region "Properties"

        #region "Ui References"
        private TextView mTitleTextView;
        private ImageView mTitleImage;
        private RecyclerView mRecyclerView;
        private Button mButton1;
        private Button mButton2;
        private ProgressBar mProgressBar;
        #endregion

        #region "Members"
        /// <summary>
        /// Supplies the items through its OnData, OnDataLoading and OnDataFailed events, and
        /// supplies their captions. NewInstance sets it directly on the instance instead of in the
        /// bundle; after recreation OnCreate restores it through the id kept in mControllerSavedId.
        /// </summary>
        protected ISimpleObjectController mController = null;
        private ObjectInputAdapter mAdapter = null;

        private string mOriginId = null;
        private string mLocationId = null;

        /// <summary>
        /// Selection bounds read from arguments or saved state. A max of 1 selects single mode and
        /// also caps multiple mode, and a min of 1 in single mode stops the user clearing the only
        /// selection.
        /// </summary>
        private int mMin = -1;
        private int mMax = -1;
        /// <summary>
        /// Scroll offsets captured in OnSaveInstanceState, read back in OnCreate and applied to the
        /// list in OnCreateDialog.
        /// </summary>
        private int mScrollX = -1;
        private int mScrollY = -1;
        /// <summary>
        /// Id of the item selected when the dialog opened; HandleOnData preselects the row whose Id
        /// equals it. Clicks do not change it, so saved state stores this original value rather
        /// than the current choice.
        /// </summary>
        private string mObjectValue = string.Empty;

        /// <summary>
        /// Id returned by SaveManagedObject; it is passed back in on the next save and used in
        /// OnCreate to fetch the controller again.
        /// </summary>
        private int mControllerSavedId = -1;

        private bool mIsLoading = false;

        /// <summary>
        /// Rows built by HandleOnData, each carrying its SimpleObjectData as Tag. OnCreate sets it
        /// to an empty list, so SelectedCount and ObjectValue see an empty list rather than null
        /// before data arrives.
        /// </summary>
        private List<Common.Controls.ListItemSelectable<Core.ResourcesData.Model.SimpleObjectData>> mObjects = null;
        #endregion

        #region "Helpers"
        /// <summary>
        /// For example, mMax of 1 gives Single, while 3 or the initial -1 gives Multiple.
        /// </summary>
        private SelectionMode Mode { get { return (mMax == 1) ? SelectionMode.Single : SelectionMode.Multiple; } }

        /// <summary>
        /// Counted by a full scan on every read, so each click in multiple mode costs one pass over
        /// the list.
        /// </summary>
        private int SelectedCount
        {
            get
            {
                int count = 0;
                foreach (Common.Controls.ListItemSelectable<Core.ResourcesData.Model.SimpleObjectData> obj in this.mObjects)
                {
                    count = obj.IsSelected ? count + 1 : count;
                }
                return count;
            }
        }
        #endregion

        #region "Getters/Setters"

        public bool IsLoading
        {
            get
            {
                return this.mIsLoading;
            }
            set
            {
                // The UI is touched only on a real change, so repeated loading events do not queue
                // redundant UI work.
                if (this.mIsLoading != value)
                {
                    this.mIsLoading = value;
                    this.UpdateUiIsLoading();
                }
            }
        }
        /// <summary>
        /// Returns the Id of the first selected row in list order, so in multiple mode later
        /// selections are left out; with no selection it returns an empty string. mObjectValue is
        /// returned only while Objects is null.
        /// </summary>
        public string ObjectValue
        {
            get
            {
                if (this.Objects != null)
                {
                    var objSelected =
                        this.Objects
                            .Where(v => v.IsSelected == true).FirstOrDefault();

                    if (objSelected == null || objSelected.Equals(default(KeyValuePair<string, Common.Controls.ListItemSelectable<Core.ResourcesData.Model.SimpleObjectData>>)))
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return objSelected.Tag.Id;
                    }
                }
                else
                {
                    return mObjectValue;
                }
            }
            set
            {
                this.mObjectValue = value;
            }
        }


        public List<Common.Controls.ListItemSelectable<Core.ResourcesData.Model.SimpleObjectData>> Objects
        {
            get
            {
                return this.mObjects;
            }

            // Compared by reference; HandleOnData always passes a new list, so every data event
            // refreshes the adapter.
            protected set
            {
                if (this.mObjects != value)
                {
                    this.mObjects = value;
                    this.UpdateUiDatas();
                }
            }
        }

        #endregion
        #endregion

        #region "Public Static Read-Only Variables"
        /// <summary>
        /// Keys shared by the arguments bundle and the saved-state bundle, so both are read the
        /// same way in OnCreate.
        /// </summary>
        protected static readonly string PARAMS_ORIGIN_ID = "OriginId";
        protected static readonly string PARAMS_LOCATION_ID = "LocationId";
        protected static readonly string PARAMS_OBJECT_VALUE = "ObjectValue";
        protected static readonly string PARAMS_MIN = "Min";
        protected static readonly string PARAMS_MAX = "Max";
        #endregion

        /// <summary>
        /// Like the other UpdateUi methods, it posts to the UI thread and does nothing unless the
        /// fragment is resumed; OnResume calls each of them, so skipped updates are applied then.
        /// </summary>
        protected void UpdateUiTitleText()
        {
            this.RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    this.mTitleTextView.Text = this.GetTitle(Activity);
                }
            });
        }

        protected virtual void UpdateUiTitleImageResource()
        {
            this.RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    // A resource id of -1 means no icon, and the image view is removed from the
                    // layout.
                    if (this.mTitleImageResource != -1)
                    {
                        this.mTitleImage.Visibility = ViewStates.Visible;
                        this.mTitleImage.SetImageResource(this.mTitleImageResource);
                    }
                    else
                    {
                        this.mTitleImage.Visibility = ViewStates.Gone;
                    }
                }
            });
        }

        protected virtual void UpdateUiIsLoading()
        {
            this.RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    this.mProgressBar.Visibility = this.mIsLoading ? ViewStates.Visible : ViewStates.Gone;
                }
            });
        }

        /// <summary>
        /// Replaces the adapter's rows with a copy of Objects and redraws the whole list.
        /// </summary>
        private void UpdateUiDatas()
        {
            this.RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    this.mAdapter.Datas.Clear();
                    this.mAdapter.Datas.AddRange(Objects);
                    this.mAdapter.NotifyDataSetChanged();
                }
            });
        }

        #region "Events"
        /// <summary>
        /// Its method names match the action strings that ParentFragment_PositiveClick and
        /// ParentFragment_NegativeClick put in the result bundle, and its parameters match that
        /// bundle's other keys.
        /// </summary>
        public interface IObjectInputDialogListener
        {
            void ObjectInputDialogPositiveClick(int position, int section, int row, string value, string displayValue);
            void ObjectInputDialogNegativeClick(int position, int section, int row, string value, string displayValue);
        }
        #endregion

        #region "Constructor"
        public SimpleObjectInputDialogFragment() : base()
        { }
        #endregion

        #region "Methods"
        /// <summary>
        /// The controller cannot travel in a Bundle, so it is assigned to the new instance and only
        /// the plain values go into Arguments.
        /// </summary>
        public static SimpleObjectInputDialogFragment NewInstance(int position, int sectionIndex, int rowIndex, string originId, string locationId, string objectValue,
                                                              ISimpleObjectController controller, string title, string positiveButtonText, string negativeButtonText)
        {

            var f = new SimpleObjectInputDialogFragment();

            // Null button texts fall back to the shared OK and Cancel strings, so both buttons are
            // shown for dialogs created here.
            positiveButtonText = positiveButtonText ?? Core.Resources.Strings.Strings.App_Dialog_Ok;
            negativeButtonText = negativeButtonText ?? Core.Resources.Strings.Strings.App_Dialog_Cancel;

            var args = new Bundle();
            args = AppendDialogArgument(args, title, positiveButtonText, negativeButtonText, null );
            args = AppendInputArgument(args, position, sectionIndex, rowIndex);
            // The enum casts give min 0 and max 1, so Mode is Single, and because min is not 1 the
            // user can clear the selection by clicking the selected row again.
            args = AppendArgument(args, originId, locationId, objectValue, (int)SelectionMode.Single, (int)SelectionMode.Multiple);

            f.mController = controller;
            f.Arguments = args;

            return f;
        }

        /// <summary>
        /// Writes the five selection keys and returns the same bundle, so it can be chained after
        /// the other Append helpers.
        /// </summary>
        public static Bundle AppendArgument(Bundle bundle, string originId, string locationId, string objectValue, int min, int max)
        {
            bundle.PutString(PARAMS_ORIGIN_ID, originId);
            bundle.PutString(PARAMS_LOCATION_ID, locationId);
            bundle.PutString(PARAMS_OBJECT_VALUE, objectValue);
            bundle.PutInt(PARAMS_MIN, min);
            bundle.PutInt(PARAMS_MAX, max);
            return bundle;
        }

        /// <summary>
        /// Called to ask the fragment to save its current dynamic state.
        /// </summary>
        /// <param name="outState">A bundle in which to place your saved state.</param>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Offsets are read only while the list view exists; otherwise the previously restored
            // values are saved again.
            if (mRecyclerView != null)
            {
                mScrollX = mRecyclerView.ComputeHorizontalScrollOffset();
                mScrollY = mRecyclerView.ComputeVerticalScrollOffset();
            }
            outState.PutInt("mScrollX", mScrollX);
            outState.PutInt("mScrollY", mScrollY);

            outState.PutString(PARAMS_ORIGIN_ID, mOriginId);
            outState.PutString(PARAMS_LOCATION_ID, mLocationId);
            outState.PutString(PARAMS_OBJECT_VALUE, mObjectValue);
            outState.PutInt(PARAMS_MIN, mMin);
            outState.PutInt(PARAMS_MAX, mMax);

            // The previous id is handed in, and the id returned is kept both in the field and in
            // the bundle for OnCreate.
            this.mControllerSavedId = this.SaveManagedObject(outState, this.mController, this.mControllerSavedId);
            outState.PutInt("mControllerSavedId", this.mControllerSavedId);
        }

        /// <summary>
        /// Called when the fragment is starting.
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.mObjects = new List<Common.Controls.ListItemSelectable<Core.ResourcesData.Model.SimpleObjectData>>();
            // Saved state takes precedence over Arguments, so values restored after recreation are
            // not overwritten by the creation inputs.
            if (savedInstanceState != null)
            {
                mScrollX = savedInstanceState.GetInt("mScrollX");
                mScrollY = savedInstanceState.GetInt("mScrollY");
                mOriginId = savedInstanceState.GetString(PARAMS_ORIGIN_ID);
                mLocationId = savedInstanceState.GetString(PARAMS_LOCATION_ID);
                mObjectValue = savedInstanceState.GetString(PARAMS_OBJECT_VALUE);
                mMin = savedInstanceState.GetInt(PARAMS_MIN);
                mMax = savedInstanceState.GetInt(PARAMS_MAX);

                this.mControllerSavedId = savedInstanceState.GetInt("mControllerSavedId");
                this.mController = (ISimpleObjectController)this.RestoreManagedData(savedInstanceState, this.mControllerSavedId);
            }
            else
            {
                mOriginId = Arguments.GetString(PARAMS_ORIGIN_ID);
                mLocationId = Arguments.GetString(PARAMS_LOCATION_ID);
                mObjectValue = Arguments.GetString(PARAMS_OBJECT_VALUE);
                mMin = Arguments.GetInt(PARAMS_MIN);
                mMax = Arguments.GetInt(PARAMS_MAX);
            }
        }

        /// <summary>
        /// Override to build your own custom Dialog container.  This is typically used to show an AlertDialog instead of a generic Dialog;
        /// when doing so, onCreateView(LayoutInflater, ViewGroup, Bundle) does not need to be implemented since the AlertDialog takes care of its own content.
        /// </summary>
        /// <param name="savedInstanceState">The last saved instance state of the Fragment, or null if this is a freshly created Fragment.</param>
        /// <returns>Return a new Dialog instance to be displayed by the Fragment.</returns>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(this.Activity);

            var v = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.inputdialog_object, null);

            this.mTitleImage = v.FindViewById<ImageView>(Resource.Id.ObjectInputDialog_Icon);
            this.mTitleTextView = v.FindViewById<TextView>(Resource.Id.ObjectInputDialog_Title);
            this.mRecyclerView = v.FindViewById<RecyclerView>(Resource.Id.ObjectInputDialog_InputPanel_RecyclerView);
            this.mProgressBar = v.FindViewById<ProgressBar>(Resource.Id.ObjectInputDialog_ProgressBar);
            this.mButton1 = v.FindViewById<Button>(Resource.Id.ObjectInputDialog_Button1);
            this.mButton2 = v.FindViewById<Button>(Resource.Id.ObjectInputDialog_Button2);

            // A button is shown when either literal text or a resource id is set; with neither, it
            // is hidden.
            if (this.mPositiveButtonText != null || this.mPositiveButtonTextResId != -1)
            {
                this.mButton1.Text = this.GetPositiveText(Activity);
                this.mButton1.Visibility = ViewStates.Visible;
            }
            else
            {
                this.mButton1.Visibility = ViewStates.Gone;
            }

            if (this.mNegativeButtonText != null || this.mNegativeButtonTextResId != -1)
            {
                this.mButton2.Text = this.GetNegativeText(Activity);
                this.mButton2.Visibility = ViewStates.Visible;
            }
            else
            {
                this.mButton2.Visibility = ViewStates.Gone;
            }

            // The adapter starts on the empty mObjects list; rows arrive later through
            // UpdateUiDatas once the controller reports data.
            mAdapter = new ObjectInputAdapter(this.mObjects);
            mRecyclerView.SetAdapter(this.mAdapter);
            mRecyclerView.SetLayoutManager(new LinearLayoutManager(this.Activity));
            mRecyclerView.AddItemDecoration(new DividerItemDecoration(this.Activity, DividerItemDecoration.Vertical));
            // Shifts the children by the offsets restored in OnCreate, giving back the scroll
            // position from before recreation.
            mRecyclerView.OffsetChildrenHorizontal(mScrollX);
            mRecyclerView.OffsetChildrenVertical(mScrollY);

            builder.SetView(v);

            return builder.Create();
        }

        /// <summary>
        /// Called when the Fragment is visible to the user. This is generally tied to Activity.OnResume() of the containing Activity's lifecycle.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            // All four refreshes run here because any update requested before the fragment was
            // resumed was skipped.
            this.UpdateUiTitleText();
            this.UpdateUiTitleImageResource();
            this.UpdateUiIsLoading();
            this.UpdateUiDatas();

            // Handlers are attached here and detached in OnPause, so events raised while paused
            // are not received and no duplicate subscription builds up over repeated resumes.
            this.mAdapter.ItemRowClicked += Adapter_ItemClicked;

            this.mButton1.Click += Button1_Click;
            this.mButton2.Click += Button2_Click;

            // Register events handlers in controller
            this.mController.OnData += HandleOnData;
            this.mController.OnDataLoading += HandleOnDataLoading;
            this.mController.OnDataFailed += HandleOnDataFailed;

            // Data is requested on every resume, so the list reloads each time the dialog returns
            // to the foreground.
            LoadData();
        }

        /// <summary>
        /// Called when the Fragment is no longer resumed. This is generally tied to Activity.OnPause of the containing Activity's lifecycle.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            // Mirrors the subscriptions made in OnResume, one for one.
            this.mAdapter.ItemRowClicked -= Adapter_ItemClicked;

            this.mButton1.Click -= Button1_Click;
            this.mButton2.Click -= Button2_Click;

            // Deregister events handlers in controller
            this.mController.OnData -= HandleOnData;
            this.mController.OnDataLoading -= HandleOnDataLoading;
            this.mController.OnDataFailed -= HandleOnDataFailed;
        }

        private void Adapter_ItemClicked(int position)
        {
            if (this.Mode == SelectionMode.Single)
            {
                // Ignore current selected. User must select another or cancel
                if ((this.SelectedCount == this.mMin) && (this.mMin == 1) && this.mObjects[position].IsSelected ) return;

                // The old state is read before DeselectAll clears it. Example: row 0 selected,
                // click row 2: DeselectAll returns [0], row 2 becomes selected, and rows 0 and 2
                // redraw. Clicking row 0 again with min 0 leaves nothing selected.
                var selected = this.mObjects[position].IsSelected;
                var itemsRefresh = this.DeselectAll();    // Deselect all

                this.mObjects[position].IsSelected = !selected;

                itemsRefresh.Add(position);

                // Update UI
                foreach (var p in itemsRefresh)
                {
                    this.mAdapter.NotifyItemChanged(p);
                }
            }
            else if (this.Mode == SelectionMode.Multiple)
            {
                // A row can always be deselected, but a new row can be selected only below the
                // cap. Example with max 3: with three rows selected, clicking an unselected row is
                // ignored.
                if ((this.SelectedCount < this.mMax) || this.mObjects[position].IsSelected)
                {
                    this.mObjects[position].IsSelected = !this.mObjects[position].IsSelected;

                    // Update UI
                    this.mAdapter.NotifyItemChanged(position);
                }
            }
        }

        /// <summary>
        /// Returns the indices it actually changed, so the caller redraws only those rows instead
        /// of the whole list.
        /// </summary>
        private List<int> DeselectAll()
        {
            var positions = new List<int>();
            for (int i = 0; i < mObjects.Count; i++)
            {
                if (this.mObjects[i].IsSelected)
                {
                    this.mObjects[i].IsSelected = false;
                    positions.Add(i);
                }
            }
            return positions;
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            // The result is posted before Dismiss, while ParentFragmentManager is still reachable.
            this.ParentFragment_PositiveClick();
            this.Dismiss();
        }

        private void Button2_Click(object sender, EventArgs e)
        {
            this.ParentFragment_NegativeClick();
            this.Dismiss();
        }

        /// <summary>
        /// Called when the fragment is visible to the user.
        /// </summary>
        private void LoadData()
        {
            // The spinner is shown before the request, even if the controller never raises
            // OnDataLoading.
            this.IsLoading = true;
            this.mController.GetData(this.mOriginId, this.mLocationId);
        }

        private void HandleOnDataLoading(object sender)
        {
            this.IsLoading = true;
        }

        /// <summary>
        /// A failure only hides the spinner; the rows already shown stay as they are.
        /// </summary>
        private void HandleOnDataFailed(object sender, SimpleObjectEventArgs e)
        {
            this.IsLoading = false;
        }

        private void ParentFragment_PositiveClick()
        {
            // The listener tells the two buttons apart only by the "action" string, since both
            // post under the same "result" key.
            var result = new Bundle();
            result.PutString("action", "ObjectInputDialogPositiveClick");
            result.PutInt("position", this.mPosition);
            result.PutInt("section", this.mSection);
            result.PutInt("row", this.mRow);
            result.PutString("value", this.GetNewValue());
            result.PutString("displayValue", this.GetNewDisplayValue());
            ParentFragmentManager.SetFragmentResult("result", result);
        }

        private void ParentFragment_NegativeClick()
        {
            var result = new Bundle();
            result.PutString("action", "ObjectInputDialogNegativeClick");
            result.PutInt("position", this.mPosition);
            result.PutInt("section", this.mSection);
            result.PutInt("row", this.mRow);
            // Cancel also reports the current selection, not the value the dialog opened with.
            result.PutString("value", this.GetNewValue());
            result.PutString("displayValue", this.GetNewDisplayValue());
            ParentFragmentManager.SetFragmentResult("result", result);
        }

        private void HandleOnData(object sender, SimpleObjectEventArgs e)
        {
            this.IsLoading = false;

            var objectsData = new List<Common.Controls.ListItemSelectable<Core.ResourcesData.Model.SimpleObjectData>>();
            foreach (var po in e.SimpleObjects)
            {
                // Exact string match against the incoming value, so at most the rows sharing that
                // Id start selected, and they are also marked as previously selected.
                var isPreviousSelected = (po.Id == this.mObjectValue);
                objectsData.Add(new Common.Controls.ListItemSelectable<Core.ResourcesData.Model.SimpleObjectData>
                {
                    Id = po.Id,
                    Caption = this.mController.GetCaption(po),
                    SubCaption = this.mController.GetSubCaption(po),
                    IsPreviousSelected = isPreviousSelected,
                    IsSelected = isPreviousSelected,
                    Tag = po
                });
            }
            this.Objects = objectsData;
        }

        /// <summary>
        /// Joins the captions of the selected rows in list order; for example, selected rows A and
        /// C give "A, C", and no selection gives an empty string.
        /// </summary>
        protected virtual string GetFormattedListDisplayValue(IEnumerable<Common.Controls.ListItemSelectable<Core.ResourcesData.Model.SimpleObjectData>> collSelectable)
        {
            var sb = new StringBuilder();
            foreach (var selectable in collSelectable)
            {
                if (selectable.IsSelected)
                {
                    if (sb.Length > 0)
                    {
                        sb.AppendFormat(", {0}", selectable.Caption);
                    }
                    else
                    {
                        sb.Append(selectable.Caption);
                    }
                }
            }
            return sb.ToString();
        }

        public virtual string GetNewValue()
        {
            var newValue = this.ObjectValue;
            if (string.IsNullOrEmpty(newValue))
            {
                // When nothing is selected, the result carries Guid.Empty's string form instead of
                // an empty string.
                newValue = Guid.Empty.ToString();
            }
            return newValue;
        }

        public virtual string GetNewDisplayValue()
        {
            return this.GetFormattedListDisplayValue(this.Objects);
        }
        #endregion

        #region "Inner Classes"
        public enum SelectionMode
        {
            Single,
            Multiple
        }
        #endregion
    }
}
