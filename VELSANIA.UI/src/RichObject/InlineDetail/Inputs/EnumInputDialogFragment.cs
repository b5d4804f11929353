/*
 * Shows a one-choice list built from a key value's enum descriptor and returns the outcome as a
 * fragment result. NewInstance packs the dialog texts, the row's position, section and row, the
 * descriptor and the current value into the arguments. OnCreate parses them into a selectable list
 * that the adapter shares. Taps change the selection in that list, and either button sends a
 * bundle with the action name and dismisses. Handlers are attached only while the dialog is
 * resumed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    /// <summary>
    /// Dialog that picks one item of an enum. The items come from the key value's type
    /// descriptor, as "value=caption" pairs separated by ';' (an item without '=' is its own
    /// caption), e.g. "1=Starter;2=Grower". The item whose value is the current value starts
    /// checked. The result goes back through the parent fragment manager under the key "result":
    /// OK sends the checked item's value and caption, Cancel the value it started with.
    /// </summary>
    public class EnumInputDialogFragment : BaseInputDialogFragment
    {
        /// <summary>
        /// Keys used both for the creation arguments and for the saved state.
        /// </summary>
        protected static readonly string PARAMS_TYPE_DESCRIPTOR = "TypeDescriptor";
        protected static readonly string PARAMS_VALUE = "Value";

        private TextView mTitleTextView;
        private ImageView mTitleImage;
        private Button mButton1;
        private Button mButton2;

        private EnumInputAdapter mAdapter;
        private string mTypeDescriptor;
        private string mValue;
        /// <summary>
        /// The same list instance the adapter shows, so changing IsSelected here and notifying the
        /// adapter is enough to redraw.
        /// </summary>
        private List<ListItemSelectable<string>> mItems;

        public interface IEnumInputDialogListener
        {
            void EnumInputDialogPositiveClick(int position, int section, int row, string value, string displayValue);
            void EnumInputDialogNegativeClick(int position, int section, int row, string value, string displayValue);
        }

        public static EnumInputDialogFragment NewInstance(int position, int sectionIndex, int rowIndex, string typeDescriptor, string value,
                                                          string title, string positiveButtonText, string negativeButtonText)
        {
            var args = new Bundle();
            args = AppendDialogArgument(args, title, positiveButtonText, negativeButtonText, null);
            args = AppendInputArgument(args, position, sectionIndex, rowIndex);
            args.PutString(PARAMS_TYPE_DESCRIPTOR, typeDescriptor);
            args.PutString(PARAMS_VALUE, value);
            return new EnumInputDialogFragment { Arguments = args };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // After recreation the saved bundle wins. Only the descriptor and starting value are
            // saved, so the items are parsed again and a check moved before recreation returns to
            // the starting item.
            var state = savedInstanceState ?? Arguments;
            mTypeDescriptor = state.GetString(PARAMS_TYPE_DESCRIPTOR);
            mValue = state.GetString(PARAMS_VALUE);
            mItems = ParseItems(mTypeDescriptor, mValue);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString(PARAMS_TYPE_DESCRIPTOR, mTypeDescriptor);
            outState.PutString(PARAMS_VALUE, mValue);
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
            var view = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.inputdialog_enum, null);

            mTitleImage = view.FindViewById<ImageView>(Resource.Id.EnumInputDialog_Icon);
            mTitleTextView = view.FindViewById<TextView>(Resource.Id.EnumInputDialog_Title);
            var recyclerView = view.FindViewById<RecyclerView>(Resource.Id.EnumInputDialog_InputPanel_RecyclerView);
            // The items come from the descriptor at once, so the loading bar is never shown.
            view.FindViewById<ProgressBar>(Resource.Id.EnumInputDialog_ProgressBar).Visibility = ViewStates.Gone;
            mButton1 = view.FindViewById<Button>(Resource.Id.EnumInputDialog_Button1);
            mButton2 = view.FindViewById<Button>(Resource.Id.EnumInputDialog_Button2);

            mButton1.Text = GetPositiveText(Activity);
            // A button shows only when a text or a text resource id was given; -1 means no
            // resource id.
            mButton1.Visibility = mPositiveButtonText != null || mPositiveButtonTextResId != -1 ? ViewStates.Visible : ViewStates.Gone;
            mButton2.Text = GetNegativeText(Activity);
            mButton2.Visibility = mNegativeButtonText != null || mNegativeButtonTextResId != -1 ? ViewStates.Visible : ViewStates.Gone;

            mAdapter = new EnumInputAdapter(mItems);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            recyclerView.SetAdapter(mAdapter);

            builder.SetView(view);
            return builder.Create();
        }

        public override void OnResume()
        {
            base.OnResume();
            mTitleTextView.Text = GetTitle(Activity);
            mTitleImage.Visibility = mTitleImageResource != -1 ? ViewStates.Visible : ViewStates.Gone;
            if (mTitleImageResource != -1)
            {
                mTitleImage.SetImageResource(mTitleImageResource);
            }
            // The views and adapter exist by now because OnCreateDialog runs before OnResume.
            // OnPause removes the same handlers.
            mAdapter.ItemRowClicked += Adapter_ItemClicked;
            mButton1.Click += Button1_Click;
            mButton2.Click += Button2_Click;
        }

        public override void OnPause()
        {
            base.OnPause();
            mAdapter.ItemRowClicked -= Adapter_ItemClicked;
            mButton1.Click -= Button1_Click;
            mButton2.Click -= Button2_Click;
        }

        /// <summary>One item is checked at a time; tapping the checked item keeps it.</summary>
        private void Adapter_ItemClicked(int position)
        {
            // Ignores -1 from an unbound holder and positions outside the list.
            if (position < 0 || position >= mItems.Count)
            {
                return;
            }
            for (int i = 0; i < mItems.Count; i++)
            {
                // IsPreviousSelected is left alone, so the starting item keeps its previous mark.
                mItems[i].IsSelected = i == position;
            }
            mAdapter.NotifyDataSetChanged();
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            var selected = mItems.FirstOrDefault(item => item.IsSelected);
            // Nothing is checked when, for example, the starting value is missing from the
            // descriptor. In that case the starting value is sent with its caption, or with the
            // value itself when no item matches.
            SendResult("EnumInputDialogPositiveClick", selected?.Tag ?? mValue, selected?.Caption ?? CaptionOf(mValue));
            Dismiss();
        }

        private void Button2_Click(object sender, EventArgs e)
        {
            // Cancel always reports the starting value, whatever is checked.
            SendResult("EnumInputDialogNegativeClick", mValue, CaptionOf(mValue));
            Dismiss();
        }

        private void SendResult(string action, string value, string displayValue)
        {
            var result = new Bundle();
            result.PutString("action", action);
            result.PutInt("position", mPosition);
            result.PutInt("section", mSection);
            result.PutInt("row", mRow);
            result.PutString("value", value);
            result.PutString("displayValue", displayValue);
            // Every result goes out under the same key, and the action string tells the two
            // buttons apart. Position, section and row let the receiver find the edited row.
            ParentFragmentManager.SetFragmentResult("result", result);
        }

        private string CaptionOf(string value)
        {
            // Takes the first item whose value matches. With no match the value itself is
            // returned: 7 against 1=Starter;2=Grower gives 7.
            return mItems.FirstOrDefault(item => item.Tag == value)?.Caption ?? value;
        }

        private static List<ListItemSelectable<string>> ParseItems(string typeDescriptor, string value)
        {
            var items = new List<ListItemSelectable<string>>();
            // A null descriptor gives an empty list. Empty entries are dropped, so 1=A;;2=B; gives
            // two items.
            foreach (var pair in (typeDescriptor ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int split = pair.IndexOf('=');
                // Only the first '=' splits, so 3=a=b gives value 3 and caption a=b. Both parts
                // are trimmed, and an entry with no '=' serves as both value and caption.
                string itemValue = (split < 0 ? pair : pair.Substring(0, split)).Trim();
                // Compared ordinally with the untrimmed current value. If two items share that
                // value both start checked, and OK sends the first.
                bool isCurrent = itemValue == value;
                items.Add(new ListItemSelectable<string>
                {
                    Id = itemValue,
                    Caption = (split < 0 ? pair : pair.Substring(split + 1)).Trim(),
                    IsSelected = isCurrent,
                    IsPreviousSelected = isCurrent,
                    Tag = itemValue
                });
            }
            return items;
        }
    }
}
