/*
 * Shows the service-access controllers loaded by a ServiceAccessMainController as a list, grouped
 * under one header row per location. OnCreate takes the plugin's cache data and creates the
 * controller. OnResume subscribes to the controller's loading and data events and starts a load;
 * OnPause cancels requests and unsubscribes, so results are handled only between those two calls.
 * A successful result is grouped by location and passed to the adapter, while an error or an empty
 * result shows an alert that pops the back stack. Tapping a controller row opens a remote or web
 * remote screen, and the right menu changes the mirror setting or starts a manual reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using VELSANIA.UI;
using VELSANIA.UI.Main;
using VELSANIA.Plugins.ServiceAccess.Core.Model;

namespace VELSANIA.Plugins.ServiceAccess.UI
{
    public class ServiceAccessSummaryFragment : VELSANIA.UI.Main.BaseFragment
    {
        #region Fields
        /// <summary>
        /// Keeps alerts from stacking: it is set when an error or empty-result alert is posted and
        /// cleared when the user dismisses it.
        /// </summary>
        private bool mIsMsgBoxShowed = false;

        /// <summary>
        /// Stays null when the plugin host or the plugin entry is missing; the refresh bookkeeping
        /// in HandleOnControllersData checks for that.
        /// </summary>
        private ServiceAccessUIPlugin.ServiceAccessCacheData mCacheData;

        private ListView mListView;
        private ProgressBar mProgressBar;
        private ServiceAccessListAdapter mAdapter;
        private VELSANIA.Plugins.ServiceAccess.Core.Controller.ServiceAccessMainController mController;
        /// <summary>
        /// Holds the last list built in HandleOnControllersData, with the location header entries
        /// included.
        /// </summary>
        private List<VELSANIA.Plugins.ServiceAccess.Core.Model.ControllersView> mListItems;
        private TextView mNoControllerText;

        #endregion

        public ServiceAccessSummaryFragment()
            : base()
        {
            this.HasLeftMenu = true;
            this.HasRightMenu = true;
            this.HasTitle = true;
            this.IsContentFragment = true;
        }

        #region OnCreate
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // If the host, its plugin map or the entry is missing, mCacheData keeps its null
            // value.
            if (PluginsHost != null && PluginsHost.Plugins != null)
            {
                if (PluginsHost.Plugins.ContainsKey(ServiceAccessUIPlugin.NAME))
                {
                    ServiceAccessUIPlugin plugin = (ServiceAccessUIPlugin)PluginsHost.Plugins[ServiceAccessUIPlugin.NAME];

                    mCacheData = plugin.ListingCacheData;
                }
            }

            // Each fragment instance gets its own controller, and its Settings supply the mirror
            // value shown in the right menu.
            mController = new VELSANIA.Plugins.ServiceAccess.Core.Controller.ServiceAccessMainController();
        } 
        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.serviceaccess_view);

            mProgressBar = (ProgressBar)view.FindViewById(Resource.Id.ServiceAccess_ProgressBar);

            mListView = (ListView)view.FindViewById(Resource.Id.ServiceAccess_List);
            mListView.ItemClick += OnServiceController_ItemClick;

            mNoControllerText = (TextView)view.FindViewById(Resource.Id.ServiceAccess_Txt_NoController);

            // The adapter starts empty and gets data only after a successful load while the
            // fragment is resumed.
            mAdapter = new ServiceAccessListAdapter(this.Activity);

            mListView.Adapter = mAdapter;

            InitializeTitleBar();

            return view;
        }

        private void OnServiceController_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            int position = e.Position;
            ListView listView = (ListView)e.Parent;

            // The adapter returns a Java object, which is converted back to the ControllersView
            // given to SetData, header entries included.
            ControllersView item = JavaTypeConverter.ToNetObject<ControllersView>(listView.Adapter.GetItem(position));


            // Header entries are built with Name equal to LocationName, so tapping a header does
            // nothing; a controller whose name equals its location name is ignored in the same
            // way.
            if (item.LocationName != item.Name)
            {
                if (!item.IsServiceAccessWebBased)
                {
                    ServiceAccessRemoteFragment details = new ServiceAccessRemoteFragment();
                    // The native remote screen gets an empty fourth argument, while the web
                    // variant below gets the item's MacAddress.
                    details.Initialize(item.Id, item.Name, item.LocationName, "");

                    ((BaseSlidingActivity)ParentActivity).SwitchContent(details, BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
                }
                else
                {
                    ServiceAccessRemoteWebFragment details = new ServiceAccessRemoteWebFragment();
                    details.Initialize(item.Id, item.Name, item.LocationName, item.MacAddress);

                    ((BaseSlidingActivity)ParentActivity).SwitchContent(details, BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
                }
            }
        }

        private void InitializeTitleBar()
        {
            TitleBarTitle = VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings.ServiceAccessStrings.ServiceAccessPlugin_TitleBar;
            TitleBarIcon = Resource.Drawable.ic_service_access;
        }

        public override AndroidX.Fragment.App.Fragment GetLeftMenuFragment()
        {
            return new VELSANIA.UI.Main.LeftMenu.LeftMenuFragment(PluginsHost);
        }

        public override AndroidX.Fragment.App.Fragment GetRightMenuFragment()
        {
            // The menu starts with the current mirror setting and gets this fragment as its
            // parent, so its Refresh row can call ManualLoadServiceAccessSummaryData.
            var rightMenu = new ServiceAccessSummaryRightMenuFragment(this, mController.Settings.UseMirrorAccess);
            rightMenu.RightMenuMirrorSwitchValueChanged += HandleMirrorChange;
            return rightMenu;
        }

        /// <summary>
        /// Runs when the right-menu toggle changes value; it stores the new value and then calls
        /// Update on the settings.
        /// </summary>
        private void HandleMirrorChange(bool mirror)
        {
            mController.Settings.UseMirrorAccess = mirror;
            mController.Settings.Update();
        }

        public override void OnResume()
        {
            base.OnResume();

            SetSubTitle(VELSANIA.Core.CoreManager.Instance.ServerSettings.ServerName);

            // These handlers are removed in OnPause, so each resume attaches them exactly once.
            mController.OnControllersData += HandleOnControllersData;
            mController.OnControllersDataLoading += HandleOnControllersDataLoading;

            // The load is posted to the UI thread and checked again there, so no request starts if
            // the fragment stopped being resumed or has no list view.
            RunOnUiThread(() =>
            {
                if (IsResumed && mListView != null)
                {
                    mController.GetAllControllers(true);
                }
            });        
        }

        /// <summary>
        /// The progress bar change is posted to the UI thread and skipped while the fragment is not
        /// resumed.
        /// </summary>
        private void HandleOnControllersDataLoading()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mProgressBar.Visibility = ViewStates.Visible;
                }
            });
        }

        /// <summary>
        /// A first error shows an alert and returns. A null or empty list shows the same
        /// connection-error alert and returns. Any other result rebuilds the grouped list.
        /// </summary>
        private void HandleOnControllersData(object sender, VELSANIA.Plugins.ServiceAccess.Core.Controller.ControllersEventArgs args)
        {
            // Connection error have to be handled as a special use case, because the GetAllControllers will be started each time user click on the menu.
            if(args.HasError && !mIsMsgBoxShowed) 
            {
                // Set before the alert is posted, so a second error arriving meanwhile is ignored
                // and does not open another dialog. Without an activity no alert is shown, so the
                // flag stays clear for the next error.
                mIsMsgBoxShowed = VELSANIA.UI.AppState.Instance.CurrentActivity != null;
                // Can be the case when the ServiceAccessSummaryFragment view is removed (connection to server is stopped).
                if(VELSANIA.UI.AppState.Instance.CurrentActivity != null) {
                    RunOnUiThread(() =>
                    { 
                    // Dismissing the alert returns to the previous screen if the fragment is still
                    // attached, and clears the flag so a later error can alert again.
                    EventHandler<Android.Content.DialogClickEventArgs> handler = (ss, ee) =>
                    {
                        if (ParentActivity != null)
                        {
                            PopBackStack();
                        }
                        mIsMsgBoxShowed = false;
                    };

                    // The fragment may have left its activity by the time this runs (a logout on a
                    // remote screen pops back to this screen, whose reload then fails).
                    this.ParentActivity?.CreateAndShowAlert(VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Error_Title, VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings.ServiceAccessStrings.ServiceAccess_Summary_Lbl_ConnectionError, VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok, handler);
                        // The list area switches to the error text even when no activity was
                        // available to show the alert.
                        this.mNoControllerText.Text = VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings.ServiceAccessStrings.ServiceAccess_Summary_Lbl_ConnectionError;
                        this.mNoControllerText.Visibility = ViewStates.Visible;
                        this.mListView.Visibility = ViewStates.Gone;
                        this.mProgressBar.Visibility = ViewStates.Gone;
                    });
                }
                // Only the first error returns here; a further error while the alert is up falls
                // through, and there HasError keeps the cache flag set.
                return;
            }
            
            // Controllers updated, mark the cache as clean (except if it's an user cancellation, or an error).
            if (mCacheData != null && mCacheData.NeedRefreshFlag)
            {
                // Cancelled or failed results leave NeedRefreshFlag set and the last-refresh time
                // unchanged.
                if (!args.IsCancelled && !args.HasError)
                {
                    mCacheData.CacheManager.ResetLastRefresh();
                    mCacheData.NeedRefreshFlag = false;
                }
            }

            IEnumerable<VELSANIA.Plugins.ServiceAccess.Core.Model.ControllersView> controllers = args.Controllers;

            // Count() walks the sequence, so a null list and an empty list are handled alike.
            if (controllers == null || controllers.Count() <= 0)
            {
                // This branch uses the same flag as the error branch, so only one of the two
                // alerts is open until it is dismissed.
                if (!mIsMsgBoxShowed)
                {
                    mIsMsgBoxShowed = true;

                    // Go back on previous screen after this message.
                    RunOnUiThread(() =>
                    {
                        EventHandler<Android.Content.DialogClickEventArgs> handler = (ss, ee) =>
                        {
                            // Dismissing the alert returns to the previous screen and allows
                            // alerts again.
                            PopBackStack();
                            mIsMsgBoxShowed = false;
                        };

                        ParentActivity.CreateAndShowAlert(VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Error_Title, VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings.ServiceAccessStrings.ServiceAccess_Summary_Lbl_ConnectionError, VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok, handler);
                        mNoControllerText.Text = VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings.ServiceAccessStrings.ServiceAccess_Summary_Lbl_ConnectionError;
                        mNoControllerText.Visibility = ViewStates.Visible;
                        mListView.Visibility = ViewStates.Gone;
                        mProgressBar.Visibility = ViewStates.Gone;
                    });
                }

                return;
            }


            if (controllers != null && controllers.Count() > 0)
            {
                List<VELSANIA.Plugins.ServiceAccess.Core.Model.ControllersView> views = new List<ControllersView>();

                // GroupBy keeps groups in the order each location first appears, and items keep
                // their input order; for example A(X), B(Y), C(X) gives groups [A, C] and [B].
                List<List<VELSANIA.Plugins.ServiceAccess.Core.Model.ControllersView>> viewsGroupedByLocation =
                    controllers.ToList().GroupBy(x => x.LocationName).Select(
                    grp => grp.ToList()).ToList();


                foreach (var locationGroup in viewsGroupedByLocation)
                {
                    // Groups from GroupBy always contain at least one item, so first is never null
                    // here.
                    var first = locationGroup.FirstOrDefault();
                    
                    // Location header
                    var header = new VELSANIA.Plugins.ServiceAccess.Core.Model.ControllersView();
                    // The header copies the Id and web flag of the group's first controller; its
                    // Name is set to the location name so the click handler treats it as a header.
                    header.Id = first.Id;
                    header.LocationName = first.LocationName;
                    header.Name = first.LocationName;
                    header.IsServiceAccessWebBased = first.IsServiceAccessWebBased;
                    views.Add(header);

                    // With the example above, views becomes header X, A, C, header Y, B.
                    views.AddRange(locationGroup);
                }


                mListItems = views;

                // mListItems is updated at once, but the adapter changes only if the fragment is
                // still resumed when the posted action runs.
                RunOnUiThread(() =>
                {
                    if (IsResumed)
                    {
                        mListView.Visibility = ViewStates.Visible;
                        mNoControllerText.Visibility = ViewStates.Gone;
                        mProgressBar.Visibility = ViewStates.Gone;
                        mAdapter.SetData(views);
                    }
                });
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            // Outstanding loads are cancelled before the handlers are detached, so no later result
            // reaches the paused fragment through them.
            mController.CancelRequests();

            mController.OnControllersData -= HandleOnControllersData;
            mController.OnControllersDataLoading -= HandleOnControllersDataLoading;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Called by the right menu's Refresh row. Unlike OnResume, it does not check IsResumed;
        /// results come through the handlers attached in OnResume.
        /// </summary>
        public void ManualLoadServiceAccessSummaryData()
        {
            if (mController != null)
            {
                mController.GetAllControllers(true);
            }
        }
    }
}
