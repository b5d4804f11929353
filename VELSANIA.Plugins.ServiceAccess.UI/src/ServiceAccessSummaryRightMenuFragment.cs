/*
 * Builds the right-side menu of the controller summary screen, with one section for a mirror
 * toggle and one for a Refresh row. InitializeOptionsMenu creates both sections and connects their
 * events. Toggling the mirror row sets MirrorEnabled, which raises
 * RightMenuMirrorSwitchValueChanged for the summary fragment to store. Refresh calls the parent
 * fragment's manual reload. Either action then closes the right menu of the current activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using VELSANIA.UI;
using VELSANIA.UI.Main;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main.RightMenu;

namespace VELSANIA.Plugins.ServiceAccess.UI
{
    public class ServiceAccessSummaryRightMenuFragment : BaseRightMenuFragment<ServiceAccessSummaryRightMenuViewType>
    {
        #region Members

        /// <summary>
        /// Raised only when MirrorEnabled actually changes. The constructor writes the backing
        /// field directly, so the initial value raises nothing.
        /// </summary>
        public event Action<bool> RightMenuMirrorSwitchValueChanged;

        private enum Options
        {
            Mirror,
            Refresh
        }

        private ServiceAccessSummaryFragment mParent;

        private RightMenuRowToggleInfo<Options> mMirrorRow;

        private bool mMirrorEnabled;
        public bool MirrorEnabled
        {
            get { return mMirrorEnabled; }
            // Assigning the current value does nothing; a change redraws the menu rows before
            // listeners are notified.
            set
            {
                if (mMirrorEnabled != value)
                {
                    mMirrorEnabled = value;
                    NotifyDataSetChanged();

                    if (RightMenuMirrorSwitchValueChanged != null)
                    {
                        RightMenuMirrorSwitchValueChanged(mMirrorEnabled);
                    }
                }
            }
        }

        #endregion

        #region Constructor

        public ServiceAccessSummaryRightMenuFragment()
        {

        }


        /// <summary>
        /// Setting the field directly leaves the toggle's starting state without raising the change
        /// event.
        /// </summary>
        public ServiceAccessSummaryRightMenuFragment(ServiceAccessSummaryFragment parent,bool isMirror)
        {
            mParent = parent;
            mMirrorEnabled =isMirror;
        }

        #endregion

        #region Fragment

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnDestroy()
        {
           
            base.OnDestroy();
        }

        #endregion

        protected override void InitializeOptionsMenu()
        {
            var commands = new List<RightMenuRowToggleInfo<Options>>();

            // The row's checked state starts from MirrorEnabled, and the row is kept in
            // mMirrorRow.
            mMirrorRow = new RightMenuRowToggleInfo<Options>(Resource.Drawable.ic_service_access_mirror, VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings.ServiceAccessStrings.ServiceAccess_Remote_Mirror, MirrorEnabled) { Value = Options.Mirror };
            commands.Add(mMirrorRow);

            // Both sections use the same header text. Each subclass only supplies view types, so
            // the adapter can choose the header and row layouts.
            var mirrorCommands = new ServiceAccessRemoteRightMenuToggleItem()
            {
                Header = VELSANIA.Core.Resources.Strings.Strings.RightMenu_Header_Options,
                Items = commands
            };
            mirrorCommands.RowCheckedChanged += HandleRowCheckedChanged;

            var optionsCommands = new ServiceAccessRightMenuNormalRowItem()
            {
                Header = VELSANIA.Core.Resources.Strings.Strings.RightMenu_Header_Options,
                Items = CreateOptionsMenu().ToList()
            };

            optionsCommands.RowClicked += HandleRowClicked;

            // The list order sets the screen order: the toggle section first, then the options
            // section.
            ListItems = new List<IListItem>() { mirrorCommands, optionsCommands };
        }

        /// <summary>
        /// Yields a single Refresh row, so the options section has one entry.
        /// </summary>
        private IEnumerable<RightMenuRowInfo<Options>> CreateOptionsMenu()
        {
            yield return new RightMenuRowInfo<Options>()
            {
                LeftIconResId = Resource.Drawable.ic_menu_refresh,
                Text = VELSANIA.Core.Resources.Strings.Strings.RightMenu_Option_Refresh,
                Value = Options.Refresh
            };
        }

        private void HandleRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowInfo<Options>> e)
        {
            var option = e.RowData.Value;

            // Only Refresh triggers a reload; any other value just closes the menu.
            if (option == Options.Refresh)
            {
                mParent.ManualLoadServiceAccessSummaryData();
            }

            ((BaseSlidingActivity)AppState.Instance.CurrentActivity).CloseRightMenu();
        }

        private void HandleRowCheckedChanged(object sender, RowCheckedChangedEventArgs<Options> e)
        {
            var option = e.Data.Value;
            if (option == Options.Mirror)
            {
                // Setting the property instead of the field raises the change event, which the
                // summary fragment handles in HandleMirrorChange.
                MirrorEnabled = e.Data.IsChecked;
            }

            ((BaseSlidingActivity)AppState.Instance.CurrentActivity).CloseRightMenu();
        }


        /// <summary>
        /// Every row in this section uses the toggle-row view type, whatever its position.
        /// </summary>
        private class ServiceAccessRemoteRightMenuToggleItem : RightMenuToggleItem<Options>
        {

            public override int GetHeaderViewType()
            {
                return (int)ServiceAccessSummaryRightMenuViewType.Header;
            }

            public override int GetItemViewType(int position)
            {
                return (int)ServiceAccessSummaryRightMenuViewType.MenuToggleRow;
            }
        }

        /// <summary>
        /// Every row in this section uses the plain menu-row view type, and the header uses the
        /// shared header type.
        /// </summary>
        private class ServiceAccessRightMenuNormalRowItem : RightMenuItem<Options>
        {
            public override int GetHeaderViewType()
            {
                return (int)ServiceAccessSummaryRightMenuViewType.Header;
            }

            public override int GetItemViewType(int position)
            {
                return (int)ServiceAccessSummaryRightMenuViewType.MenuRow;
            }
        }
    }
}
