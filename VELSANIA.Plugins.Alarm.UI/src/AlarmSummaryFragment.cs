/*
 * Lists the cached alarms. On each view creation it reads every AlarmsCacheTable row from the
 * server database and sorts the rows by GenerationTime, newest first. It then shows their count in
 * a header text and hands the list to a private adapter that fills one row per alarm. The list is
 * a snapshot, so alarms added later show only when the view is created again.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;
using VELSANIA.UI.Main;

namespace VELSANIA.Plugins.Alarm.UI
{
    /// <summary>The active alarms, newest first, as the alarm task last fetched them.</summary>
    public class AlarmSummaryFragment : BaseFragment
    {
        public AlarmSummaryFragment()
        {
            HasLeftMenu = false;
            HasTitle = true;
            TitleBarTitle = AlarmStrings.Alarm_Plugin_DisplayName;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.alarm_summary_view, container, false);
            // Read synchronously while the view is being built. An empty table gives a count of 0
            // and an empty list.
            var alarms = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<AlarmsCacheTable>().OrderByDescending(a => a.GenerationTime).ToList();
            view.FindViewById<TextView>(Resource.Id.AlarmSummary_Txt_AlarmCount).Text = string.Format(AlarmStrings.AlarmService_TotalAlarms_Text, alarms.Count);
            view.FindViewById<ListView>(Resource.Id.AlarmSummary_List).Adapter = new AlarmAdapter(alarms);
            return view;
        }

        /// <summary>
        /// Builds the rows straight from the given list, whose order it keeps.
        /// </summary>
        private class AlarmAdapter : BaseAdapter
        {
            private readonly List<AlarmsCacheTable> mAlarms;

            public AlarmAdapter(List<AlarmsCacheTable> alarms)
            {
                mAlarms = alarms;
            }

            public override int Count
            {
                get { return mAlarms.Count; }
            }

            /// <summary>
            /// Returns null for every position, because GetView reads mAlarms directly.
            /// </summary>
            public override Java.Lang.Object GetItem(int position)
            {
                return null;
            }

            public override long GetItemId(int position)
            {
                // The position doubles as the id, so ids hold only while the list is unchanged.
                return position;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // A recycled row is reused as it is. All three texts are overwritten, so no text
                // is left over from an earlier alarm.
                var view = convertView ?? LayoutInflater.From(parent.Context).Inflate(Resource.Layout.alarm_summary_list_row, parent, false);
                view.FindViewById<TextView>(Resource.Id.AlarmSummaryListRow_Txt_Name).Text = mAlarms[position].DisplayName;
                view.FindViewById<TextView>(Resource.Id.AlarmSummaryListRow_Txt_Description).Text = mAlarms[position].Description;
                view.FindViewById<TextView>(Resource.Id.AlarmSummaryListRow_Txt_Location).Text = mAlarms[position].LocationName;
                return view;
            }
        }
    }
}
