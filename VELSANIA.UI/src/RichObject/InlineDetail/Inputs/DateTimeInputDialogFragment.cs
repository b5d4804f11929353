/*
 * Presents a two-step dialog in which the user picks a date and then a time, and holds the choice
 * as DateTime ticks in Value. NewInstance packs the starting ticks, an optional start-count tick
 * and the inherited dialog and input arguments into the fragment's Bundle. OnCreate reads them
 * back, preferring saved instance state. OnCreateDialog inflates the layout and calls Initialize,
 * which splits Value into a date part and a time-of-day part and seeds the pickers; OnDateChanged
 * and UpdateTimeValue each rebuild Value as the sum of those two parts. Next and Previous swap the
 * date and time panels, the positive and negative buttons publish a fragment result to the parent
 * fragment manager before dismissing, and button handlers are attached in OnResume and detached in
 * OnPause.
 */
using System;
using System.Globalization;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    /// <summary>
    /// Acts as the date-change listener for both the spinner and the calendar DatePicker, so
    /// whichever one is visible drives OnDateChanged.
    /// </summary>
    public class DateTimeInputDialogFragment : BaseInputDialogFragment, DatePicker.IOnDateChangedListener
    {
        public DateTimeInputDialogFragment()
        {
        }

        /// <summary>
        /// The same keys are used in the arguments Bundle and the saved-state Bundle, so OnCreate
        /// reads either source with one set of names.
        /// </summary>
        protected static readonly string PARAMS_OLD_VALUE = "OldValue";
        protected static readonly string PARAMS_VALUE = "Value";
        protected static readonly string PARAMS_START_COUNT = "StartCount";


        public string ContentDescriptionId { get; set; }


        /// <summary>
        /// When true, picking a date jumps straight to the time panel; it is set once in
        /// Initialize.
        /// </summary>
        private bool mIsImmediateNext = false;
        /// <summary>
        /// Guards the one-time copy of the date panel's height onto the time panel in
        /// SetTimeContentPanel.
        /// </summary>
        private bool mIsLayoutSet = false;

        private TextView mTitleTextView;
        private ImageView mTitleImage;
        private FrameLayout mDateContentPanel;
        private FrameLayout mTimeContentPanel;
        private LinearLayout mDayNamePanel;
        private Button mPosButton;
        private Button mNegButton;
        private Button mPrevButton;
        private Button mNextButton;

        private DatePicker mDatePickerSpinner;
        private DatePicker mDatePickerCalendar;
        private TimePicker mTimePicker;

        /// <summary>
        /// Ticks of the selected date at midnight and of the time of day, split from Value in
        /// Initialize; Value is rebuilt as their sum whenever either one changes.
        /// </summary>
        private long mDateInTick;
        private long mTimeInTick;

        /// <summary>
        /// Wall-clock ticks (DateTimeKind.Unspecified) of the current choice; this is the value
        /// sent in both the positive and the negative result.
        /// </summary>
        public long Value { get; private set; }
        private long mOldValue;
        /// <summary>
        /// Ticks of the day from which the title counts; null when no start count was passed, and
        /// then the title shows no day number.
        /// </summary>
        private long? mStartCountDay;


        /// <summary>
        /// Both title updaters do nothing unless the fragment is resumed, because OnResume calls
        /// them again once the views are showing.
        /// </summary>
        protected void UpdateUiTitleText() => this.RunOnUiThread(() =>
        {
            if (this.IsResumed)
            {
                if (this.mStartCountDay.HasValue)
                {
                    // Only whole days count, since both sides are cut to midnight: a start at
                    // 23:00 and a value at 01:00 the next day give Day 1, and a value before the
                    // start gives a negative number.
                    var baseDate = new DateTime(this.mStartCountDay.Value, DateTimeKind.Unspecified).Date;
                    var thisDate = new DateTime(this.Value, DateTimeKind.Unspecified).Date;

                    var spanDate = thisDate - baseDate;
                    this.mTitleTextView.Text = $"{this.GetTitle(this.Activity)} ({Strings.DateInputDialog_Day} {spanDate.Days.ToString()})";
                }
                else
                {
                    this.mTitleTextView.Text = this.GetTitle(this.Activity);
                }
            }
        });

        /// <summary>
        /// Shows the inherited title icon, or hides it with Gone when the resource id is -1, so no
        /// empty space is left for it.
        /// </summary>
        private void UpdateUiTitleImageResource() => this.RunOnUiThread(() =>
        {

            if (this.IsResumed)
            {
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


        /// <summary>
        /// Keeps all state in the fragment's arguments so the platform can recreate it; a
        /// startCountTick switches the title to day-count mode and turns off the jump to the time
        /// step.
        /// </summary>
        public static DateTimeInputDialogFragment NewInstance(long? oldValue, int position, int sectionIndex, int rowIndex, long? startCountTick, string titleText, string positiveButtonText, string negativeButtonText)
        {
            var fragment = new DateTimeInputDialogFragment();

            // With no old value this is today's local midnight, as wall-clock ticks, since it is
            // later read back as a DateTimeKind.Unspecified wall-clock time.
            var ticks = oldValue.HasValue ? oldValue.Value : DateTime.Today.Ticks;
            var arg = new Bundle();
            arg = DateTimeInputDialogFragment.AppendDialogArgument(arg, titleText, positiveButtonText, negativeButtonText, null);
            arg = DateTimeInputDialogFragment.AppendInputArgument(arg, position, sectionIndex, rowIndex);
            // Value and OldValue start out equal; only Value changes as the user edits.
            arg.PutLong(PARAMS_VALUE, ticks);
            arg.PutLong(PARAMS_OLD_VALUE, ticks);

            // The key is written only when a start count is given, because OnCreate uses
            // ContainsKey to tell a missing start count from a zero one.
            if (startCountTick.HasValue)
            {
                arg.PutLong(PARAMS_START_COUNT, startCountTick.Value);
            }

            fragment.Arguments = arg;
            return fragment;
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Saved state wins over the arguments, so after recreation the dialog shows what the
            // user had picked rather than the original value.
            if (savedInstanceState != null)
            {
                this.Value = savedInstanceState.GetLong(DateTimeInputDialogFragment.PARAMS_VALUE);
                this.mOldValue = savedInstanceState.GetLong(DateTimeInputDialogFragment.PARAMS_OLD_VALUE);
                if (savedInstanceState.ContainsKey(DateTimeInputDialogFragment.PARAMS_START_COUNT))
                {
                    this.mStartCountDay = savedInstanceState.GetLong(DateTimeInputDialogFragment.PARAMS_START_COUNT);
                }

            }
            else
            {
                this.Value = this.Arguments.GetLong(DateTimeInputDialogFragment.PARAMS_VALUE);
                this.mOldValue = this.Arguments.GetLong(DateTimeInputDialogFragment.PARAMS_OLD_VALUE);
                if (this.Arguments.ContainsKey(DateTimeInputDialogFragment.PARAMS_START_COUNT))
                {
                    this.mStartCountDay = this.Arguments.GetLong(DateTimeInputDialogFragment.PARAMS_START_COUNT);
                }
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutLong(DateTimeInputDialogFragment.PARAMS_VALUE, this.Value);
            outState.PutLong(DateTimeInputDialogFragment.PARAMS_OLD_VALUE, this.mOldValue);


            // As in NewInstance, the key is left out when there is no start count, so the restored
            // dialog stays in plain title mode.
            if (this.mStartCountDay.HasValue)
            {
                outState.PutLong(DateTimeInputDialogFragment.PARAMS_START_COUNT, this.mStartCountDay.Value);
            }
        }

        /// <summary>
        /// The view fields are looked up here before Initialize runs, and Initialize uses them; the
        /// AppCompat AlertDialog only wraps the custom layout, which brings its own buttons.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var bulder = new AndroidX.AppCompat.App.AlertDialog.Builder(this.Activity);

            var contentView = LayoutInflater.FromContext(this.Activity).Inflate(Resource.Layout.inputdialog_datetime, null, false);

            this.mTitleImage = contentView.FindViewById<ImageView>(Resource.Id.InputDialog_Date_Icon);
            this.mTitleTextView = contentView.FindViewById<TextView>(Resource.Id.InputDialog_Date_Title);
            this.mDateContentPanel = contentView.FindViewById<FrameLayout>(Resource.Id.InputDialog_Date_ContentPanel);
            this.mTimeContentPanel = contentView.FindViewById<FrameLayout>(Resource.Id.InputDialog_Time_ContentPanel);
            this.mDatePickerSpinner = contentView.FindViewById<DatePicker>(Resource.Id.InputDialog_Date_DatePickerSpinner);
            this.mDatePickerCalendar = contentView.FindViewById<DatePicker>(Resource.Id.InputDialog_Date_DatePickerCalendar);
            this.mTimePicker = contentView.FindViewById<TimePicker>(Resource.Id.InputDialog_Time_TimePicker);
            // Finds the platform's internal day-name row inside the spinner picker by resource
            // name; the result can be null, which UpdatePreLollipopCalendarStyle checks.
            this.mDayNamePanel = this.mDatePickerSpinner.FindViewById<LinearLayout>(this.Resources.GetIdentifier("day_names", "id", "android"));
            this.mPosButton = contentView.FindViewById<Button>(Resource.Id.InputDialog_Date_Button1);
            this.mNegButton = contentView.FindViewById<Button>(Resource.Id.InputDialog_Date_Button2);
            this.mPrevButton = contentView.FindViewById<Button>(Resource.Id.InputDialog_Date_PreviousButton);
            this.mNextButton = contentView.FindViewById<Button>(Resource.Id.InputDialog_Date_NextButton);

            this.Initialize();
            this.SetContentDescriptionId();

            bulder.SetView(contentView);
            return bulder.Create();
        }


        public override void OnResume()
        {
            base.OnResume();

            this.UpdateUiTitleText();
            this.UpdateUiTitleImageResource();

            // The style helpers reach into platform picker internals, which differ between the
            // spinner and calendar layouts used on these versions; Initialize shows the spinner up
            // to Lollipop.
            if (Build.VERSION.SdkInt <= BuildVersionCodes.Lollipop)
            {
                this.UpdatePreLollipopCalendarStyle();
            }
            else
            {
                this.UpdatePostLollipopCalendarStyle();
            }

            // Handlers are added on every resume and removed on every pause, so each button holds
            // one subscription while the dialog is in the foreground.
            this.mPosButton.Click += this.PositiveButton_Click;
            this.mNegButton.Click += this.NegativeButton_Click;
            this.mPrevButton.Click += this.PreviousButton_Click;
            this.mNextButton.Click += this.NextButton_Click;

        }
        public override void OnPause()
        {
            base.OnPause();

            this.mPosButton.Click -= this.PositiveButton_Click;
            this.mNegButton.Click -= this.NegativeButton_Click;
            this.mPrevButton.Click -= this.PreviousButton_Click;
            this.mNextButton.Click -= this.NextButton_Click;
        }


        /// <summary>
        /// Publishes the choice under the fragment-result key "result"; the receiver tells positive
        /// from negative by the action string and finds the edited row by position, section and
        /// row.
        /// </summary>
        void ParentFragment_PositiveClick()
        {
            var resultValue = new Bundle();
            resultValue.PutString("action", "DateTimeInputDialogPositiveClick");
            resultValue.PutInt("position", this.mPosition);
            resultValue.PutInt("section", this.mSection);
            resultValue.PutInt("row", this.mRow);
            // The ticks go out as an invariant-culture decimal string, so parsing with long.Parse
            // under the invariant culture recovers the exact value.
            resultValue.PutString("value", this.Value.ToString(CultureInfo.InvariantCulture));
            this.ParentFragmentManager.SetFragmentResult("result", resultValue);
        }
        /// <summary>
        /// Sends the current Value, which already includes any date the user picked before
        /// cancelling.
        /// </summary>
        private void ParentFragment_NegativeClick()
        {
            var resultValue = new Bundle();
            resultValue.PutString("action", "DateTimeInputDialogNegativeClick");
            resultValue.PutInt("position", this.mPosition);
            resultValue.PutInt("section", this.mSection);
            resultValue.PutInt("row", this.mRow);
            resultValue.PutString("value", this.Value.ToString(CultureInfo.InvariantCulture));
            this.ParentFragmentManager.SetFragmentResult("result", resultValue);

        }


        private void PositiveButton_Click(object sender, EventArgs e)
        {
            //時刻入力が編集中ならばフォーカスを失って値を取得しやすくする
            var currentFocus = this.mTimePicker.FindFocus();
            if (currentFocus != null)
            {
                currentFocus.ClearFocus();
            }

            // Time picker values are folded into Value only here, so this must run before the
            // result is posted; seconds from the starting value are dropped, e.g. 14:30:45 comes
            // back as 14:30:00.
            this.UpdateTimeValue();
            this.ParentFragment_PositiveClick();
            this.Dismiss();
        }
        private void NegativeButton_Click(object sender, EventArgs e)
        {
            this.ParentFragment_NegativeClick();
            this.Dismiss();
        }

        /// <summary>
        /// Going back to the date step leaves Value unchanged.
        /// </summary>
        private void PreviousButton_Click(object sender, EventArgs e)
        {
            this.SetDateContentPanel();
        }
        private void NextButton_Click(object sender, EventArgs e)
        {
            this.SetTimeContentPanel();
        }

        /// <summary>
        /// Sets up the first step: of the four buttons only Next stays visible, and the pickers are
        /// seeded from Value.
        /// </summary>
        private void Initialize()
        {
            this.mPosButton.Text = this.GetPositiveText(this.Activity);
            this.mPosButton.Visibility = ViewStates.Gone;

            this.mNegButton.Text = this.GetNegativeText(this.Activity);
            this.mNegButton.Visibility = ViewStates.Gone;

            this.mPrevButton.Text = Strings.App_Previous;
            this.mPrevButton.Visibility = ViewStates.Gone;

            this.mNextButton.Text = Strings.App_Next;


            // Value is read as wall-clock ticks; e.g. a Value at 09:15 on some day gives
            // mDateInTick for that day's midnight and mTimeInTick of 333,000,000,000.
            var date = new DateTime(this.Value, DateTimeKind.Unspecified);
            this.mDateInTick = date.Date.Ticks;
            this.mTimeInTick = date.TimeOfDay.Ticks;


            // DatePicker months are zero-based, hence Month - 1; both pickers are initialised and
            // registered with this listener, whichever of them ends up visible.
            this.mDatePickerSpinner.Init(date.Year, date.Month - 1, date.Day, this);
            this.mDatePickerCalendar.Init(date.Year, date.Month - 1, date.Day, this);
            // Up to Lollipop the spinner picker is shown, and on later versions the calendar
            // picker.
            if (Build.VERSION.SdkInt <= BuildVersionCodes.Lollipop)
            {
                this.mDatePickerSpinner.Visibility = Android.Views.ViewStates.Visible;
                this.mDatePickerCalendar.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                this.mDatePickerSpinner.Visibility = Android.Views.ViewStates.Gone;
                this.mDatePickerCalendar.Visibility = Android.Views.ViewStates.Visible;
            }

            // Week numbers are turned off only below Lollipop, one version narrower than the
            // picker switch above.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                this.mDatePickerSpinner.CalendarView.ShowWeekNumber = false;
                this.mDatePickerCalendar.CalendarView.ShowWeekNumber = false;
            }
            // The clock format follows the device's 12/24-hour setting.
            this.mTimePicker.SetIs24HourView(Android.Text.Format.DateFormat.Is24HourFormat(this.Context));

            // Hour and Minute are used above Lollipop MR1, and CurrentHour and CurrentMinute on
            // older versions; UpdateTimeValue reads the values back with the same split.
            if (Build.VERSION.SdkInt > BuildVersionCodes.LollipopMr1)
            {
                this.mTimePicker.Hour = date.Hour;
                this.mTimePicker.Minute = date.Minute;
            }
            else
            {
                this.mTimePicker.CurrentHour = date.Hour;
                this.mTimePicker.CurrentMinute = date.Minute;
            }

            // 起算日の指定があるとき、Pre M では決定ボタンを使用したいのでImmediateNextは使用しない。
            this.mIsImmediateNext = !this.mStartCountDay.HasValue && Build.VERSION.SdkInt > BuildVersionCodes.LollipopMr1;
        }

        /// <summary>
        /// Recolours the spinner's calendar: each TextView in the day-name row gets the app colour,
        /// and the focused month's dates get the black text colour.
        /// </summary>
        private void UpdatePreLollipopCalendarStyle()
        {
            if (this.mDayNamePanel != null)
            {
                var textColor = new Android.Graphics.Color(ContextCompat.GetColor(this.Context, Resource.Color.textview_app_color_normal));
                for (var i = 0; i < this.mDayNamePanel.ChildCount; i++)
                {
                    var view = this.mDayNamePanel.GetChildAt(i);
                    if (view is TextView)
                    {
                        var text = (TextView)view;
                        text.SetTextColor(textColor);
                    }
                }
            }
            this.mDatePickerSpinner.CalendarView.FocusedMonthDateColor = new Android.Graphics.Color(ContextCompat.GetColor(this.Context, Resource.Color.textview_black_normal));
        }

        /// <summary>
        /// Looks up the calendar picker's header year and date views by platform resource name and
        /// recolours each one found; any lookup that returns null is skipped.
        /// </summary>
        private void UpdatePostLollipopCalendarStyle()
        {
            var header = this.mDatePickerCalendar.FindViewById<LinearLayout>(this.Resources.GetIdentifier("date_picker_header", "id", "android"));
            if (header != null)
            {
            }

            var year = this.mDatePickerCalendar.FindViewById<TextView>(this.Resources.GetIdentifier("date_picker_header_year", "id", "android"));
            if (year != null)
            {
                year.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(this.Context, Resource.Color.textview_black_normal)));
            }

            var date = this.mDatePickerCalendar.FindViewById<TextView>(this.Resources.GetIdentifier("date_picker_header_date", "id", "android"));
            if (date != null)
            {
                date.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(this.Context, Resource.Color.textview_app_color_normal)));
            }
        }

        /// <summary>
        /// Called by the visible DatePicker each time the user changes the date.
        /// </summary>
        public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // monthOfYear is zero-based, so 0 becomes January; only the date part is replaced, and
            // the last known time of day is added back to form Value.
            var date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            this.mDateInTick = date.Date.Ticks;
            this.Value = this.mDateInTick + this.mTimeInTick;
            this.UpdateUiTitleText();

            // With immediate next on, the user goes straight to the time step after picking a
            // date; otherwise they press Next.
            if (this.mIsImmediateNext)
            {
                this.SetTimeContentPanel();
            }
        }


        /// <summary>
        /// Rebuilds the time part from the picker's hour and minute only; e.g. 14:30 gives
        /// 504,000,000,000 + 18,000,000,000 = 522,000,000,000 ticks, which are then added to the
        /// date part.
        /// </summary>
        private void UpdateTimeValue()
        {
            if (Build.VERSION.SdkInt > BuildVersionCodes.LollipopMr1)
            {
                var hourTick = TimeSpan.FromHours(this.mTimePicker.Hour).Ticks;
                var minTick = TimeSpan.FromMinutes(this.mTimePicker.Minute).Ticks;
                this.mTimeInTick = hourTick + minTick;
            }
            else
            {

                // On these versions CurrentHour and CurrentMinute are Java Integer objects, hence
                // the casts.
                var hourTick = TimeSpan.FromHours((int)this.mTimePicker.CurrentHour).Ticks;
                var minTick = TimeSpan.FromMinutes((int)this.mTimePicker.CurrentMinute).Ticks;
                this.mTimeInTick = hourTick + minTick;
            }
            this.Value = this.mDateInTick + this.mTimeInTick;
        }

        /// <summary>
        /// Date step: Next is the only button shown; the positive and negative buttons appear only
        /// on the time step.
        /// </summary>
        private void SetDateContentPanel()
        {
            this.mDateContentPanel.Visibility = ViewStates.Visible;
            this.mTimeContentPanel.Visibility = ViewStates.Gone;

            this.mPrevButton.Visibility = ViewStates.Gone;
            this.mNextButton.Visibility = ViewStates.Visible;
            this.mPosButton.Visibility = ViewStates.Gone;
            this.mNegButton.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Time step: Previous replaces Next, and the positive and negative buttons show only if
        /// their inherited text or resource id was set.
        /// </summary>
        private void SetTimeContentPanel()
        {
            this.mDateContentPanel.Visibility = ViewStates.Gone;
            this.mTimeContentPanel.Visibility = ViewStates.Visible;
            // ダイアログの大きさを
            // 年月日から新しいパネルに切り替えても変わらないように
            if (!this.mIsLayoutSet)
            {
                // Height is the date panel's last laid-out size; because of mIsLayoutSet it is
                // copied only on the first switch, and later switches keep that height.
                var height = this.mDateContentPanel.Height;
                this.mTimeContentPanel.LayoutParameters.Height = height;
                this.mIsLayoutSet = true;
            }

            this.mPrevButton.Visibility = ViewStates.Visible;
            this.mNextButton.Visibility = ViewStates.Gone;

            // A button counts as configured when either its text or a resource id other than -1
            // was supplied.
            if (this.mPositiveButtonText != null || this.mPositiveButtonTextResId != -1)
            {
                this.mPosButton.Visibility = ViewStates.Visible;
            }
            else
            {
                this.mPosButton.Visibility = ViewStates.Gone;
            }
            if (this.mNegativeButtonText != null || this.mNegativeButtonTextResId != -1)
            {
                this.mNegButton.Visibility = ViewStates.Visible;
            }
            else
            {
                this.mNegButton.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Automation labels are ContentDescriptionId plus a fixed suffix, e.g. "Date" gives
        /// "Date.ok", "Date.cancel", "Date.next" and "Date.previous"; ContentDescriptionId only
        /// takes effect if set before OnCreateDialog runs.
        /// </summary>
        private void SetContentDescriptionId()
        {
            this.mPosButton.ContentDescription = $"{this.ContentDescriptionId}.{"ok"}";
            this.mNegButton.ContentDescription = $"{this.ContentDescriptionId}.{"cancel"}";
            this.mNextButton.ContentDescription = $"{this.ContentDescriptionId}.{"next"}";
            this.mPrevButton.ContentDescription = $"{this.ContentDescriptionId}.{"previous"}";
        }

        /// <summary>
        /// Callback shape carrying the same position, section, row and value as the result bundle,
        /// with the value as a long.
        /// </summary>
        public interface IDateTimeInputDialogListener
        {
            void DateTimeInputDialogPositiveClick(int position, int section, int row, long value);
            void DateTimeInputDialogNegativeClick(int position, int section, int row, long value);
        }
    }

}
