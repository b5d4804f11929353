using System;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    /// <summary>The row list of a choice dialog: it reports a tapped row by its position, and the
    /// dialog changes the choice.</summary>
    public interface IObjectInputAdapter
    {
        event Action<int> ItemRowClicked;
    }
}
