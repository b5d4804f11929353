/*
 * Extends IEditablePageAdapter with per-row access to display values, value data types, key info
 * and key-value objects, each addressed by row index.
 */
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.RichObject;

namespace VELSANIA.UI
{
    public interface IRichedObjectDetailItem : IEditablePageAdapter
    {
        string GetDisplayValue(int rowIndex);

        void SetDisplayValue(int rowIndex, string displayValue);

        ValueDataType GetValueType(int rowIndex);

        IKeyInfo GetKeyInfo(int rowIndex);

        IObjKeyValue GetKeyValue(int rowIndex);
    }
}
