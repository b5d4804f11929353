using Android.OS;
using VELSANIA.Core;
using VELSANIA.UI.Main;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    /// <summary>
    /// Base of the value input dialogs: besides title and buttons it carries the list position,
    /// section and row of the value being edited, which go back with the result, and it keeps
    /// objects that cannot go into a Bundle (such as a controller) across recreation.
    /// </summary>
    public class BaseInputDialogFragment : BaseDialogFragment
    {
        protected static readonly string PARAMS_POSITION = "InputDialog.Position";
        protected static readonly string PARAMS_SECTION = "InputDialog.Section";
        protected static readonly string PARAMS_ROW = "InputDialog.Row";

        /// <summary>Where the input dialogs park their managed objects under an int id.</summary>
        private static readonly FragmentsManagedDataManager sFragmentsManagedDataManager = new FragmentsManagedDataManager("InputDialogs");

        protected int mPosition;
        protected int mSection;
        protected int mRow;

        /// <summary>Title and button texts; a null image means no title image.</summary>
        public static Bundle AppendDialogArgument(Bundle bundle, string title, string positiveButtonText, string negativeButtonText, int? titleImageResource)
        {
            bundle.PutString(PARAMS_TITLE, title);
            bundle.PutString(PARAMS_POSITIVE_BUTTON_TEXT, positiveButtonText);
            bundle.PutString(PARAMS_NEGATIVE_BUTTON_TEXT, negativeButtonText);
            if (titleImageResource != null)
            {
                bundle.PutInt(PARAMS_TITLE_IMAGE_RESOURCE, titleImageResource.Value);
            }
            return bundle;
        }

        public static Bundle AppendInputArgument(Bundle bundle, int position, int section, int row)
        {
            bundle.PutInt(PARAMS_POSITION, position);
            bundle.PutInt(PARAMS_SECTION, section);
            bundle.PutInt(PARAMS_ROW, row);
            return bundle;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var state = savedInstanceState ?? Arguments;
            if (state != null)
            {
                mPosition = state.GetInt(PARAMS_POSITION);
                mSection = state.GetInt(PARAMS_SECTION);
                mRow = state.GetInt(PARAMS_ROW);
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutInt(PARAMS_POSITION, mPosition);
            outState.PutInt(PARAMS_SECTION, mSection);
            outState.PutInt(PARAMS_ROW, mRow);
        }

        /// <summary>
        /// As BaseFragment's: an id of zero or below registers the data and returns its new id, a
        /// positive id replaces the data in place, and null data releases the id.
        /// </summary>
        protected int SaveManagedObject(Bundle outState, object data, int dataSavedId)
        {
            if (data != null)
            {
                if (dataSavedId <= 0)
                {
                    return sFragmentsManagedDataManager.RegisterUsage(data);
                }
                sFragmentsManagedDataManager.UpdateData(dataSavedId, data);
                return dataSavedId;
            }
            if (dataSavedId > 0)
            {
                sFragmentsManagedDataManager.UnregisterUsage(dataSavedId);
            }
            return FragmentsManagedDataManager.EMPTY_DATA_ID;
        }

        /// <summary>The data saved under the id (null for ids of zero or below).</summary>
        protected object RestoreManagedData(Bundle savedInstanceState, int dataSavedId)
        {
            if (dataSavedId > 0)
            {
                sFragmentsManagedDataManager.RegisterUsage(dataSavedId);
                return sFragmentsManagedDataManager.GetData(dataSavedId);
            }
            return null;
        }
    }
}
