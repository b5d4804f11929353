/*
 * Drives the rich-object detail screens and their input dialogs the way a user would: through the
 * example screen, a bare adapter, the key-info tree and a fragment that asks for a permission.
 * AndroidHost simulates taps, typing, row picks, Back and permission answers. TestApp.WaitFor
 * waits until the given text appears in the screen dump and returns that dump. In the dump, '#id'
 * marks a view id and quoted text marks a label; the assertions search for these. Each test opens
 * its own TestApp in a using block, so the activity and any dialogs are disposed between tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using VELSANIA.Core;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.RichObject.Detail;
using VELSANIA.UI.RichObject.InlineDetail;
using VELSANIA.UI.RichObject.InlineDetail.Inputs;
using VELSANIA.UI.RichObject.KeyInfoSelector;
using Android.App;
using VELSANIA.UI.Main;
using VELSANIA.UI.RichObject.Example;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>The rich-object detail library through its example screen, as a user edits it.</summary>
    public class RichObjectTests
    {
        /// <summary>
        /// Returns only once the "Target weight" label is on screen, so callers can pick rows by
        /// index straight away.
        /// </summary>
        private static TestApp OpenExample()
        {
            var app = new TestApp();
            // Editable as for a user with write access: a guest's login in an earlier test leaves the
            // server settings read-only.
            CoreManager.Instance.ServerSettings.Reset(nameof(ServerSetting.ReadOnly));
            ((BaseActivity)AndroidHost.CurrentActivity).SwitchContent(ExampleDetailFragment.NewInstance(), BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
            TestApp.WaitFor("\"Target weight\"");
            return app;
        }

        /// <summary>
        /// Each case gives the row to pick and the id to type into. That id is null for list
        /// dialogs, where value is a list index instead. Each case also gives the OK button, which
        /// is null when the dialog closes by itself, and the label expected in the row afterwards.
        /// For example, 3.456 comes back as "3.46 kg".
        /// </summary>
        [Theory]
        [InlineData(3, "InputDialog_NumericV2_EditText", "3.456", "InputDialog_NumericV2_Button1", "\"3.46 kg\"")]
        [InlineData(4, "InputDialog_Date_DatePickerCalendar", "2024-04-02", null, "\"04/02/2024\"")]
        [InlineData(6, null, "0", "EnumInputDialog_Button1", "\"Starter\"")]
        [InlineData(7, null, "1", "ObjectInputDialog_Button1", "\"House B\"")]
        public void EditableRowOpensItsDialogAndOkWritesTheValueBack(int row, string input, string value, string ok, string shown)
        {
            using (var app = OpenExample())
            {
                AndroidHost.PickRow(row, "richedobjectactivity_recyclerview");
                // Waits for the input field, or for the OK button when there is no field, so the
                // dialog is open before anything is typed.
                TestApp.WaitFor("#" + (input ?? ok));
                if (input != null)
                {
                    AndroidHost.TypeText(input, value);
                }
                else
                {
                    // List dialogs take a row index; the OK button's prefix tells whether to pick
                    // from the enum dialog's list or the object dialog's.
                    AndroidHost.PickRow(int.Parse(value), ok.StartsWith("Enum") ? "EnumInputDialog_InputPanel_RecyclerView" : "ObjectInputDialog_InputPanel_RecyclerView");
                }
                // The date case has no OK: picking the date alone closes the dialog and writes the
                // value.
                if (ok != null)
                {
                    AndroidHost.Tap(ok);
                }
                // The new label must be shown and no dialog may remain in the dump.
                Assert.DoesNotContain("Dialog", TestApp.WaitFor(shown));
            }
        }

        [Fact]
        public void DateTimeRowTakesTheDateThenTheTime()
        {
            using (var app = OpenExample())
            {
                // Row 5 is the date-time row. It opens on the date step with a Next button, and
                // picking a date moves the same dialog on to its time picker.
                AndroidHost.PickRow(5, "richedobjectactivity_recyclerview");
                TestApp.WaitFor("#InputDialog_Date_NextButton");
                AndroidHost.TypeText("InputDialog_Date_DatePickerCalendar", "2024-03-20");
                TestApp.WaitFor("#InputDialog_Time_TimePicker");
                AndroidHost.TypeText("InputDialog_Time_TimePicker", "17:45");
                // At the time step the OK button still has the date dialog's id; it writes the
                // date and the time into one label.
                AndroidHost.Tap("InputDialog_Date_Button1");
                TestApp.WaitFor("\"03/20/2024 17:45\"");
            }
        }

        [Fact]
        public void BooleanRowTextFollowsItsSwitch()
        {
            using (var app = OpenExample())
            {
                // Each tap flips the switch and the description follows; the first tap turns the
                // initial true value to "False".
                AndroidHost.Tap("list_edit_row_boolean_switch");
                TestApp.WaitFor("#list_edit_row_boolean_desc \"False\"");
                AndroidHost.Tap("list_edit_row_boolean_switch");
                TestApp.WaitFor("#list_edit_row_boolean_desc \"True\"");
            }
        }

        [Fact]
        public void ValueOutOfRangeIsRefusedAndReadOnlyRowsDoNotOpen()
        {
            using (var app = OpenExample())
            {
                // The ids registered after this one are the screen's, one for each edit.
                int first = FragmentsEventManager.Instance.RegisterTargetListener(null);
                // Row 3 is the numeric target weight; 70000 is out of its range, so OK must show
                // an error and keep the dialog open.
                AndroidHost.PickRow(3, "richedobjectactivity_recyclerview");
                AndroidHost.TypeText("InputDialog_NumericV2_EditText", "70000");
                AndroidHost.Tap("InputDialog_NumericV2_Button1");
                var screen = TestApp.WaitFor("#InputDialog_NumericV2_Error");
                // The OK button still being present shows the dialog did not close.
                Assert.Contains("#InputDialog_NumericV2_Button1", screen);
                AndroidHost.Tap("InputDialog_NumericV2_Button2");
                // Cancel (Button2) keeps the old value of 2.35 kg.
                Assert.Contains("\"2.35 kg\"", TestApp.WaitFor("\"Target weight\""));

                // Row 8 is read-only: picking it and pumping must not open any dialog.
                AndroidHost.PickRow(8, "richedobjectactivity_recyclerview");
                AndroidHost.Pump();
                Assert.DoesNotContain("\nDialog", app.Screen);

                // Opening and cancelling once more, then leaving with Back, must release every
                // listener id the screen took.
                AndroidHost.PickRow(3, "richedobjectactivity_recyclerview");
                AndroidHost.Tap("InputDialog_NumericV2_Button2");
                AndroidHost.Back();
                // The range starts at the probe's own id, registered with a null fragment, and
                // covers the four ids after it.
                Assert.All(Enumerable.Range(first, 5), id => Assert.Null(FragmentsEventManager.Instance.GetListenerFragment(id)));
            }
        }

        [Fact]
        public void DialogsWithoutAnOldValueOpenOnTodayEastOfUtcAndCancelCloses()
        {
            // TZ is saved, set to a zone ahead of UTC, and the cached zone data cleared so
            // DateTime.Today follows it; the finally block restores both even when an assertion
            // fails.
            var zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            try
            {
                using (var app = OpenExample())
                {
                    // The screen listens to the dialogs' results once it has opened one.
                    AndroidHost.PickRow(3, "richedobjectactivity_recyclerview");
                    AndroidHost.Tap("InputDialog_NumericV2_Button2");
                    var manager = ((FragmentActivity)app.Activity).SupportFragmentManager;
                    // The expected picker date is today's local date in the test zone, in the
                    // format of the picker's dump entry.
                    var today = DateTime.Today.ToString("yyyy-MM-dd");
                    // With no old value the picker must open on today's local date, not on the UTC
                    // date, which is a day behind east of UTC in the early hours.
                    DateInputDialogFragment.NewInstance(null, 4, 0, 3, null, "Placed on", "OK", "Cancel").Show(manager, "Date");
                    Assert.Contains("#InputDialog_Date_DatePickerCalendar \"" + today + "\"", TestApp.WaitFor("#InputDialog_Date_Title"));
                    // Back cancels the dialog so the next one opens on a clear screen.
                    AndroidHost.Back();
                    // The date-time dialog starts with the same date step and must also open on
                    // today.
                    DateTimeInputDialogFragment.NewInstance(null, 5, 0, 4, null, "Last check", "OK", "Cancel").Show(manager, "DateTime");
                    Assert.Contains("#InputDialog_Date_DatePickerCalendar \"" + today + "\"", TestApp.WaitFor("#InputDialog_Date_Title"));
                    AndroidHost.Back();

                    // A numeric dialog with no old value; its Cancel button must close it, leaving
                    // no dialog in the dump.
                    NumericV2InputDialog.NewInstance(null, null, 5, 2, false, "kg", 3, 0, 2, "Target weight", "OK", "Cancel").Show(manager, "NumericV2");
                    TestApp.WaitFor("#InputDialog_NumericV2_Button2");
                    AndroidHost.Tap("InputDialog_NumericV2_Button2");
                    Assert.DoesNotContain("\nDialog", app.Screen);
                }
            }
            finally
            {
                // When TZ was unset, zone is null and passing null removes the variable again.
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        /// <summary>A group of one string row without a length limit.</summary>
        private class NoteGroup : IListItem, IRichedObjectDetailItem, IKeyInfo, IObjKeyValue
        {
            /// <summary>
            /// Value and Display are settable so SetDisplayValue can store what the row shows.
            /// </summary>
            public string Value { get; set; } = string.Empty;
            public string Display { get; set; } = string.Empty;
            public KeyValueStatus Status => KeyValueStatus.Unmodified;
            /// <summary>
            /// A null Min and an empty Max leave the string row without a length bound.
            /// </summary>
            public string Min => null;
            public string Max => string.Empty;
            public int ReadOnlyFlag => 0;
            public string TypeDescriptor => null;
            public int Precision => 0;
            public string UnitSymbol => null;
            public string UnitAlignment => null;
            public string DisplayName => "Note";
            public bool Required => false;
            public string ValueType => "String";
            public bool HasHeader => false;
            public string Header { get; set; }
            /// <summary>
            /// Items returns a new one-element array holding the group itself, so the group is its
            /// own single row, matching ItemCount and TotalRowCount of 1.
            /// </summary>
            public IList Items => new[] { this };
            public int ItemCount => 1;
            public int TotalRowCount => 1;
            public bool IsAllRowEnabled { get; set; } = true;
            public bool IsHeaderEnabled { get; set; } = true;
            public bool CanEdit => true;
            public bool ShowIsRequiredIndicator => false;
            public int GetHeaderViewType() => (int)ERichedObjectDetailViewType.Header;
            /// <summary>
            /// Every row is a String view, so the adapter builds a string view holder for position
            /// 0.
            /// </summary>
            public int GetItemViewType(int rowIndex) => (int)ERichedObjectDetailViewType.String;
            /// <summary>
            /// The view getters return convertView unchanged.
            /// </summary>
            public View GetHeaderView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent) => convertView;
            public View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent) => convertView;
            public bool IsRowEnabled(int position, int sectionIndex, int rowIndex) => true;
            public void OnHeaderClick(View sender, int position, int sectionIndex) { }
            public void OnRowClick(View sender, int position, int sectionIndex, int rowIndex) { }
            public string GetDisplayValue(int rowIndex) => Display;
            public void SetDisplayValue(int rowIndex, string displayValue) => Display = displayValue;
            public ValueDataType GetValueType(int rowIndex) => ValueDataType.String;
            /// <summary>
            /// The group answers as its own key info and key value for every row index.
            /// </summary>
            public IKeyInfo GetKeyInfo(int rowIndex) => this;
            public IObjKeyValue GetKeyValue(int rowIndex) => this;
        }

        [Fact]
        public void TextRowWithoutALimitTakesTextAndATapOnARowWithoutAPositionIsIgnored()
        {
            using (var app = new TestApp())
            {
                // One group with one row puts the note row at adapter position 0.
                var adapter = new BaseRichedObjectAdapter();
                adapter.Datas.Add(new NoteGroup());
                var parent = new FrameLayout(app.Activity);
                var holder = (RichedObjectAdapterStringViewHolder)adapter.OnCreateViewHolder(parent, (int)ERichedObjectDetailViewType.String);
                adapter.OnBindViewHolder(holder, 0);
                // A field without a length bound keeps the whole typed text.
                holder.TextEdit.Text = "Feeder checked";
                Assert.Equal("Feeder checked", holder.TextEdit.Text);

                // This Date holder is never bound, so it has no row position; its click must be
                // ignored without throwing, which the test shows by finishing.
                adapter.OnCreateViewHolder(parent, (int)ERichedObjectDetailViewType.Date).ItemView.PerformClick();
            }
        }
    
        [Fact]
        public void KeyInfoTreeListsGroupsAndKeyInfosHidingAdvancedOnes()
        {
            // A group, a selected key info and an advanced key info, in display order.
            var nodes = new[]
            {
                new KeyInfosSelectTreeNode { NodeType = TreeNodeType.Group, Text = "Production" },
                new KeyInfosSelectTreeNode { NodeType = TreeNodeType.KeyInfo, Text = "Eggs total", IsSelected = true },
                new KeyInfosSelectTreeNode { NodeType = TreeNodeType.KeyInfo, Text = "Egg weight", IsAdvanced = true }
            };
            var adapter = new KeyInfosSelectTreeAdapter(Application.Context, nodes);
            // Builds a fresh view for each position and reads its label, so the texts follow the
            // adapter's current Count and filter.
            Func<IEnumerable<string>> texts = () => Enumerable.Range(0, adapter.Count)
                .Select(i => ((TextView)adapter.GetView(i, null, new FrameLayout(Application.Context)).FindViewById(Resource.Id.label)).Text);

            // With advanced nodes hidden, Count leaves out the advanced node; showing them
            // restores all three nodes in order.
            adapter.IsShowAdvanced = false;
            Assert.Equal(new[] { "Production", "Eggs total" }, texts());
            adapter.IsShowAdvanced = true;
            Assert.Equal(new[] { "Production", "Eggs total", "Egg weight" }, texts());
        }

        /// <summary>A screen that needs the camera.</summary>
        public class CameraFragment : BaseFragment
        {
            /// <summary>
            /// Set by the granted or refused action; UseCamera clears it first, so a call that runs
            /// neither action leaves it null.
            /// </summary>
            public string Result;

            public void UseCamera()
            {
                Result = null;
                // Requests the camera and runs the first action on grant, the second on refusal;
                // pumping lets the request and its callbacks finish before returning.
                RequestPermissionAndExecute(new[] { Android.Manifest.Permission.Camera }, "continue", "The camera is needed.", () => Result = "used", () => Result = "refused");
                AndroidHost.Pump();
            }
        }

        [Fact]
        public void PermissionRefusedRunsTheFailActionThenShowsTheDialogToTheSettingsAndAllowedRunsTheAction()
        {
            using (var app = new TestApp())
            {
                var fragment = new CameraFragment();
                ((BaseActivity)AndroidHost.CurrentActivity).SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
                // The fragment is attached by pumping before it requests a permission.
                AndroidHost.Pump();
                fragment.UseCamera();
                // The permission is granted by default, so the action runs.
                Assert.Equal("used", fragment.Result);

                // A first refusal runs the fail action without showing the explanation dialog.
                AndroidHost.RefusePermission(Android.Manifest.Permission.Camera);
                fragment.UseCamera();
                Assert.Equal("refused", fragment.Result);
                Assert.DoesNotContain("The camera is needed.", app.Screen);

                // A request after a refusal shows the explanation dialog; its first button opens
                // the app's system settings page and runs neither action, so Result stays null.
                fragment.UseCamera();
                TestApp.WaitFor("The camera is needed.");
                AndroidHost.Tap("dialog_permission_button1");
                Assert.Contains("android.settings.APPLICATION_DETAILS_SETTINGS", app.Screen);
                Assert.Null(fragment.Result);
                AndroidHost.Back();

                // After these two calls the next request is granted, so the success action runs.
                AndroidHost.RefusePermission(Android.Manifest.Permission.Camera);
                AndroidHost.RefusePermission(Android.Manifest.Permission.Camera, false);
                fragment.UseCamera();
                Assert.Equal("used", fragment.Result);
            }
        }
    }
}
