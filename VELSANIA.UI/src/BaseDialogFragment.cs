namespace VELSANIA.UI
{
    /// <summary>The dialog base of the UI library's own dialogs.</summary>
    public class BaseDialogFragment : Core.Resources.Dialogs.BaseDialogFragment
    {
    }
}
