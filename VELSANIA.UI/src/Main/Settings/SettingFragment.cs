/*
 * Shows five application settings as rows, each with a label and the current choice, and lets a
 * tap pick a new value from a list dialog. Bind wires one row from delegates for the choice texts,
 * the index of the current value and how to store a chosen index. It also keeps a redraw action
 * for the row in mShowValues. A choice is stored, saved with Settings.Update and redrawn at once,
 * while ResetSetting restores the defaults and reruns every stored redraw action.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.Settings
{
    /// <summary>
    /// The app's settings: refresh rate, ping rate, response timeout, auto-logout time and
    /// language; a row opens the list of its choices; the right menu resets them.
    /// </summary>
    public class SettingFragment : BaseFragment
    {
        private View mView;

        /// <summary>
        /// One redraw action per bound row, added by Bind; ResetSetting runs them all after the
        /// defaults are restored.
        /// </summary>
        private readonly System.Collections.Generic.List<Action> mShowValues = new System.Collections.Generic.List<Action>();

        public SettingFragment()
        {
            HasRightMenu = true;
            HasTitle = true;
            TitleBarTitle = Strings.LeftMenu_Settings;
        }

        /// <summary>
        /// Read from CoreManager on every access, not cached.
        /// </summary>
        private static ApplicationSetting Settings
        {
            get { return CoreManager.Instance.AppSettings; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Initialized before any Bind, because Bind draws each row at once through the helper.
            UISettingsHelper.Initialize(Activity);
            mView = inflater.Inflate(Resource.Layout.setting_view, container, false);
            Bind(Resource.Id.Setting_RefreshRate, Strings.Setting_Lbl_RefreshRate, UISettingsHelper.GetRefreshRateDisplayTexts,
                () => UISettingsHelper.GetRefreshRatePosition(Settings.RefreshRateInterval), p => Settings.RefreshRateInterval = UISettingsHelper.GetRefreshRateValue(p));
            Bind(Resource.Id.Setting_PingRate, Strings.Setting_Lbl_PingRate, UISettingsHelper.GetPingRateDisplayTexts,
                () => UISettingsHelper.GetPingRatePosition(Settings.PingRateInterval), p => Settings.PingRateInterval = UISettingsHelper.GetPingRateValue(p));
            Bind(Resource.Id.Setting_ResponseTimeout, Strings.Setting_Lbl_ResponseTimeout, UISettingsHelper.GetResponseTimeoutDisplayTexts,
                () => UISettingsHelper.GetResponseTimeoutPosition(Settings.ResponseTimeout), p => Settings.ResponseTimeout = UISettingsHelper.GetResponseTimeoutValue(p));
            Bind(Resource.Id.Setting_AutoLogout, Strings.Setting_Lbl_AutoLogout, UISettingsHelper.GetAutoLogoutRateDisplayTexts,
                () => UISettingsHelper.GetAutoLogoutRatePosition(Settings.AutoLogoutRate), p => Settings.AutoLogoutRate = UISettingsHelper.GetAutoLogoutRateValue(p));
            // Array.IndexOf gives -1 when SelectedLocale is not among the Locales, and the row
            // then shows an empty value.
            Bind(Resource.Id.Setting_Language, Strings.Setting_Lbl_Language, () => CoreManager.Instance.Locales,
                () => Array.IndexOf(CoreManager.Instance.Locales, Settings.SelectedLocale), p => UpdateLocale(CoreManager.Instance.Locales[p]));
            return mView;
        }

        /// <summary>Shows a setting's row, and opens its choices when the row is tapped.</summary>
        private void Bind(int rowId, string label, Func<string[]> choices, Func<int> position, Action<int> choose)
        {
            var row = mView.FindViewById(rowId);
            row.FindViewById<TextView>(Resource.Id.setting_row_text1).Text = label;
            Action show = () =>
            {
                var index = position();
                // A negative index shows an empty text instead of indexing the choices.
                row.FindViewById<TextView>(Resource.Id.setting_row_text2).Text = index >= 0 ? choices()[index] : string.Empty;
            };
            show();
            mShowValues.Add(show);
            row.Click += (sender, e) =>
            {
                var list = new ListView(Activity) { Id = Resource.Id.Setting_List };
                // choices() is called again each time the dialog opens, so the list shows the
                // current texts.
                list.Adapter = new ArrayAdapter<string>(Activity, Resource.Layout.setting_list_row_twoline, Resource.Id.setting_row_text1, choices());
                var dialog = ParentActivity.CreateAlert(label, null, null, null, Strings.App_Dialog_Cancel, null, null, null);
                dialog.MyView = list;
                list.ItemClick += (s, item) =>
                {
                    // Order matters: the tapped position (the third entry gives 2) is stored, then
                    // saved with Update, then the row is redrawn from the stored value, and only
                    // then the dialog closes.
                    choose(item.Position);
                    Settings.Update();
                    show();
                    ParentActivity.DismissAlertDialog(dialog);
                };
                ParentActivity.ShowAlert(dialog);
            };
        }

        /// <summary>Sets the settings shown here back to their defaults.</summary>
        public void ResetSetting()
        {
            // The names come from nameof, so renaming a property keeps them in step.
            Settings.Reset(nameof(Settings.RefreshRateInterval), nameof(Settings.PingRateInterval),
                nameof(Settings.ResponseTimeout), nameof(Settings.AutoLogoutRate), nameof(Settings.SelectedLocale));
            // The restored locale is passed to UpdateLocale, the same path a chosen language
            // takes, before the rows are redrawn.
            UpdateLocale(Settings.SelectedLocale);
            mShowValues.ForEach(show => show());
        }

        public override AndroidX.Fragment.App.Fragment GetRightMenuFragment()
        {
            // The menu receives this fragment, so it can call ResetSetting.
            return new SettingRightMenuFragment(this);
        }
    }
}
