/*
 * Shows a numeric-entry dialog with optional min and max bounds, a rounding precision and a unit
 * symbol placed before or after the field. NewInstance clamps the precision and stores decimals as
 * invariant-culture strings in Arguments. OnCreate restores them from saved state or Arguments,
 * and OnSaveInstanceState writes them back the same way. While resumed, each text change is parsed
 * into Value and ValidateValue sets HasError, whose setter refreshes the error label. OK posts a
 * rounded value to the parent fragment manager under "result" only when there is no error, and
 * Cancel posts the current Value unchecked.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using System;
using System.Globalization;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
	public class NumericV2InputDialog : BaseInputDialogFragment
	{
		#region Member variables
		/// <summary>
		/// Bundle keys shared by Arguments and saved state; decimals go in as invariant-culture
		/// strings because a Bundle has no decimal type.
		/// </summary>
		protected static readonly string PARAMS_MIN = "Min";

		protected static readonly string PARAMS_MAX = "Max";

		protected static readonly string PARAMS_PRECISION = "UnitPrecision";

		protected static readonly string PARAMS_UNIT_PREFIX = "UnitPrefix";

		protected static readonly string PARAMS_UNIT_SYMBOL = "UnitSymbol";

        protected static readonly string PARAMS_OLD_VALUE = "OldValue";

        protected static readonly string PARAMS_VALUE = "Value";

		//--

		string mUnitSymbol = string.Empty;
        #endregion

        #region UI components
        TextView mTitleTextView;

		ImageView mTitleImage;

		Button mOkButton;

		Button mCancelButton;

		EditText mEditText;

		TextView mTextPreUnit;

		TextView mTextPostUnit;

		TextView mTextError;
        #endregion

        #region Public properties
        public string ContentDescriptionId { get; set; }

		/// <summary>
		/// Null until a value is restored or a parse succeeds; a failed parse leaves the last
		/// parsed number in place.
		/// </summary>
		public decimal? Value { get; private set; }
        #endregion

        #region Private properties
        /// <summary>
        /// A missing bound stays null, and ValidateValue treats a null bound as an error.
        /// </summary>
        decimal? mMin;

		decimal? mMax;

		int mPrecision;

		bool mUnitPrefix;

		bool mHasError;

		/// <summary>
		/// The setter refreshes the label only when the flag actually changes, so OnResume calls
		/// UpdateUiError itself to show the starting state.
		/// </summary>
		public bool HasError
		{
			get { return mHasError; }
			set
			{
                if (mHasError != value)
				{
					mHasError = value;
					UpdateUiError();
				}
			}
		}
        #endregion

        protected void UpdateUiTitleText()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					mTitleTextView.Text = GetTitle(Activity);
				}
			});
		}

		private void UpdateUiValue()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					// Uses the current culture and the decimal's own scale; a null Value gives
					// empty text.
					mEditText.Text = Value.ToString();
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

		/// <summary>
		/// Both labels get the symbol; UpdateUiUnitVisibility decides which one is shown.
		/// </summary>
		private void UpdateUiUnit()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					mTextPreUnit.Text = mUnitSymbol;
					mTextPostUnit.Text = mUnitSymbol;
				}
			});
		}

		private void UpdateUiUnitVisibility()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					if (mUnitPrefix)
					{
						mTextPreUnit.Visibility = ViewStates.Visible;
						mTextPostUnit.Visibility = ViewStates.Gone;
					}
					else
					{
						mTextPreUnit.Visibility = ViewStates.Gone;
						mTextPostUnit.Visibility = ViewStates.Visible;
					}
				}
			});
		}

		private void UpdateUiError()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					mTextError.Visibility = mHasError ? ViewStates.Visible : ViewStates.Gone;
				}
			});
		}

		#region Static methods
        public static NumericV2InputDialog NewInstance(decimal? oldValue, decimal? min, decimal? max, int precision, bool unitPrefix, string unitSymbol, int position, int section, int row, string titleText, string positiveButtonText, string negativeButtonText)
        {
            var dialog = new NumericV2InputDialog();

            // Negative precision becomes 0. The starting value is the rounded old value, for
            // example 2.345 at precision 2 gives 2.35, or min when there is no old value.
            precision = precision < 0 ? 0 : precision;

            //Value và Min, Max đã được round theo config trước...

            decimal? value = oldValue != null ? Round(oldValue.Value, precision) : min; //Mặc định đưa min vào value

            Bundle args = new Bundle();
            args = AppendDialogArgument(args, titleText, positiveButtonText, negativeButtonText, null);
            args = AppendInputArgument(args, position, section, row);

            // With neither an old value nor a min, no value key is written and Value stays null
            // after OnCreate.
            if (value != null)
            {
                args.PutString(PARAMS_VALUE, value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            if (min != null)
            {
                args.PutString(PARAMS_MIN, min.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            if (max != null)
            {
                args.PutString(PARAMS_MAX, max.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            args.PutInt(PARAMS_PRECISION, precision);
            args.PutBoolean(PARAMS_UNIT_PREFIX, unitPrefix);
            args.PutString(PARAMS_UNIT_SYMBOL, unitSymbol);

            dialog.Arguments = args;

            return dialog;
        }

        #endregion

        #region Override fragment methods
        public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			if (savedInstanceState != null)
			{
                // Each optional key is read only if present, so a bound absent at creation stays
                // null after recreation too.
                if (savedInstanceState.ContainsKey(PARAMS_VALUE))
                {
                    Value = decimal.Parse(savedInstanceState.GetString(PARAMS_VALUE), System.Globalization.CultureInfo.InvariantCulture);
                }

                if (savedInstanceState.ContainsKey(PARAMS_MIN))
				{
					mMin = decimal.Parse(savedInstanceState.GetString(PARAMS_MIN), System.Globalization.CultureInfo.InvariantCulture);
				}

				if (savedInstanceState.ContainsKey(PARAMS_MAX))
				{
					mMax = decimal.Parse(savedInstanceState.GetString(PARAMS_MAX), System.Globalization.CultureInfo.InvariantCulture);
				}

				mPrecision = savedInstanceState.GetInt(PARAMS_PRECISION);
				mUnitPrefix = savedInstanceState.GetBoolean(PARAMS_UNIT_PREFIX);
				mUnitSymbol = savedInstanceState.GetString(PARAMS_UNIT_SYMBOL);
			}
			else
			{
                if (Arguments.ContainsKey(PARAMS_VALUE))
                {
                    Value = decimal.Parse(Arguments.GetString(PARAMS_VALUE), System.Globalization.CultureInfo.InvariantCulture);
                }

                if (Arguments.ContainsKey(PARAMS_MIN))
				{
					mMin = decimal.Parse(Arguments.GetString(PARAMS_MIN), System.Globalization.CultureInfo.InvariantCulture);
				}

				if (Arguments.ContainsKey(PARAMS_MAX))
				{
					mMax = decimal.Parse(Arguments.GetString(PARAMS_MAX), System.Globalization.CultureInfo.InvariantCulture);
				}

				mPrecision = Arguments.GetInt(PARAMS_PRECISION);
				mUnitPrefix = Arguments.GetBoolean(PARAMS_UNIT_PREFIX);
				mUnitSymbol = Arguments.GetString(PARAMS_UNIT_SYMBOL);
			}
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			if (Value != null)
			{
				outState.PutString(PARAMS_VALUE, Value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}

			if (mMin != null)
			{
				outState.PutString(PARAMS_MIN, mMin.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}

			if (mMax != null)
			{
				outState.PutString(PARAMS_MAX, mMax.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}

			outState.PutInt(PARAMS_PRECISION, mPrecision);
			outState.PutBoolean(PARAMS_UNIT_PREFIX, mUnitPrefix);
			outState.PutString(PARAMS_UNIT_SYMBOL, mUnitSymbol);
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			AndroidX.AppCompat.App.AlertDialog.Builder builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
			View view = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.inputdialog_numericv2, null, false);

			mTitleImage = view.FindViewById<ImageView>(Resource.Id.InputDialog_NumericV2_Icon);
			mTitleTextView = view.FindViewById<TextView>(Resource.Id.InputDialog_NumericV2_Title);
			mEditText = view.FindViewById<EditText>(Resource.Id.InputDialog_NumericV2_EditText);
			mTextPreUnit = view.FindViewById<TextView>(Resource.Id.InputDialog_NumericV2_PreUnit);
			mTextPostUnit = view.FindViewById<TextView>(Resource.Id.InputDialog_NumericV2_PostUnit);
			mTextError = view.FindViewById<TextView>(Resource.Id.InputDialog_NumericV2_Error);
			mTextError.Text = Core.Resources.Strings.Strings.NumericInput_InvalidInput;

			mOkButton = view.FindViewById<Button>(Resource.Id.InputDialog_NumericV2_Button1);
			mCancelButton = view.FindViewById<Button>(Resource.Id.InputDialog_NumericV2_Button2);

			if (mPositiveButtonText != null || mPositiveButtonTextResId != -1)
			{
				mOkButton.Text = GetPositiveText(Activity);
				mOkButton.Visibility = ViewStates.Visible;
			}
			else
			{
				mOkButton.Visibility = ViewStates.Gone;
			}

			if (mNegativeButtonText != null || mNegativeButtonTextResId != -1)
			{
				mCancelButton.Text = GetNegativeText(Activity);
				mCancelButton.Visibility = ViewStates.Visible;
			}
			else
			{
				mCancelButton.Visibility = ViewStates.Gone;
			}

			builder.SetView(view);

			var result = builder.Create();
			// Asks for the soft keyboard to be shown when the dialog opens.
			result.Window.SetSoftInputMode(SoftInput.StateVisible);
			SetContentDescriptionId();
			return result;
		}

		public override void OnResume()
		{
			base.OnResume();
			UpdateUiTitleText();
			UpdateUiTitleImageResource();
			// The text is filled in before TextChanged is attached below, so this write is not
			// parsed back through HandleOnTextChanged.
			UpdateUiValue();
			UpdateUiUnit();
			UpdateUiUnitVisibility();
			UpdateUiError();
			// Validates the restored or starting value right away, so an out-of-range value shows
			// the error before any typing.
			ValidateValue();

			mOkButton.Click += OkButton_Click;
			mCancelButton.Click += CancelButton_Click;
			mEditText.TextChanged += HandleOnTextChanged;
			mEditText.RequestFocus();
			// Selecting all lets the first keystroke replace the shown value.
			mEditText.SelectAll();
		}

		public override void OnPause()
		{
			base.OnPause();

			mOkButton.Click -= OkButton_Click;
			mCancelButton.Click -= CancelButton_Click;
			mEditText.TextChanged -= HandleOnTextChanged;
		}
        #endregion

        #region Private methods
        public interface INumericV2InputDialogListener
        {
            //Positive Action
            void NumericV2InputDialogPositiveClick(int position, int section, int row, decimal value);

            //Negative Action
            void NumericV2InputDialogNegativeClick(int position, int section, int row, decimal value);
        }

        /// <summary>
        /// Parses with the current culture, unlike the invariant strings in bundles; empty or
        /// non-numeric text only sets the error and does not clear Value.
        /// </summary>
        private void HandleOnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			if (decimal.TryParse(e.Text.ToString(), out decimal value))
			{
				Value = value;
				ValidateValue();
			}
			else
			{
				HasError = true;
			}
		}

		/// <summary>
		/// Bounds are inclusive: with min 0 and max 100, 0, 50 and 100 pass and 150 fails. Without
		/// both bounds every value is an error, so OK does nothing.
		/// </summary>
		private void ValidateValue()
		{
			if (Value == null || mMin == null || mMax == null)
			{
				HasError = true;
			}
			else if (Value < mMin || Value > mMax)
			{
				HasError = true;
			}
			else
			{
				HasError = false;
			}
		}

		/// <summary>
		/// Midpoints round away from zero: 2.5 at precision 0 gives 3 and -2.5 gives -3.
		/// </summary>
		private static decimal Round(decimal value, int precision)
		{
			return decimal.Round(value, precision, MidpointRounding.AwayFromZero);
		}
		#endregion

		#region Events
		private void OkButton_Click(object sender, EventArgs e)
		{
			// With HasError false, ValidateValue has seen a non-null Value, so reading Value.Value
			// here cannot hit null.
			if (!HasError)
			{
				// Rounds only at confirmation, for example 12.345 at precision 2 is sent as 12.35,
				// and Value keeps the rounded number.
				Value = Round(Value.Value, mPrecision);

				var result = new Bundle();
				result.PutString("action", "NumericV2InputDialogPositiveClick");

				result.PutInt("position", mPosition);
				result.PutInt("section", mSection);
				result.PutInt("row", mRow);

				result.PutString("value", Value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));

				ParentFragmentManager.SetFragmentResult("result", result);
				Dismiss();
			}
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			// Cancel ignores HasError and always posts and dismisses.
			var result = new Bundle();
			result.PutString("action", "NumericV2InputDialogNegativeClick");

			result.PutInt("position", mPosition);
			result.PutInt("section", mSection);
			result.PutInt("row", mRow);

			// Cancel sends the current Value, which may be a value typed but never accepted, and
			// null when there is none.
			result.PutString("value", Value?.ToString(System.Globalization.CultureInfo.InvariantCulture));

			ParentFragmentManager.SetFragmentResult("result", result);
			Dismiss();
		}
		#endregion

		#region InputDialog content description
		/// <summary>
		/// Yields "&lt;id&gt;.input", "&lt;id&gt;.ok" and "&lt;id&gt;.cancel" for the three
		/// controls.
		/// </summary>
		private void SetContentDescriptionId()
		{
			mEditText.ContentDescription = $"{ContentDescriptionId}.{"input"}";
			mOkButton.ContentDescription = $"{ContentDescriptionId}.{"ok"}";
			mCancelButton.ContentDescription = $"{ContentDescriptionId}.{"cancel"}";
		}
        #endregion
    }
}
