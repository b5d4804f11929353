/*
 * Builds the left menu's list each time its view is created. The header shows the server name and
 * the current core state, and the rows are tuples of text, a plugin flag and an open action.
 * Plugin rows come first, in the host's order, and the settings, about and logout rows follow. The
 * adapter picks a row layout by the plugin flag, and a click closes the menu, then runs the action
 * of the row at that position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common.Plugins;
using VELSANIA.Core;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Main.Settings;

namespace VELSANIA.UI.Main.LeftMenu
{
    /// <summary>
    /// The left menu: the farm, then the UI plugins that the server supports, then settings,
    /// about and logout.
    /// </summary>
    public class LeftMenuFragment : BaseMenuFragment
    {
        /// <summary>
        /// Null when the parameterless constructor made the fragment; CoreManager's plugin host is
        /// then used.
        /// </summary>
        private readonly PluginsHost mHost;

        /// <summary>
        /// The list of rows shared with the adapter, so a click position indexes the same row the
        /// adapter showed.
        /// </summary>
        private List<(string Text, bool IsPlugin, Action Open)> mRows;

        /// <summary>
        /// A fragment that Android recreates is built through this constructor, so mHost stays
        /// null.
        /// </summary>
        public LeftMenuFragment()
        {
        }

        public LeftMenuFragment(PluginsHost host)
        {
            mHost = host;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.left_menu, container, false);
            view.FindViewById<TextView>(Resource.Id.left_menu_txt_farm_name).Text = CoreManager.Instance.ServerSettings.ServerName;
            // The state is read once, when the view is created, and does not change on screen
            // later.
            view.FindViewById<TextView>(Resource.Id.left_menu_txt_connection_state).Text = CoreManager.Instance.Machine.State.Name.ToString();
            // Each plugin row's action calls Invoke with the host picked here, so that a tap
            // clears the back stack and opens that plugin.
            var host = mHost ?? CoreManager.Instance.PluginHost;
            mRows = host.GetUIPlugins()
                .Select(p => (p.DisplayName, true, (Action)(() => p.Invoke(host, new PluginInvokeParam(ParentActivity, BaseSlidingActivity.EChangeFragmentType.CLEAR_BACK_STACK)))))
                .ToList();
            mRows.Add((Strings.LeftMenu_Settings, false, () => ParentActivity.SwitchContent(new SettingFragment(), BaseSlidingActivity.EChangeFragmentType.CLEAR_BACK_STACK)));
            mRows.Add((Strings.LeftMenu_About, false, () => ParentActivity.SwitchContent(new AboutFragment(), BaseSlidingActivity.EChangeFragmentType.CLEAR_BACK_STACK)));
            // Disconnect runs on the thread pool, so a tap on logout does not block the UI thread.
            mRows.Add((Strings.LeftMenu_Logout, false, () => Task.Run(() => CoreManager.Instance.Machine.Disconnect())));
            var list = view.FindViewById<ListView>(Resource.Id.LeftMenu_ListView);
            list.Adapter = new RowAdapter(mRows);
            list.ItemClick += (sender, e) =>
            {
                // The menu closes before the row's action runs.
                ParentActivity.CloseLeftMenu();
                mRows[e.Position].Open();
            };
            return view;
        }

        private class RowAdapter : BaseAdapter
        {
            private readonly List<(string Text, bool IsPlugin, Action Open)> mRows;

            public RowAdapter(List<(string Text, bool IsPlugin, Action Open)> rows)
            {
                mRows = rows;
            }

            public override int Count
            {
                get { return mRows.Count; }
            }

            public override Java.Lang.Object GetItem(int position)
            {
                // There are no Java items; rows are looked up in mRows by position.
                return null;
            }

            public override long GetItemId(int position)
            {
                // The position serves as the id.
                return position;
            }

            public override int GetItemViewType(int position)
            {
                // 0 for plugin rows and 1 for the others.
                return mRows[position].IsPlugin ? 0 : 1;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var layout = mRows[position].IsPlugin ? Resource.Layout.left_menu_row_plugin : Resource.Layout.left_menu_row_other;
                // Reuses convertView when the list passes one, and otherwise inflates the layout
                // for the row's kind.
                var view = convertView ?? LayoutInflater.From(parent.Context).Inflate(layout, parent, false);
                view.FindViewById<TextView>(Resource.Id.left_menu_text).Text = mRows[position].Text;
                return view;
            }
        }
    }
}
