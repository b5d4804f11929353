/*
 * Contract exposing one readable and writable flag, HasRegistrations.
 */
namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    public interface IRegistrationKv
    {
        bool HasRegistrations
        {
            get;
            set;
        }
    }
}
