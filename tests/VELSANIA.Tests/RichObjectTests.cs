using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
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
        private static TestApp OpenExample()
        {
            var app = new TestApp();
            ((BaseActivity)AndroidHost.CurrentActivity).SwitchContent(ExampleDetailFragment.NewInstance(), BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
            TestApp.WaitFor("\"Target weight\"");
            return app;
        }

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
                TestApp.WaitFor("#" + (input ?? ok));
                if (input != null)
                {
                    AndroidHost.TypeText(input, value);
                }
                else
                {
                    AndroidHost.PickRow(int.Parse(value), ok.StartsWith("Enum") ? "EnumInputDialog_InputPanel_RecyclerView" : "ObjectInputDialog_InputPanel_RecyclerView");
                }
                if (ok != null)
                {
                    AndroidHost.Tap(ok);
                }
                Assert.DoesNotContain("Dialog", TestApp.WaitFor(shown));
            }
        }

        [Fact]
        public void DateTimeRowTakesTheDateThenTheTime()
        {
            using (var app = OpenExample())
            {
                AndroidHost.PickRow(5, "richedobjectactivity_recyclerview");
                TestApp.WaitFor("#InputDialog_Date_NextButton");
                AndroidHost.TypeText("InputDialog_Date_DatePickerCalendar", "2024-03-20");
                TestApp.WaitFor("#InputDialog_Time_TimePicker");
                AndroidHost.TypeText("InputDialog_Time_TimePicker", "17:45");
                AndroidHost.Tap("InputDialog_Date_Button1");
                TestApp.WaitFor("\"03/20/2024 17:45\"");
            }
        }

        [Fact]
        public void BooleanRowTextFollowsItsSwitch()
        {
            using (var app = OpenExample())
            {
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
                AndroidHost.PickRow(3, "richedobjectactivity_recyclerview");
                AndroidHost.TypeText("InputDialog_NumericV2_EditText", "70000");
                AndroidHost.Tap("InputDialog_NumericV2_Button1");
                var screen = TestApp.WaitFor("#InputDialog_NumericV2_Error");
                Assert.Contains("#InputDialog_NumericV2_Button1", screen);
                AndroidHost.Tap("InputDialog_NumericV2_Button2");
                Assert.Contains("\"2.35 kg\"", TestApp.WaitFor("\"Target weight\""));

                AndroidHost.PickRow(8, "richedobjectactivity_recyclerview");
                AndroidHost.Pump();
                Assert.DoesNotContain("\nDialog", app.Screen);
            }
        }
    
        [Fact]
        public void KeyInfoTreeListsGroupsAndKeyInfosHidingAdvancedOnes()
        {
            var nodes = new[]
            {
                new KeyInfosSelectTreeNode { NodeType = TreeNodeType.Group, Text = "Production" },
                new KeyInfosSelectTreeNode { NodeType = TreeNodeType.KeyInfo, Text = "Eggs total", IsSelected = true },
                new KeyInfosSelectTreeNode { NodeType = TreeNodeType.KeyInfo, Text = "Egg weight", IsAdvanced = true }
            };
            var adapter = new KeyInfosSelectTreeAdapter(Application.Context, nodes);
            Func<IEnumerable<string>> texts = () => Enumerable.Range(0, adapter.Count)
                .Select(i => ((TextView)adapter.GetView(i, null, new FrameLayout(Application.Context)).FindViewById(Resource.Id.label)).Text);

            adapter.IsShowAdvanced = false;
            Assert.Equal(new[] { "Production", "Eggs total" }, texts());
            adapter.IsShowAdvanced = true;
            Assert.Equal(new[] { "Production", "Eggs total", "Egg weight" }, texts());
        }

        /// <summary>A screen that needs the camera.</summary>
        public class CameraFragment : BaseFragment
        {
            public string Result;

            public void UseCamera()
            {
                Result = null;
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
                AndroidHost.Pump();
                fragment.UseCamera();
                Assert.Equal("used", fragment.Result);

                AndroidHost.RefusePermission(Android.Manifest.Permission.Camera);
                fragment.UseCamera();
                Assert.Equal("refused", fragment.Result);
                Assert.DoesNotContain("The camera is needed.", app.Screen);

                fragment.UseCamera();
                TestApp.WaitFor("The camera is needed.");
                AndroidHost.Tap("dialog_permission_button1");
                Assert.Contains("android.settings.APPLICATION_DETAILS_SETTINGS", app.Screen);
                Assert.Null(fragment.Result);
                AndroidHost.Back();

                AndroidHost.RefusePermission(Android.Manifest.Permission.Camera);
                AndroidHost.RefusePermission(Android.Manifest.Permission.Camera, false);
                fragment.UseCamera();
                Assert.Equal("used", fragment.Result);
            }
        }
    }
}
