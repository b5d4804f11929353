/*
 * Shows the about screen: the header holds the app name, and the value line fills About_Version
 * with the app version from the phone information as its first argument and the connected server
 * name as its second. Both values are read each time the view is created. The title is set in the
 * constructor for the base fragment's title bar.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main
{
    /// <summary>About the app: its name and version, and the server it is connected to.</summary>
    public class AboutFragment : BaseFragment
    {
        public AboutFragment()
        {
            HasTitle = true;
            TitleBarTitle = Strings.LeftMenu_About;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.about_view, container, false);
            view.FindViewById<TextView>(Resource.Id.aboutheader).Text = Strings.MELVORIO_AppName;
            view.FindViewById<TextView>(Resource.Id.aboutvalue).Text = string.Format(Strings.About_Version, CoreManager.Instance.Machine.PhoneInformation[PhoneInfo.APPVERSION], CoreManager.Instance.ServerSettings.ServerName);
            return view;
        }
    }
}
