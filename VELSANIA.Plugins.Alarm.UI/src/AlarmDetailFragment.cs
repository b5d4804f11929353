/*
 * Shows one alarm's details. The fields are read from the Bundle given at construction and written
 * into the text views of the detail layout each time the view is created.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common.Helper;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;
using VELSANIA.UI.Main;

namespace VELSANIA.Plugins.Alarm.UI
{
    /// <summary>One alarm, as the alarm notification's extras carry it.</summary>
    public class AlarmDetailFragment : BaseFragment
    {
        /// <summary>
        /// Kept for the fragment's whole life, because OnCreateView reads it again on every view
        /// rebuild. It must carry the AlarmIntent keys.
        /// </summary>
        private readonly Bundle mAlarm;

        public AlarmDetailFragment(Bundle alarm)
        {
            mAlarm = alarm;
            HasLeftMenu = false;
            HasTitle = true;
            TitleBarTitle = AlarmStrings.Alarm_Plugin_DisplayName;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.alarm_detail_view, container, false);
            view.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Name).Text = mAlarm.GetString(AlarmIntent.ALARM_NAME);
            view.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Description).Text = mAlarm.GetString(AlarmIntent.ALARM_DESCRIPTION);
            view.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Location).Text = mAlarm.GetString(AlarmIntent.ALARM_LOCATION);
            // ALARM_TIME holds ticks for the DateTime constructor. A missing key makes GetLong
            // return 0, which turns into DateTime's minimum value.
            view.FindViewById<TextView>(Resource.Id.AlarmDetail_Txt_Time).Text = DateTimeHelper.ParseToDateTimeString(new DateTime(mAlarm.GetLong(AlarmIntent.ALARM_TIME)), false);
            return view;
        }
    }
}
