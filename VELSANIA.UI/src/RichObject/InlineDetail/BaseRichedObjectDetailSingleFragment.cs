/*
 * Narrows the shared detail-editing base to a single page. It adds list and last-updated view
 * fields for subclasses and declares a listener interface for loading and scroll notices; its
 * lifecycle overrides only call the base.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.RecyclerView.Widget.Helper;
using Common;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.ResourcesData.Controller.SimpleObject;
using VELSANIA.Core;
using VELSANIA.UI.Main;
using VELSANIA.UI.Common;

namespace VELSANIA.UI.RichObject.InlineDetail
{
    public abstract class BaseRichedObjectDetailSingleFragment : BaseRichedObjectDetailFragment
    {
        #region Class-level protected Fields

        /// <summary>
        /// Neither view field is assigned in this class.
        /// </summary>
        protected RecyclerView mRecyclerView;

        protected TextView mTxtLastUpdated;

        #endregion

        #region Lifecycle

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        #endregion

        #region Inner Classes/Interfaces

        public interface IDetailPageSingleFragmentListener
        {
            void DataLoadingChanged(BaseRichedObjectDetailSingleFragment fragment);
            void PageScrollPositionChanged(int listTop, int listIndex);
        }

        #endregion
    }
}
