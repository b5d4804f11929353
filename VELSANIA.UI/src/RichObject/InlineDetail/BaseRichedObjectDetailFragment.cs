/*
 * Lets a detail screen edit one key value. EditKeyValueRow claims a listener id, and ShowSetpoint
 * opens the picker dialog that matches the row's value type, or shows an error toast when it
 * cannot. The listener methods are the entry points for a picked or cancelled value, and
 * OnFragmentResult reaches them from a "result" bundle by its action name. Positive handlers build
 * a stored string and a display string and send both through HandleUpdateKeyValue to the subclass.
 * While resumed, the fragment reports online or offline changes of the core state machine.
 */
using Android.OS;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Common;
using Common.Helper;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Controller.SimpleObject;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.States;
using VELSANIA.UI.Main;
using VELSANIA.UI.RichObject.Detail;
using VELSANIA.UI.RichObject.InlineDetail.Inputs;
using VELSANIA.UI.RichObject.KeyInfoSelector;
using Java.Lang;
using System;
using System.Globalization;
using AndroidX.Fragment.App;
using VELSANIA.UI.Common;

namespace VELSANIA.UI.RichObject.InlineDetail
{
    /// <summary>
    /// Base class for the Riched Object detail
    /// </summary>
    public abstract class BaseRichedObjectDetailFragment : BaseFragment,
                                                  NumericV2InputDialog.INumericV2InputDialogListener,
                                                  DateInputDialogFragment.IDateInputDialogListener,
                                                  DateTimeInputDialogFragment.IDateTimeInputDialogListener,
                                                  SimpleObjectInputDialogFragment.IObjectInputDialogListener,
                                                  EnumInputDialogFragment.IEnumInputDialogListener,
                                                  IFragmentResultListener
    {
        #region Class-Level Fields (Abstract for suitable grid)

        /// <summary>
        /// Only passed to KeyValueSetPointHelper when a row is edited.
        /// </summary>
        protected abstract bool AllowOfflineEditing { get; }

        protected abstract bool ShowIsRequiredIndicator { get; }

        /// <summary>
        /// OriginId and LocationId are read when an object row is edited and passed unchanged to
        /// the object picker dialog.
        /// </summary>
        public abstract string OriginId { get; set; }

        public abstract string LocationId { get; set; }

        public abstract string ObjectId { get; set; }
        #endregion

        #region Class-Level Fields

        /// <summary>
        /// Listener id that FragmentsEventManager gave this fragment. It is kept through the saved
        /// state, and OnCreate registers it again when it is above zero; with the default of 0
        /// nothing is registered.
        /// </summary>
        protected int RequestId { get; set; }

        /// <summary>
        /// Saved and restored with RequestId; the saved state takes precedence over Arguments.
        /// </summary>
        public string ParentId { get; set; }
        #endregion

        #region Lifecyle

        /// <summary>
        /// Stores both ids so that OnCreate can restore them when the fragment is recreated.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString("ParentId", ParentId);
            outState.PutInt("RequestId", RequestId);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Arguments are read only on first creation, so an id replaced by EditKeyValueRow is
            // not reset to the one the fragment was created with.
            if (savedInstanceState != null)
            {
                if (savedInstanceState.ContainsKey("RequestId"))
                {
                    RequestId = savedInstanceState.GetInt("RequestId");
                }
                if (savedInstanceState.ContainsKey("ParentId"))
                {
                    ParentId = savedInstanceState.GetString("ParentId");
                }
            }
            else if (Arguments != null)
            {
                if (Arguments.ContainsKey("RequestId"))
                {
                    RequestId = Arguments.GetInt("RequestId");
                }
                if (Arguments.ContainsKey("ParentId"))
                {
                    ParentId = Arguments.GetString("ParentId");
                }
            }
            // Registering under the kept id lets results addressed to that id reach the recreated
            // instance.
            if (RequestId > 0)
            {
                FragmentsEventManager.Instance.RegisterTargetListener(
                                                RequestId, this);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Gives back the listener id taken in OnCreate or EditKeyValueRow.
            FragmentsEventManager.Instance.UnregisterTarget(RequestId);
        }

        public override void OnPause()
        {
            base.OnPause();
            // Pairs with OnResume: the handler is attached only while the fragment is resumed, so
            // no new state change reaches a paused fragment, and repeated resumes do not stack
            // handlers.
            CoreManager.Instance.Machine.StateChanged -= HandleStateChanged;
        }

        public override void OnResume()
        {
            base.OnResume();
            CoreManager.Instance.Machine.StateChanged +=
                HandleStateChanged;
        }

        #endregion

        #region Misc Helpers

        /// <summary>
        /// Entry point for editing a row: looks up the row's key info and key value, maps the key
        /// info's value type to a ValueDataType, and hands everything to ShowSetpoint.
        /// </summary>
        protected virtual void EditKeyValueRow(int position, int sectionIndex, int rowIndex)
        {
            IKeyInfo keyinfo = GetRowKeyInfo(sectionIndex, rowIndex);
            IObjKeyValue keyvalue = GetRowKeyValue(sectionIndex, rowIndex);
            // Each edit takes a fresh listener id and overwrites RequestId, so the id it held is
            // given back first.
            FragmentsEventManager.Instance.UnregisterTarget(RequestId);
            RequestId =
            FragmentsEventManager.Instance.RegisterTargetListener(this);

            // A new helper is made for each edit. Only its ErrData is used, as the error reported
            // for a value type that has no picker.
            KeyValueSetPointHelper setPointHelper =
            new KeyValueSetPointHelper(AllowOfflineEditing);
            ValueDataType valueType =
            KeyValueDataHelper.GetKeyValueDataType(keyinfo.ValueType);

            ShowSetpoint(position, sectionIndex, rowIndex, valueType, keyinfo, keyvalue,
                        setPointHelper.ErrData);
        }

        private void ShowSetpoint(int position, int sectionIndex, int rowIndex,
                                  ValueDataType valueType, IKeyInfo keyinfo, IObjKeyValue keyvalue,
                                  ErrorData errData)
        {
            bool isActionTaken = false;
            // When the server settings are read-only, or the helper marks this key or value
            // read-only, nothing happens, not even a toast.
            if (!CoreManager.Instance.ServerSettings.ReadOnly &&
                !KeyValueDataHelper.IsReadOnly(keyinfo, keyvalue))
            {
                switch (valueType)
                {
                    case ValueDataType.Numeric:
                        // A value or bound that fails to parse returns ErrorData, shows no dialog
                        // and leaves the action not taken, so the error toast below shows.
                        errData = ShowNumericV2Input(position, sectionIndex, rowIndex, keyinfo, keyvalue);
                        isActionTaken = errData == null;
                        break;
                    case ValueDataType.Date:
                        errData = ShowDateInput(position, sectionIndex, rowIndex, keyinfo, keyvalue);
                        isActionTaken = errData == null;
                        break;
                    case ValueDataType.DateTime:
                        errData = ShowDatetimeInput(position, sectionIndex, rowIndex, keyinfo, keyvalue);
                        isActionTaken = errData == null;
                        break;
                    case ValueDataType.Enum:
                        // ShowEnumListInput always returns null, so an enum row always counts as
                        // handled.
                        ShowEnumListInput(position, sectionIndex, rowIndex, keyinfo, keyvalue);
                        isActionTaken = true;
                        break;
                    case ValueDataType.RichedObject:
                        // GetSimpleObjectController receives the row's TypeDescriptor; a null
                        // controller means no dialog, and the error toast below.
                        errData = ShowObjectInput(position, sectionIndex, rowIndex, OriginId, LocationId,
                                        keyinfo, keyvalue, GetSimpleObjectController(keyvalue.TypeDescriptor));
                        isActionTaken = errData == null;
                        break;
                    case ValueDataType.String:
                        isActionTaken = true;
                        break;
                    default:
                        isActionTaken = false;
                        break;
                }

                // Reached for an unknown value type, with the helper's ErrData, or for a dialog
                // that could not be opened, with the ErrData it returned.
                if (!isActionTaken)
                {
                    CommonErrorHelper errorHelper = new CommonErrorHelper();
                    string errTitle = errorHelper.GetErrorTitle(errData);
                    // The toast shows only the message, built from errData with the parsing-error
                    // string passed to the helper, on the fragment's Context.
                    string msg = errorHelper.GetErrorMessage(errData,
                    Strings.RichedObjectDetail_ParsingError);
                    Toast.MakeText(Context, msg, ToastLength.Short).Show();
                }
            }
        }

        /// <summary>
        /// Every picked value is routed here. The order is the BeforeUpdateKeyValue hook, then the
        /// abstract UpdateKeyValue, then AfterUpdateKeyValue, so a subclass can act just before and
        /// just after its own update.
        /// </summary>
        protected void HandleUpdateKeyValue(int sectionIndex, int rowIndex,
                                            string newValue, string newDisplayValue)
        {
            BeforeUpdateKeyValue(sectionIndex, rowIndex, newValue, newDisplayValue);
            UpdateKeyValue(sectionIndex, rowIndex, newValue, newDisplayValue);
            AfterUpdateKeyValue(sectionIndex, rowIndex, newValue, newDisplayValue);
        }

        protected abstract void GetActualPosition(int position, out int section, out int row);

        protected abstract ValueDataType GetRowDataType(int section, int row);

        protected abstract IKeyInfo GetRowKeyInfo(int section, int row);

        /// <summary>
        /// The editing path reads members of the result without a null check, so this must return a
        /// value for any row that can be edited; only NumericV2InputDialogPositiveClick tolerates
        /// null.
        /// </summary>
        protected abstract IObjKeyValue GetRowKeyValue(int section, int row);

        protected abstract void UpdateKeyValue(int sectionIndex, int rowIndex,
                                               string newValue, string newDisplayValue);

        /// <summary>
        /// Receives the row's TypeDescriptor. Returning null makes ShowObjectInput return an error
        /// instead of opening a dialog.
        /// </summary>
        protected abstract ISimpleObjectController GetSimpleObjectController(string typeDescriptor);

        #endregion

        #region Specific KeyValue Helpers

        /// <summary>
        /// Parses the value and both bounds with the invariant culture and NumberStyles.Any, clamps
        /// the value into the bounds, and opens the numeric dialog. It returns ErrorData and opens
        /// nothing when a bound, or a non-empty value, fails to parse.
        /// </summary>
        protected ErrorData ShowNumericV2Input(
                    int position, int sectionIndex, int rowIndex,
                    IKeyInfo keyinfo, IObjKeyValue keyvalue)
        {
            decimal curr = new decimal();
            bool parsedMin =
            decimal.TryParse(keyvalue.Min, NumberStyles.Any,
                             CultureInfo.InvariantCulture, out decimal min);
            bool parsedMax =
            decimal.TryParse(keyvalue.Max, NumberStyles.Any,
                             CultureInfo.InvariantCulture, out decimal max);
            bool parsedValue =
            decimal.TryParse(keyvalue.Value, NumberStyles.Any,
                             CultureInfo.InvariantCulture, out curr);

            // This fallback runs only for a non-empty value when neither bound parsed as decimal.
            // A min that parses as double, such as "1e30", which is beyond the decimal range,
            // becomes decimal.MinValue, and such a max becomes decimal.MaxValue; if only one
            // decimal bound failed, the check below returns the error.
            if (!string.IsNullOrEmpty(keyvalue.Value) && !parsedMin && !parsedMax)
            {
                double dmin = 0;
                parsedMin = double.TryParse(keyvalue.Min, NumberStyles.Any,
                                            CultureInfo.InvariantCulture, out dmin);
                if (parsedMin)
                {
                    min = decimal.MinValue;
                }
                double dmax = 0;
                parsedMax = double.TryParse(keyvalue.Max, NumberStyles.Any,
                                            CultureInfo.InvariantCulture, out dmax);
                if (parsedMax)
                {
                    max = decimal.MaxValue;
                }
            }

            // An empty value passes this check. TryParse then leaves curr at 0, and the clamp
            // below moves it into range.
            if (!parsedMin || !parsedMax || (!parsedValue && !string.IsNullOrEmpty(keyvalue.Value)))
            {
                return new ErrorData(20481);
            }
            // Example: with Min "5", Max "10" and an empty value, curr starts at 0 and becomes 5;
            // a value of "12" becomes 10.
            if (curr < min)
            {
                curr = min;
            }
            else if (curr > max)
            {
                curr = max;
            }

            // IsUnitPrefix turns the row's unit alignment into the flag the dialog takes for where
            // the unit symbol goes.
            bool unitPrefix = KeyValueDataHelper.IsUnitPrefix(keyvalue.UnitAlignment);
            string unitSymbol = keyvalue.UnitSymbol;
            var dlg = NumericV2InputDialog.NewInstance(
            curr, min, max, keyvalue.Precision,
            unitPrefix,
            unitSymbol, position, sectionIndex, rowIndex, keyinfo.DisplayName,
            Strings.App_Dialog_Ok,
            Strings.App_Dialog_Cancel
            );
            // The cast requires the fragment's Context to be a FragmentActivity. The dialog goes
            // on that activity's manager under the tag "NumericV2".
            dlg.Show(((FragmentActivity)Context).SupportFragmentManager, "NumericV2");
            // Registers this fragment for the "result" key on its parent manager, with itself as
            // lifecycle owner. AndroidX keeps one listener per key, so each later Show call
            // replaces this registration.
            ParentFragmentManager.SetFragmentResultListener("result", this, this);

            return null;
        }

        /// <summary>
        /// Follows the numeric flow of parse, check, clamp and show, using the helper's web-access
        /// date format, but works on whole days. Subclasses may pass startCountDay, which goes to
        /// the dialog unchanged; ShowSetpoint passes none.
        /// </summary>
        protected ErrorData ShowDateInput(
                    int position, int sectionIndex, int rowIndex,
                    IKeyInfo keyinfo, IObjKeyValue keyvalue,
                    long? startCountDay = null)
        {
            DateTimeOffset min = DateTimeOffset.Now;
            bool parsedMin =
            DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Min, out min);
            DateTimeOffset max = DateTimeOffset.Now;
            bool parsedMax =
            DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Max, out max);
            DateTimeOffset curr = new DateTimeOffset();
            var parsedValue =
            DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Value, out curr);
            if (!parsedMin || !parsedMax || (!parsedValue && !string.IsNullOrEmpty(keyvalue.Value)))
            {
                return new ErrorData(20481);
            }
            // This is to ensure all DatePicker params supplied with values
            // of the required types in order to avoid any duplicated - but
            // unnecessary - check for whether the value is null (assigned)
            curr = DateTimeHelper.ExtractDateOnly(curr);
            min = DateTimeHelper.ExtractDateOnly(min);
            max = DateTimeHelper.ExtractDateOnly(max);
            // Because the time of day is dropped first, a value later in the same day as max
            // equals max after trimming and is not moved. The dialog receives that day as ticks.
            if (curr < min)
            {
                curr = min;
            }
            else if (curr > max)
            {
                curr = max;
            }
            var dlg = DateInputDialogFragment.NewInstance(curr.Ticks,
            position, sectionIndex, rowIndex, startCountDay,
            keyinfo.DisplayName, Strings.App_Dialog_Ok, Strings.App_Dialog_Cancel
            );
            dlg.Show(((FragmentActivity)Context).SupportFragmentManager, "Date");
            ParentFragmentManager.SetFragmentResultListener("result", this, this);

            return null;
        }

        /// <summary>
        /// Like ShowDateInput, but the time of day is kept, so the clamp compares full timestamps.
        /// </summary>
        protected ErrorData ShowDatetimeInput(
                    int position, int sectionIndex, int rowIndex,
                    IKeyInfo keyinfo, IObjKeyValue keyvalue,
                    long? startCountDay = null)
        {
            DateTimeOffset min = DateTimeOffset.Now;
            bool parsedMin =
            DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Min, out min);
            DateTimeOffset max = DateTimeOffset.Now;
            bool parsedMax =
            DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Max, out max);
            DateTimeOffset curr = new DateTimeOffset();
            var parsedValue =
            DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Value, out curr);
            if (!parsedMin || !parsedMax || (!parsedValue && !string.IsNullOrEmpty(keyvalue.Value)))
            {
                return new ErrorData(20481);
            }
            // DateTimeOffset comparison uses the instant, so bounds and value with different
            // offsets still compare correctly.
            if (curr < min)
            {
                curr = min;
            }
            else if (curr > max)
            {
                curr = max;
            }
            // curr.Ticks counts the clock time in curr's own offset, not UTC, and the positive
            // handler rebuilds a DateTime from it.
            var dlg = DateTimeInputDialogFragment.NewInstance(curr.Ticks,
            position, sectionIndex, rowIndex, startCountDay,
            keyinfo.DisplayName, Strings.App_Dialog_Ok, Strings.App_Dialog_Cancel
            );
            dlg.Show(((FragmentActivity)Context).SupportFragmentManager, "DateTime");
            ParentFragmentManager.SetFragmentResultListener("result", this, this);

            return null;
        }

        /// <summary>
        /// Opens the enum picker with the row's type descriptor and its current raw value. Nothing
        /// here can fail, so it always returns null.
        /// </summary>
        protected ErrorData ShowEnumListInput(
                    int position, int sectionIndex, int rowIndex,
                    IKeyInfo keyinfo, IObjKeyValue keyvalue)
        {
            var dlg = EnumInputDialogFragment.NewInstance(position,
            sectionIndex, rowIndex, keyvalue.TypeDescriptor, keyvalue.Value,
            keyinfo.DisplayName,
            Strings.App_Dialog_Ok,
            Strings.App_Dialog_Cancel
            );
            dlg.Show(((FragmentActivity)Context).SupportFragmentManager, "Enum");
            ParentFragmentManager.SetFragmentResultListener("result", this, this);

            return null;
        }

        /// <summary>
        /// Needs a controller to open the object picker. Without one it returns ErrorData(20480)
        /// and shows nothing.
        /// </summary>
        protected ErrorData ShowObjectInput(int position, int sectionIndex, int rowIndex,
                                            string originId, string locationId,
                                            IKeyInfo keyinfo, IObjKeyValue keyvalue,
                                            ISimpleObjectController simpleObjController = null)
        {
            if (simpleObjController != null)
            {
                var dlg = SimpleObjectInputDialogFragment.NewInstance(position,
                    sectionIndex, rowIndex, originId, locationId, keyvalue.Value,
                    simpleObjController, keyinfo.DisplayName,
                    Strings.App_Dialog_Ok,
                    Strings.App_Dialog_Cancel
                    );
                dlg.Show(((FragmentActivity)Context).SupportFragmentManager, "Object");
                ParentFragmentManager.SetFragmentResultListener("result", this, this);

                return null;
            }

            return new ErrorData(20480);
        }

        #endregion

        #region Interface Impl For Getting Input From Dialog

        /// <summary>
        /// Does nothing when the row yields no key value. The decimal is stored in invariant form,
        /// so 12.5 becomes "12.5" in any locale, and the display text is built from the row's
        /// precision, unit symbol and unit alignment.
        /// </summary>
        public void NumericV2InputDialogPositiveClick(int position, int section, int row, decimal value)
        {
            IObjKeyValue keyvalue = GetRowKeyValue(section, row);
            if (keyvalue != null)
            {
                var newValue = value.ToString(CultureInfo.InvariantCulture);
                var newDisplayValue = KeyValueDataHelper.GetDisplayValue(ValueDataType.Numeric,
                    newValue, string.Empty, keyvalue.Precision, keyvalue.UnitSymbol, keyvalue.UnitAlignment);

                HandleUpdateKeyValue(section, row, newValue, newDisplayValue);
            }
        }

        public void NumericV2InputDialogNegativeClick(int position, int section, int row, decimal value)
        {
            // No need to do anything, but to leaving the Setpoint unchanged
        }

        /// <summary>
        /// value is the DateTime tick count the picker returned. The stored form uses the
        /// web-access format, and the display form uses the date string.
        /// </summary>
        public void DateInputDialogPositiveClick(int position, int section, int row, long value)
        {
            string newValue = DateTimeHelper.ParseToWebAccessFormat(new DateTime(value));
            string newDisplayValue = DateTimeHelper.ParseToDateString(new DateTime(value), true);

            HandleUpdateKeyValue(section, row, newValue, newDisplayValue);
        }

        public void DateInputDialogNegativeClick(int position, int section, int row, long value)
        {
            // No need to do anything, but to leaving the Setpoint unchanged
        }

        /// <summary>
        /// Same as the date handler, except the display form comes from the date-and-time string.
        /// </summary>
        public void DateTimeInputDialogPositiveClick(int position, int section, int row, long value)
        {
            string newValue = DateTimeHelper.ParseToWebAccessFormat(new DateTime(value));
            string newDisplayValue = DateTimeHelper.ParseToDateTimeString(new DateTime(value), true);

            HandleUpdateKeyValue(section, row, newValue, newDisplayValue);
        }

        public void DateTimeInputDialogNegativeClick(int position, int section, int row, long value)
        {
            // No need to do anything, but to leaving the Setpoint unchanged
        }

        /// <summary>
        /// Object and enum pickers return both the raw value and its display text, so both are
        /// stored as given, without conversion.
        /// </summary>
        public void ObjectInputDialogPositiveClick(int position, int section, int row,
                                                   string value, string displayValue)
        {
            HandleUpdateKeyValue(section, row, value, displayValue);
        }

        public void ObjectInputDialogNegativeClick(int position, int section, int row,
                                                   string value, string displayValue)
        {
            // No need to do anything, but to leaving the Setpoint unchanged
        }

        public void EnumInputDialogPositiveClick(int position, int section, int row,
                                                 string value, string displayValue)
        {
            HandleUpdateKeyValue(section, row, value, displayValue);
        }

        public void EnumInputDialogNegativeClick(int position, int section, int row,
                                                 string value, string displayValue)
        {
            // No need to do anything, but to leaving the Setpoint unchanged
        }

        #endregion

        #region Interface Impl For IFragmentResultListener

        public void OnFragmentResult(string requestKey, Bundle result)
        {
            // Permission-dialog results go to BaseFragment, which this method hides.
            base.OnFragmentResult(requestKey, result);
            // A bundle with no "action", or with an action matching none of the names below,
            // leaves the row unchanged.
            var action = result.GetString("action");

            if (action == null)
            {
                // No need to do anything, but to leaving the Setpoint unchanged
                return;
            }

            // GetInt returns 0 for a missing key, so a bundle without these keys addresses
            // position, section and row 0.
            var position = result.GetInt("position");
            var section = result.GetInt("section");
            var row = result.GetInt("row");

            if (action.Equals("NumericV2InputDialogPositiveClick"))
            {
                // The dialog sends the value in the invariant culture; a null "value" throws.
                var value = decimal.Parse(result.GetString("value"), CultureInfo.InvariantCulture);
                NumericV2InputDialogPositiveClick(position, section, row, value);
            }
            else if (action.Equals("NumericV2InputDialogNegativeClick"))
            {
                // Cancel sends no value when the dialog had none; the value is not used here.
                decimal.TryParse(result.GetString("value"), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal value);
                NumericV2InputDialogNegativeClick(position, section, row, value);
            }
            else if (action.Equals("DateInputDialogPositiveClick"))
            {
                // Date and date-time values arrive as tick counts in string form. long.Parse
                // throws on a missing or non-numeric value, and this applies to the cancel actions
                // as well.
                var value = long.Parse(result.GetString("value"));
                DateInputDialogPositiveClick(position, section, row, value);
            }
            else if (action.Equals("DateInputDialogNegativeClick"))
            {
                var value = long.Parse(result.GetString("value"));
                DateInputDialogNegativeClick(position, section, row, value);
            }
            else if (action.Equals("DateTimeInputDialogPositiveClick"))
            {
                var value = long.Parse(result.GetString("value"));
                DateTimeInputDialogPositiveClick(position, section, row, value);
            }
            else if (action.Equals("DateTimeInputDialogNegativeClick"))
            {
                var value = long.Parse(result.GetString("value"));
                DateTimeInputDialogNegativeClick(position, section, row, value);
            }
            else if (action.Equals("EnumInputDialogPositiveClick"))
            {
                // Enum and object results carry the raw value and the display text as strings,
                // which are passed on as they are, null included.
                var value = result.GetString("value");
                var displayValue = result.GetString("displayValue");
                EnumInputDialogPositiveClick(position, section, row, value, displayValue);
            }
            else if (action.Equals("EnumInputDialogNegativeClick"))
            {
                var value = result.GetString("value");
                var displayValue = result.GetString("displayValue");
                EnumInputDialogNegativeClick(position, section, row, value, displayValue);
            }
            else if (action.Equals("ObjectInputDialogPositiveClick"))
            {
                var value = result.GetString("value");
                var displayValue = result.GetString("displayValue");
                ObjectInputDialogPositiveClick(position, section, row, value, displayValue);
            }
            else if (action.Equals("ObjectInputDialogNegativeClick"))
            {
                var value = result.GetString("value");
                var displayValue = result.GetString("displayValue");
                ObjectInputDialogNegativeClick(position, section, row, value, displayValue);
            }
        }
        #endregion

        #region After Setpoint Change

        /// <summary>
        /// HandleStateChanged calls this on the UI thread, with true only when the core state is
        /// Online; every other state counts as offline.
        /// </summary>
        protected virtual void UpdateConnectionState(bool isOnline)
        {
            //No need to do something by default
        }

        protected virtual void BeforeUpdateKeyValue(int sectionIndex, int rowIndex,
                                                    string newValue, string newDisplayValue)
        {
            //No need to do something by default
        }

        protected virtual void AfterUpdateKeyValue(int sectionIndex, int rowIndex,
                                                   string newValue, string newDisplayValue)
        {
            //No need to do something by default
        }

        #endregion

        #region Core State Changed Handlers

        /// <summary>
        /// The update is posted through RunOnUiThread, so an override of UpdateConnectionState runs
        /// on the UI thread even when the event is raised elsewhere.
        /// </summary>
        private void HandleStateChanged(object sender, CoreStateChangedEventArgs e)
        {
            RunOnUiThread(() =>
            {
                UpdateConnectionState(
                e.CurrentState.Name == SystemCoreState.Online);
            }, "");
        }

        #endregion
    }
}
