/*
 * Supplies an input's new value and its separate display text.
 */
namespace VELSANIA.UI
{
    public interface IInputFragmentValueProvider
    {
        string GetNewValue();
        string GetNewDisplayValue();
    }
}
