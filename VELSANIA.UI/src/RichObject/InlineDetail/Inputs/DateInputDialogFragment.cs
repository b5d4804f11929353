/*
 * Shows a date-picking dialog whose value is held as DateTime ticks in a long. NewInstance packs
 * the starting ticks, an optional start-count tick and the position, section and row into
 * Arguments. OnCreate reads them back from saved state or Arguments, and OnSaveInstanceState
 * writes them out again. OnCreateDialog finds the views, and Initialize then picks which of the
 * two DatePickers shows and whether the buttons appear. Each date change updates Value and the
 * title's day count; a button, or on newer platforms without a start count the first pick, posts a
 * bundle to the parent fragment manager under "result" and dismisses.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using System;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
	public class DateInputDialogFragment : BaseInputDialogFragment,
		DatePicker.IOnDateChangedListener
	{
		#region Member variables
		/// <summary>
		/// Bundle keys shared by Arguments and the saved instance state, so both restore paths read
		/// the same names.
		/// </summary>
		protected static readonly string PARAMS_OLD_VALUE = "OldValue";

		protected static readonly string PARAMS_VALUE = "Value";

		protected static readonly string PARAMS_START_COUNT = "StartCount";

		//--

		bool mIsImmediateCloseDialog = false;
		#endregion
		#region UI components
		TextView mTitleTextView;

		ImageView mTitleImage;

		LinearLayout mDayNamePanel;

		Button mButton1;

		Button mButton2;

		/// <summary>
		/// Only one of the two pickers is visible at a time; Initialize initializes both with the
		/// same date and this fragment as listener.
		/// </summary>
		DatePicker mDatePickerSpinner;

		DatePicker mDatePickerCalendar;
		#endregion
		#region Public properties
		public string ContentDescriptionId { get; set; }

		/// <summary>
		/// Ticks of the chosen date; after a pick it keeps the time of day of the value the dialog
		/// opened with.
		/// </summary>
		public long Value { get; private set; }
		#endregion

		#region Private properties
		#endregion

		/// <summary>
		/// Snapshot of Value taken in Initialize; OnDateChanged adds its TimeOfDay to every picked
		/// date.
		/// </summary>
		DateTime mDateTimeValue;

		long mOldValue;

		/// <summary>
		/// Ticks of a reference day. When set, the title shows the day difference and the dialog
		/// waits for the positive button instead of closing on the first pick.
		/// </summary>
		long? mStartCountDay;

		/// <summary>
		/// Both ends are cut to midnight before subtracting, so time of day never changes the
		/// count: a reference day of the 1st and a Value on the 11th show 10, and a Value before
		/// the reference day shows a negative count.
		/// </summary>
		protected void UpdateUiTitleText()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					if (!mStartCountDay.HasValue)
					{
						mTitleTextView.Text = GetTitle(Activity);
					}
					else
					{
						DateTime point1 = new DateTime(mStartCountDay.Value).Date;
						DateTime point2 = new DateTime(Value).Date;
						var countDay = point2 - point1;

						mTitleTextView.Text = $"{GetTitle(Activity)} ({Core.Resources.Strings.Strings.DateInputDialog_Day} {countDay.Days.ToString()})";
					}
				}
			});
		}

		private void UpdateUiTitleImageResource()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					if (mTitleImageResource != -1)
					{
						mTitleImage.Visibility = ViewStates.Visible;
						mTitleImage.SetImageResource(mTitleImageResource);
					}
					else
					{
						mTitleImage.Visibility = ViewStates.Gone;
					}
				}
			});
		}

		#region Static methods
		/// <summary>
		/// The start-count tick is stored only when given, so the ContainsKey checks in OnCreate
		/// are what tell presence from absence.
		/// </summary>
		public static DateInputDialogFragment NewInstance(long? oldValue, int position, int sectionIndex, int rowIndex, long? startCountTick, string titleText, string positiveButtonText, string negativeButtonText)
		{
			var dialog = new DateInputDialogFragment();

			// With no old value the dialog opens on today, and the ticks stored are today's local
			// midnight, read back as wall-clock time like any old value.
			var ticks = oldValue == null ? DateTime.Today.Ticks : oldValue.Value;
			// Value and old value start out equal.
			var oldTicks = ticks;

			Bundle args = new Bundle();
			args = AppendDialogArgument(args, titleText, positiveButtonText, negativeButtonText, null);
			args = AppendInputArgument(args, position, sectionIndex, rowIndex);

			args.PutLong(PARAMS_VALUE, ticks);
			args.PutLong(PARAMS_OLD_VALUE, oldTicks);
			if (startCountTick != null)
			{
				args.PutLong(PARAMS_START_COUNT, startCountTick.Value);
			}

			dialog.Arguments = args;

			return dialog;
		}
		#endregion

		#region Override fragment methods
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Saved state wins over Arguments, so a date picked before recreation is kept rather
			// than reset to the opening value.
			if (savedInstanceState != null)
			{
				Value = savedInstanceState.GetLong(PARAMS_VALUE);
				mOldValue = savedInstanceState.GetLong(PARAMS_OLD_VALUE);
				if (savedInstanceState.ContainsKey(PARAMS_START_COUNT))
				{
					mStartCountDay = savedInstanceState.GetLong(PARAMS_START_COUNT);
				}
			}
			else
			{
				Value = Arguments.GetLong(PARAMS_VALUE);
				mOldValue = Arguments.GetLong(PARAMS_OLD_VALUE);
				if (Arguments.ContainsKey(PARAMS_START_COUNT))
				{
					mStartCountDay = Arguments.GetLong(PARAMS_START_COUNT);
				}
			}
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			outState.PutLong(PARAMS_VALUE, Value);
			outState.PutLong(PARAMS_OLD_VALUE, mOldValue);
			if (mStartCountDay != null)
			{
				outState.PutLong(PARAMS_START_COUNT, mStartCountDay.Value);
			}
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			AndroidX.AppCompat.App.AlertDialog.Builder builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
			View view = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.inputdialog_date, null, false);

			mTitleImage = view.FindViewById<ImageView>(Resource.Id.InputDialog_Date_Icon);
			mTitleTextView = view.FindViewById<TextView>(Resource.Id.InputDialog_Date_Title);

			mDatePickerSpinner = view.FindViewById<DatePicker>(Resource.Id.InputDialog_Date_DatePickerSpinner);
			mDatePickerCalendar = view.FindViewById<DatePicker>(Resource.Id.InputDialog_Date_DatePickerCalendar);
			// day_names is a framework id looked up at run time and may not exist, which is why
			// UpdatePreLollipopCalendarStyle checks for null.
			mDayNamePanel = mDatePickerSpinner.FindViewById<LinearLayout>(Resources.GetIdentifier("day_names", "id", "android"));

			mButton1 = view.FindViewById<Button>(Resource.Id.InputDialog_Date_Button1);
			mButton2 = view.FindViewById<Button>(Resource.Id.InputDialog_Date_Button2);

			// Must come after the lookups above, since it sets button text and visibility and
			// initializes both pickers.
			Initialize();
			SetContentDescriptionId();

			builder.SetView(view);

			return builder.Create();
		}

		/// <summary>
		/// Click handlers are attached here and removed in OnPause, so each resume attaches them
		/// exactly once.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();
			UpdateUiTitleText();
			UpdateUiTitleImageResource();

			// Up to Lollipop, where Initialize shows the spinner, the older calendar style is
			// adjusted; later releases show the header-style picker.
			if (Build.VERSION.SdkInt <= Build.VERSION_CODES.Lollipop)
			{
				UpdatePreLollipopCalendarStyle();
			}
			else
			{
				UpdatePostLollipopCalendarStyle();
			}

			mButton1.Click += Button1_Click;
			mButton2.Click += Button2_Click;
		}

		public override void OnPause()
		{
			base.OnPause();

			mButton1.Click -= Button1_Click;
			mButton2.Click -= Button2_Click;
		}
        #endregion

        #region Private methods
        /// <summary>
        /// Callback shape matching the result bundle: position, section, row and the value as
        /// ticks.
        /// </summary>
        public interface IDateInputDialogListener
        {
            //Positive Action
            void DateInputDialogPositiveClick(int position, int section, int row, long value);

			//Negative Action
			void DateInputDialogNegativeClick(int position, int section, int row, long value);
        }
		
        /// <summary>
        /// The value goes out as an invariant-culture string of the ticks, so the receiver must
        /// parse it back to a long.
        /// </summary>
        private void ParentFragment_PositiveClick()
		{
			var result = new Bundle();
			result.PutString("action", "DateInputDialogPositiveClick");

			result.PutInt("position", mPosition);
			result.PutInt("section", mSection);
			result.PutInt("row", mRow);

			result.PutString("value", Value.ToString(System.Globalization.CultureInfo.InvariantCulture));

			ParentFragmentManager.SetFragmentResult("result", result);
		}

		/// <summary>
		/// Sends the current Value as well, which is the last picked date if the user changed it
		/// before cancelling.
		/// </summary>
		private void ParentFragment_NegativeClick()
		{
			var result = new Bundle();
			result.PutString("action", "DateInputDialogNegativeClick");

			result.PutInt("position", mPosition);
			result.PutInt("section", mSection);
			result.PutInt("row", mRow);

			result.PutString("value", Value.ToString(System.Globalization.CultureInfo.InvariantCulture));

			ParentFragmentManager.SetFragmentResult("result", result);
		}
		#endregion

		#region Events
		private void Button1_Click(object sender, EventArgs e)
		{
			ParentFragment_PositiveClick();
			Dismiss();
		}

		private void Button2_Click(object sender, EventArgs e)
		{
			ParentFragment_NegativeClick();
			Dismiss();
		}
		#endregion

		#region Private methods
		/// <summary>
		/// The positive button shows only with text set and either a start count or API level 22 or
		/// lower; for example on API 23 with no start count it is hidden and the first pick closes
		/// the dialog instead.
		/// </summary>
		private void Initialize()
		{
			if ((mPositiveButtonText != null || mPositiveButtonTextResId != -1) && (mStartCountDay != null || (Build.VERSION.SdkInt <= Build.VERSION_CODES.LollipopMr1)))
			{
				mButton1.Text = GetPositiveText(Activity);
				mButton1.Visibility = ViewStates.Visible;
			}
			else
			{
				mButton1.Visibility = ViewStates.Gone;
			}

			if (mNegativeButtonText != null || mNegativeButtonTextResId != -1)
			{
				mButton2.Text = GetNegativeText(Activity);
				mButton2.Visibility = ViewStates.Visible;
			}
			else
			{
				mButton2.Visibility = ViewStates.Gone;
			}

			//--

			mDateTimeValue = new DateTime(Value);
			// DatePicker months are zero-based, hence Month - 1, and passing this makes
			// OnDateChanged receive every change.
			mDatePickerSpinner.Init(mDateTimeValue.Year, mDateTimeValue.Month - 1, mDateTimeValue.Day, this);
			mDatePickerCalendar.Init(mDateTimeValue.Year, mDateTimeValue.Month - 1, mDateTimeValue.Day, this);

			// API 21 and below shows the spinner and API 22 and up the calendar; the button rule
			// uses the API 22 boundary, so API 22 shows the calendar and still keeps the positive
			// button.
			if (Build.VERSION.SdkInt > Build.VERSION_CODES.Lollipop)
			{
				mDatePickerSpinner.Visibility = ViewStates.Gone;
				mDatePickerCalendar.Visibility = ViewStates.Visible;
			}
			else
			{
				mDatePickerSpinner.Visibility = ViewStates.Visible;
				mDatePickerCalendar.Visibility = ViewStates.Gone;
			}

			// Below API 21 week numbers are switched off on both pickers.
			if (Build.VERSION.SdkInt < Build.VERSION_CODES.Lollipop)
			{
				mDatePickerSpinner.CalendarView.ShowWeekNumber = false;
				mDatePickerCalendar.CalendarView.ShowWeekNumber = false;
			}

			//--

			mIsImmediateCloseDialog = mStartCountDay == null && Build.VERSION.SdkInt > Build.VERSION_CODES.LollipopMr1; // PostLollipop DatePicker (1 lần chọn, đóng popup luôn)
		}

		/// <summary>
		/// Recolors every TextView child of the framework day-name panel when it was found, then
		/// the focused-month date color of the spinner's calendar.
		/// </summary>
		private void UpdatePreLollipopCalendarStyle()
		{
			//Change Day name text color
			if (mDayNamePanel != null)
			{
				var color = new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.textview_app_color_normal));

				TextView textView = null;
				for (int i = 0; i < mDayNamePanel.ChildCount; i++)
				{
					View child = mDayNamePanel.GetChildAt(i);
					if (child is TextView)
					{
						textView = (TextView)child;
						textView.SetTextColor(color);
					}
				}
			}

			//Change Date text color
			mDatePickerSpinner.CalendarView.FocusedMonthDateColor = new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.textview_black_normal));
		}

		/// <summary>
		/// Each framework header id is looked up by name and may be absent, so every view is
		/// null-checked before recoloring.
		/// </summary>
		private void UpdatePostLollipopCalendarStyle()
		{
			var viewHeader = mDatePickerCalendar.FindViewById<LinearLayout>(Resources.GetIdentifier("date_picker_header", "id", "android"));
			if (viewHeader != null)
			{

			}

			//Change year color
			var txtHeaderYear = mDatePickerCalendar.FindViewById<TextView>(Resources.GetIdentifier("date_picker_header_year", "id", "android"));
			if (txtHeaderYear != null)
			{
				txtHeaderYear.SetTextColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.textview_black_normal)));
			}

			//Change date color
			var txtHeaderDate = mDatePickerCalendar.FindViewById<TextView>(Resources.GetIdentifier("date_picker_header_date", "id", "android"));
			if (txtHeaderDate != null)
			{
				txtHeaderDate.SetTextColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.textview_app_color_normal)));
			}
		}

		/// <summary>
		/// monthOfYear is zero-based, so index 0 becomes January; if the dialog opened at 08:30,
		/// the new Value is the picked day at 08:30.
		/// </summary>
		public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
		{
			var dateValue = new DateTime(year, monthOfYear + 1, dayOfMonth) + mDateTimeValue.TimeOfDay;
			Value = dateValue.Ticks;

			UpdateUiTitleText();

			//--
			if (mIsImmediateCloseDialog)
			{
				// Immediate-close mode sends the same positive result a button click would.
				ParentFragment_PositiveClick();
				Dismiss();
			}
		}
		#endregion

		#region InputDialog content description
		/// <summary>
		/// Yields "&lt;id&gt;.ok" and "&lt;id&gt;.cancel"; with ContentDescriptionId null the
		/// prefix is empty, giving ".ok".
		/// </summary>
		private void SetContentDescriptionId()
		{
			mButton1.ContentDescription = $"{ContentDescriptionId}.{"ok"}";
			mButton2.ContentDescription = $"{ContentDescriptionId}.{"cancel"}";
		}
		#endregion
	}
}
